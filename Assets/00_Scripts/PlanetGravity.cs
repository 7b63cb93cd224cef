/*
 * Pulls layer-9 bodies inside this trigger toward its center with an inverse-square force, and
 * turns off their built-in gravity for as long as they stay inside.
 */
using UnityEngine;

public class PlanetGravity : MonoBehaviour
{
    public float gravity;
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            other.gameObject.GetComponent<Rigidbody>().useGravity = false;
            // The force is gravity × mass / distance², aimed at the planet. For example, gravity
            // 10, mass 2 and distance 2 give 10×2/4 = 5 units of force.
            Vector3 gravityForce = (transform.position - other.gameObject.transform.position).normalized
                * gravity * other.gameObject.GetComponent<Rigidbody>().mass /
                (other.gameObject.transform.position - this.transform.position).sqrMagnitude;
            other.gameObject.GetComponent<Rigidbody>().AddForce(gravityForce);
        }
    }
}
