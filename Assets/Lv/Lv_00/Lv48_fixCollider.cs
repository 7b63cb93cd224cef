/*
 * Pins the first layer-9 object that enters this trigger to this rigidbody with a limited hinge,
 * then starts Lv48's closing move.
 */
using UnityEngine;

public class Lv48_fixCollider : MonoBehaviour
{
    bool ifPin;
    // Use this for initialization
    void Start ()
    {
        ifPin = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider collision)
    {
        // ifPin makes this run once, and later layer-9 entries are ignored.
        if(collision.gameObject.layer == 9 && !ifPin)
        {
            ifPin = true;
            collision.gameObject.transform.position = transform.position;
            collision.gameObject.AddComponent<HingeJoint>();
            HingeJoint joint = collision.gameObject.GetComponent<HingeJoint>();
            joint.connectedBody = GetComponent<Rigidbody>();
            // HingeJoint.axis is in the owner's local space, so this object's world up direction
            // is converted into the entered object's space.
            joint.axis = collision.transform.InverseTransformVector(transform.TransformVector(Vector3.up));
            joint.useLimits = true;
            joint.limits = new JointLimits { min = 0, max = 60 };
            // Searches this object and its parents for the Lv48 that moves to the win.
            GetComponentInParent<Lv48>().GoGoGo();
        }
    }
}
