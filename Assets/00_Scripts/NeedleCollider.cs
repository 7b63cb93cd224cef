/*
 * Forwards trigger hits from the needle tip: only a collider whose _type is "end" passes layer-9
 * bodies on to Needle.NeedleEndTrigger.
 */
using UnityEngine;

public class NeedleCollider : MonoBehaviour
{
    public string _type;
    public Needle needleCtr;

    private void OnTriggerEnter(Collider other)
    {
        if (_type == "end"&&other.gameObject.layer==9)
        {
            needleCtr.NeedleEndTrigger
                (other.GetComponent<Rigidbody>());
        }
    }
}
