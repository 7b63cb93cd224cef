/*
 * Schedules this object's destruction once, at a random moment after MainCtrl.ifGaming turns true.
 */
using UnityEngine;

public class Before_lv_29 : MonoBehaviour
{
    private bool _ifHasntDestroy;
    void Start()
    {
        _ifHasntDestroy = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(_ifHasntDestroy && MainCtrl.ifGaming)
        {
            // The delay is between 0.56 and 1.12 seconds; Random.value 0.5 gives 0.84.
            Destroy(this.gameObject,0.56f + Random.value * 0.56f);
            _ifHasntDestroy = false;
        }
    }
}
