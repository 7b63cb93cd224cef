/*
 * Runs a switch that toggles on hits from layer-9 objects, with a one-second cooldown between
 * toggles. Turning it on stretches the screen open and turning it off squashes it shut. The star
 * shows only on certain openings, and the two hints fade once the game starts.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

public class Lv15 : MonoBehaviour
{

    private bool ifOn;
    public GameObject _screenObj;
    public GameObject _open,_close;

    [SerializeField]
    private SpriteRenderer hint1, hint2;

   [SerializeField]
   private GameObject _star;

    private bool ifFirst;
    private float waitTime;

    private AudioSource sfx;

    private int showTime;

    private void Start()
    {
        ifFirst = true;
        ifOn = false;
        sfx = GetComponent<AudioSource>();
        _star.SetActive(false);
        showTime = 0;
    }

    void OnCollisionEnter(Collision collision)
    {
        // waitTime starts at 0, which fails the check, but Update lowers it every frame, so a hit
        // can register from the second frame on.
        if (collision.gameObject.layer == 9 && waitTime < 0)
        {
            sfx.Play();
            waitTime = 1f;
             if (ifOn)
            {
                print("关掉开关");
                ifOn = false;
                TurnOff();
            }
            else
            {
                print("打开开关");
                ifOn = true;
                TurnOn();
            }

        }
    }

    private void TurnOn()
    {
        showTime++;

        // The star shows only on the 3rd, 5th, 7th and later odd openings; openings 1, 2 and 4
        // hide it.
        if (showTime%2==1 && showTime > 2)
        {
            _star.SetActive(true);
        }
        else
        {
            _star.SetActive(false);
        }
        _close.SetActive(false);
         _open.SetActive(true);

        _screenObj.transform.DOScaleY(1, 0.5f).SetEase(Ease.OutElastic);
    }

    private void TurnOff()
    {
        _close.SetActive(true);
         _open.SetActive(false);

         _screenObj.transform.DOScaleY(0, 0.3f).SetEase(Ease.OutBounce);
    }

    void Update()
    {
        if (ifFirst &&  MainCtrl.ifGaming)
        {
            ifFirst = false;
            // The ifFirst flag makes these fades start only once, 10 s and 15 s after gaming
            // begins.
            hint1.DOFade(0, 6.6f).SetDelay(10).SetEase(Ease.Linear);
            hint2.DOFade(0, 6.6f).SetDelay(15).SetEase(Ease.Linear);
        }
        waitTime -= Time.deltaTime;
    }
}
