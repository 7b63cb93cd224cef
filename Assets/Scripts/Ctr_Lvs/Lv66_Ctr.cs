/*
 * Sets the fail hint count to 9. On the first frame the shared hint button is active, it shows the
 * box once, 1.28 and 1.92 units in from the camera's top-right half extents.
 */
using UnityEngine;
using DG.Tweening;

public class Lv66_Ctr : MonoBehaviour
{
    [SerializeField]
    private GameObject _box;

    [SerializeField]
    private GameObject hintBtn;

    private bool ifFirst;


    // Start is called before the first frame update
    void Start()
    {
        MainCtrl.failHintCount = 9;
        hintBtn = LvChoose._self.btn_ad_hint;
        ifFirst = true;
        _box.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (ifFirst)
        {
            if (hintBtn.activeSelf)
            {
                ifFirst = false;
                _box.SetActive(true);
                _box.transform.position = new Vector3(
                    GameCameraSet._W_half-1.28f,
                    GameCameraSet._H_half-1.92f,
                    0
                    );
            }
        }

    }
}
