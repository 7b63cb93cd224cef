/*
 * Attaches physics bodies to a needle. NeedleCollider passes each body that reaches the needle tip
 * to NeedleEndTrigger, which adds a HingeJoint on that body linked to this object's Rigidbody.
 * Start also clears MainCtrl.ifStayCanWin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Needle : MonoBehaviour
{
    public GameObject needleEnd;
    // Start is called before the first frame update
    void Start()
    {
        MainCtrl.ifStayCanWin = false;
    }

    public void NeedleEndTrigger(Rigidbody _target)
    {
        // The list makes sure each body gets only one joint, even if its trigger fires again
        // later.
        if (!needleTargetList.Contains(_target))
        {
            needleTargetList.Add(_target);

            _target.gameObject.AddComponent<HingeJoint>();
            HingeJoint joint = _target.gameObject.GetComponent<HingeJoint>();
            joint.connectedBody = GetComponent<Rigidbody>();
            // The hinge axis is the needle's local up, taken into world space and then into the
            // target's local space. The anchor is the needleEnd position in target space, so the
            // body swings about the tip.
            joint.axis = _target.transform.InverseTransformVector(transform.TransformVector(Vector3.up));
            joint.anchor = _target.transform.InverseTransformPoint(needleEnd.transform.position);
        }
    }

    public List<Rigidbody> needleTargetList = new List<Rigidbody>();
}
