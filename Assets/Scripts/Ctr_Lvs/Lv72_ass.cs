using UnityEngine;
using DG.Tweening;

public class Lv72_ass : MonoBehaviour
{
    private float timeCounter;

    [SerializeField]
    private Lv72_ctr lvCtr;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only layer 9 collisions count, at most one per second. Because the counter starts at 0,
        // the first hit needs over 1 s after start.
        if(collision.gameObject.layer == 9)
        {
            if (timeCounter > 1)
            {
                timeCounter = 0;
                lvCtr.AssHit();
            }
        }
    }
}
