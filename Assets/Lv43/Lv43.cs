/*
 * Counts down from 99 each time this object's z rotation swings up past 11.5 degrees, shows the
 * count in tmp, and wins 0.15 s after it reaches zero. If 10 s of play pass without a mouse
 * release, a looping rotation drives the swings automatically; the next release kills that loop.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Lv43 : MonoBehaviour
{

    public TMP_Text tmp;

    private int totalCount;
    private float lastRotation;
    private float waitTime;
    private bool autoDo;
    private float cd;

    void Start()
    {
        totalCount=99;
        waitTime=0;
        autoDo=false;
        cd=0;
    }

    void Update()
    {
        if(MainCtrl.ifGaming){
            CheckIfDo();
        }
    }

    private void CheckIfDo(){
        cd+=Time.deltaTime;
        // A rep needs an upward crossing of 11.5 between frames and at least 0.2 s since the last
        // rep, so jitter near the threshold counts only once.
        if((transform.eulerAngles.z>11.5f) && (lastRotation<11.5f) && (cd>0.2f)){
            print("做了一个");
            cd=0;
            DoOne();
        }
        lastRotation=transform.eulerAngles.z;
        waitTime+=Time.deltaTime;
        if(Input.GetMouseButtonUp(0)){waitTime=0;}
        if(waitTime>10 && !autoDo){
            autoDo=true;
            StartAutoDo();
        }else if(waitTime==0 && autoDo){
            waitTime=0;
            autoDo=false;
            StopAutoDo();
        }
    }

    private void DoOne(){
        totalCount--;
        tmp.text=totalCount.ToString();
        if(totalCount==0){
            tmp.text="Yes!";
            Invoke("GoWin",0.15f);
        }
    }

    private void GoWin(){
        MainCtrl._self.GameWin();
    }

    private void StartAutoDo(){
        print("totalCount==="+totalCount);
        // With 99 left, totalCount*2-2 gives 196 yoyo loops, which means 98 rises to 12 degrees
        // and 98 returns.
        transform.DOLocalRotate(new Vector3(0,0,12),0.2f).SetLoops(totalCount*2-2,LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    private void StopAutoDo(){
        transform.DOKill();
    }
}
