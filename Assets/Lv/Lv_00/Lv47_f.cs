using UnityEngine;

public class Lv47_f : MonoBehaviour
{
    Vector3 _f = new Vector3(0,3,0);

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Rigidbody>().AddForce(_f);
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving any trigger volume destroys the piece, whatever the other collider is.
        Destroy(gameObject);
    }
}
