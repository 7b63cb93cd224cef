/*
 * Nearly halts any Rigidbody inside this trigger by setting its drag very high on entry and low on
 * exit.
 */
using UnityEngine;

public class Attract : MonoBehaviour
{
    public bool ifDistance;
    public float forcePower;
    void OnTriggerStay(Collider other)
    {
    }

    void OnTriggerEnter(Collider other)
    {
        other.GetComponent<Rigidbody>().drag = 2000;
    }

    void OnTriggerExit(Collider other)
    {
        // Sets a fixed 0.5, not the drag the body had before entering.
        other.GetComponent<Rigidbody>().drag = 0.5f;
    }
}
