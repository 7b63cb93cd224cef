/*
 * Calls Lv49.ManDown whenever a layer-9 object collides with this collider.
 */
using UnityEngine;

public class Lv49_manhead_collider : MonoBehaviour
{
    public Lv49 _lv49Ctr;

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer == 9)
        {
            _lv49Ctr.ManDown();
        }
    }
}
