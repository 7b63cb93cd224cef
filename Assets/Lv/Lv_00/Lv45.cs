using UnityEngine;
using DG.Tweening;


public class Lv45 : MonoBehaviour
{
    public GameObject eyeMask;
    public GameObject hat;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		// The activeSelf check makes this run once, on the first frame the hat is below -15.
		if(hat.transform.position.y <-15 && eyeMask.activeSelf)
        {
            eyeMask.SetActive(false);
            hat.GetComponent<Rigidbody>().isKinematic = true;
            }
	}
}
