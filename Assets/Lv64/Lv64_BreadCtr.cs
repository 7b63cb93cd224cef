/*
 * Opens the bread while the left mouse button is held and closes it after release. Every frame,
 * the open value sets the positions and scales of the four parts.
 */
using DG.Tweening;
using UnityEngine;

public class Lv64_BreadCtr : MonoBehaviour
{

    [SerializeField]
    private GameObject _L_out;
    [SerializeField]
    private GameObject _L_in;
    [SerializeField]
    private GameObject _R_out;
    [SerializeField]
    private GameObject _R_in;

    public float open;
    private bool ifPress;

    void Start()
    {
        open = -0.16f;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            // ifPress stays true from button down until button up, so holding the button counts as
            // pressing.
            ifPress = true;
        }

        if (Input.GetMouseButtonUp(0)) {
            ifPress = false;
        }

        if (ifPress) {
            // open moves 2 units per second and is clamped to [-0.16, 0.5], so a full sweep of
            // 0.66 takes 0.33 s.
            open += 2f*Time.deltaTime;
            if (open>0.5f) {
                open = 0.5f;
            }
        }else{
            open -= 2f*Time.deltaTime;
            if (open<-0.16f) {
                open = -0.16f;
            }            
        }
        SetBread();
    }

    void SetBread(){
        // At open = 0.5, the left outer part sits at x = -0.48 with x scale 0.75, and the inner
        // parts scale to 1.5. At open = -0.16, the left outer part is at x = -0.2688 with scale
        // 1.08, and the inner parts are at 0.84.
        _L_out.transform.localPosition = new Vector3(-0.32f*(1+open), 0, 0);
        _L_out.transform.localScale = new Vector3(1f-0.5f*open, 1, 1);;

        _R_out.transform.localPosition = new Vector3(0.28f*(1+open), 0, 0);
        _R_out.transform.localScale = new Vector3(1f-0.5f*open, 1, 1);;

        _L_in.transform.localScale = new Vector3(1+open, 1, 1);
        _R_in.transform.localScale = new Vector3(1+open, 1, 1);
    }
}
