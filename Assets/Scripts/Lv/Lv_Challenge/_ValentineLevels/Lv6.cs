/*
 * Each physics step moves this rigidbody to CowAniGameObj's x and z. It keeps the y that object
 * had at Start, so the collider follows the animated cow only across the ground.
 */
using UnityEngine;

public class Lv6 : MonoBehaviour
{
    Rigidbody MovingCowCollider;
    float _y;

    public GameObject CowAniGameObj;
    // Use this for initialization
    void Start ()
    {
        MovingCowCollider = GetComponent<Rigidbody>();
        _pos.y = CowAniGameObj.transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    void FixedUpdate()
    {
        _pos.x = CowAniGameObj.transform.position.x;
        _pos.z = CowAniGameObj.transform.position.z;

        MovingCowCollider.MovePosition(_pos);

    }

    Vector3 _pos = new Vector3(0, 0, 0);
}
