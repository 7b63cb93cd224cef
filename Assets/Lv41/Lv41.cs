/*
 * Once MainCtrl.ifGaming turns true, fades this sprite to opaque white over 10 s starting at 2.5
 * s, and slides the sun linearly to y -2.74 over 10 s starting at 3 s.
 */
using UnityEngine;
using DG.Tweening;

public class Lv41 : MonoBehaviour
{

    public GameObject sun;
    private bool firstTime;

    void Start()
    {
        firstTime=true;
    }

    void Update()
    {
        if(firstTime && MainCtrl.ifGaming){
            SunRise();
            firstTime=false;
        }
    }

     private void SunRise(){
        GetComponent<SpriteRenderer>().DOColor(new Color(1,1,1,1),10).SetEase(Ease.Linear).SetDelay(2.5f);
        sun.transform.DOMoveY(-2.74f,10).SetEase(Ease.Linear).SetDelay(3f);
    }
}
