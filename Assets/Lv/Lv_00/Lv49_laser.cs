/*
 * While Lv49's laser is on, a layer 9 collider entering this trigger has its body destroyed
 * through Lv49, and new food is spawned.
 */
using UnityEngine;

public class Lv49_laser : MonoBehaviour
{
    public Lv49 lv49ctr;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 9 && lv49ctr.ifLaser)
        {
            lv49ctr.FoodDestroy(other.attachedRigidbody);
            MainCtrl._self.CreateFood();
        }
    }
}
