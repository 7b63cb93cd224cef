/*
 * Passes every collision on this object to the shared Lv34 controller, labelled with myType.
 */
using UnityEngine;

public class Lv34_collision : MonoBehaviour
{
    public string myType;
    public Lv34 lvCtr;

    void OnCollisionEnter(Collision collision){
        lvCtr.StopRing(myType);
    }
}
