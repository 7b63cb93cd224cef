/*
 * Bobs this object and the plane in endless yoyo tweens and turns off MainCtrl's stay-to-win
 * check. It enables fixCollider after five seconds. GoGoGo then slides this object to x = 0 over
 * eight seconds and reports a win to MainCtrl.
 */
using UnityEngine;
using DG.Tweening;


public class Lv48 : MonoBehaviour
{
    public GameObject plane;
    public GameObject fixCollider;
    float timeCounter;
    // Use this for initialization
    void Start ()
    {
        fixCollider.SetActive(false);
        MainCtrl.ifStayCanWin = false;
        MainCtrl.stayTimeToWin = 2000;
        transform.DOMoveY(-1, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        plane.transform.DOMoveY(-6.59f, 1.7f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        timeCounter = 0;
    }

    void Update()
    {
        timeCounter += Time.deltaTime;
        if(timeCounter>5)
        {
            fixCollider.SetActive(true);
        }
    }

    public void GoGoGo()
    {

        transform.DOMoveX(0, 8).OnComplete(goWin);
    }

    void goWin()
    {
        MainCtrl._self.GameWin();
    }
}
