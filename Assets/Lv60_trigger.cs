/*
 * Forwards trigger enter and exit events from layer-9 colliders to the Lv60 controller, tagged
 * with this trigger's index so Lv60 can tell the triggers apart.
 */
using UnityEngine;

public class Lv60_trigger : MonoBehaviour
{
    public int triggerIndex;
    public Lv60 _lv60ctr;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other){
        if (other.gameObject.layer==9) {
            _lv60ctr.TriggerEnter(triggerIndex, other.attachedRigidbody);
        }
    }

    void OnTriggerExit(Collider other){
        if (other.gameObject.layer==9) {
            _lv60ctr.TriggerExit(triggerIndex);
        }
    }

}
