using UnityEngine;

public class Lv49_trigger : MonoBehaviour
{

    public Lv49 lv49ctr;
    float timeCounter;

    // Use this for initialization
    void Start ()
    {
        timeCounter = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
        timeCounter += Time.deltaTime;
    }
    private void OnTriggerEnter(Collider other)
    {
        // Entries are limited to one per second, and GoSuperMan also applies its own five-second
        // gate.
        if(other.gameObject.layer == 9 && timeCounter>1)
        {
            timeCounter = 0;
            lv49ctr.GoSuperMan();

        }
    }
}
