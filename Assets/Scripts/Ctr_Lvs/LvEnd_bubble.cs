using UnityEngine;
using DG.Tweening;

public class LvEnd_bubble : MonoBehaviour
{
    private bool ifFirst;

    // Start is called before the first frame update
    void Start()
    {
        ifFirst = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Only the first layer 9 collision calls GoAlert. Later collisions are ignored.
        if (ifFirst)
        {
            if (collision.gameObject.layer == 9)
            {
                ifFirst = false;
                LvEnd._self.GoAlert();
            }
        }
    }
}
