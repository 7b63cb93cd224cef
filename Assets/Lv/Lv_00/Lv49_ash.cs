using UnityEngine;

public class Lv49_ash : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
    {
		// The ash is destroyed once below y = -2 × GameCameraSet._H_half.
		if(transform.position.y < -GameCameraSet._H_half *2)
        {
            Destroy(gameObject);
        }
	}
}
