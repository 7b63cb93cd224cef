/*
 * Shifts this object sideways in 2.5-unit hops when a trigger is entered, at most once per second.
 * It tilts the fire object by its horizontal speed plus random jitter. The firework shows while
 * the child Needle holds at least one target.
 */
using DG.Tweening;
using UnityEngine;

public class Lv39 : MonoBehaviour
{

    public GameObject fire;
    public GameObject firework;

    private float timer;
    private Vector3 _armPos;
    private float _r;
    private Needle needle;
    private float _lastX;

    void Start()
    {
        timer = 0;
        _lastX=0;
        firework.SetActive(false);
        needle=GetComponentInChildren<Needle>();
    }

    void Update()
    {
        timer += Time.deltaTime;
        // _lastX is written in LateUpdate, so dx is this frame's movement. The z tilt is
        // atan(dx/0.5) in degrees times 3, so dx of 0.5 gives 135.
        fire.transform.eulerAngles = new Vector3(Random.value * 60 - 30, 0, Mathf.Atan((transform.position.x-_lastX)/0.5f) * 180 / Mathf.PI * 3f);
        if(needle.needleTargetList.Count>0){
            firework.SetActive(true);
        }else{
            firework.SetActive(false);
        }
    }

    void LateUpdate(){
        _lastX=transform.position.x;
    }

    void OnTriggerEnter(Collider other){
        if (timer < 1) {
            return;
        }
        timer = 0;
        MoveArm();
    }

    void MoveArm(){
        _armPos=transform.position;
        _r = Random.value>0.5f?1:-1;
        _armPos.x += _r*(2.5f+Random.value*0);
        // PingPong folds the target back inside -2.5 to 2.5. Example: from x 1.5, a +2.5 hop gives
        // 4.0; PingPong(6.5, 5) is 3.5, so the arm lands at 1.0.
        _armPos.x = Mathf.PingPong(_armPos.x+2.5f, 5) - 2.5f;

        transform.DOMoveX(_armPos.x, 0.6f).SetEase(Ease.OutBack);
    }
}
