/*
 * Counts layer-9 colliders inside this trigger and rotates the arm 4.5 degrees per collider. On
 * each entry there is a 60% chance that two columns of seven Lv62_code slots re-roll their icons.
 * When 9 to 12 colliders are inside, one left slot is also flagged to show a star.
 */
using DG.Tweening;
using UnityEngine;

public class Lv62 : MonoBehaviour
{
    [SerializeField]
    private GameObject arm;
    [SerializeField]
    private GameObject icon;
    private GameObject[] codeL;
    private GameObject[] codeR;
    private int foodCount;
    private GameObject _replaceCode;
    void Start()
    {
        // These arrays give both columns a length of 7 before SetCode overwrites each entry with a
        // spawned copy, so they must be filled before SetCode runs.
        codeL = new GameObject[]{icon,icon,icon,icon,icon,icon,icon};
        codeR = new GameObject[]{icon,icon,icon,icon,icon,icon,icon};
        SetCode();
        foodCount = 0;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer==9) {
            foodCount+=1;
            SetArm();
            if (Random.value<0.6f) {
                ChangeCode();
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.layer==9) {
            foodCount-=1;
            SetArm();
        }
    }


    void SetArm(){
        // The angle is absolute, not incremental; for example, 3 colliders inside gives 13.5
        // degrees on z.
        arm.transform.DOLocalRotate(new Vector3(0,0,4.5f*foodCount),0.5f,RotateMode.Fast);
    }

    void SetCode(){
        // The columns sit at x = -3.4 and 3.4. Rows step down 1.1 from y = 8, so the seventh row
        // is at 8 - 6*1.1 = 1.4.
        Vector3 _makeV3 = new Vector3(-3.4f,8,5);
        float space = 1.1f;
        for (int i = 0; i < 7; i++) {
            GameObject _code = GameObject.Instantiate(icon,_makeV3,Quaternion.identity,transform);
            _code.SetActive(true);
            _code.GetComponent<Lv62_code>().GoSet();
            _makeV3.y -= space;
            codeL[i] = _code;
        }
        _makeV3 = new Vector3(3.4f,8,5);
        for (int i = 0; i < 7; i++) {
            GameObject _code = GameObject.Instantiate(icon,_makeV3,Quaternion.identity,transform);
            _code.SetActive(true);
            _code.GetComponent<Lv62_code>().GoSet();
            _makeV3.y -= space;
            codeR[i] = _code;
        }
    }

    void ChangeCode(){
        for (int i = 0; i < codeL.Length; i++) {
            codeL[i].GetComponent<Lv62_code>().GoChange();
            codeR[i].GetComponent<Lv62_code>().GoChange();
        }
        // Random.Range(0, 2) returns 0 or 1, so the star goes to left slot 5 or 6. ShowStar has to
        // come after GoChange, because GoChange clears the flag.
        if (foodCount>8 && foodCount<13) {
            int starIndex = 5 + Random.Range(0, 2);
            codeL[starIndex].GetComponent<Lv62_code>().ShowStar();
        }
    }

}
