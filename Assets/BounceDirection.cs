using UnityEngine;

public class BounceDirection : MonoBehaviour
{
    public Vector3 bounceSpeed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        // Layer 9 only; each needs a Rigidbody.
        if (collision.gameObject.layer == 9)
        {
            // Adds to the current velocity rather than replacing it.
            collision.gameObject.GetComponent<Rigidbody>().velocity += bounceSpeed;
        }
    }
}
