/*
 * Each layer-9 contact at least 1s apart hides the next bullet, throws the contacting rigidbody
 * and plays the blast. Once all three bullets are spent, it enables the star trigger.
 */
using UnityEngine;
using DG.Tweening;

public class Lv8 : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem boom;

    [SerializeField]
    private GameObject[] bulletA;

    [SerializeField]
    private GameObject starTrigger;

    private int bulletI;

    private float timeCount;

    // Start is called before the first frame update
    void Start()
    {
        bulletI = 0;
        timeCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            if(timeCount > 1)
            {
                // bulletA needs at least three entries. After the third, contacts still throw and
                // explode but hide nothing more.
                if(bulletI < 3)
                {
                    bulletA[bulletI].SetActive(false);
                    bulletI++;
                }
                timeCount = 0;
                other.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(56, 56, 0);
                boom.Play();

                // bulletI stays at 3 after the third hit, so every later hit reactivates the
                // already active trigger.
                if(bulletI == 3)
                {
                    starTrigger.SetActive(true);
                }
            }
            
        }
    }
}
