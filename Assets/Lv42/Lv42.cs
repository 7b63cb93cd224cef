/*
 * Start places both hands and the sun, turns ifStayCanWin off and sets a 16-second stay time. Once
 * the game starts, the sun rises for 30 s while the right hand closes in. When either Needle first
 * holds a target, both hands move to end positions, and the level is won when the left hand
 * arrives.
 */
using DG.Tweening;
using UnityEngine;

public class Lv42 : MonoBehaviour
{
    public GameObject L_hand;
    public GameObject R_hand;
    public GameObject sun;
    private Vector3 _L_startPos;
    private Vector3 _L_endPos;
    private Vector3 _R_startPos;
    private Vector3 _R_endPos;
    private Vector3 _R_endPos2;

    public Needle needle1;
    public Needle needle2;
    private bool ifFirst;
    private bool ifDone;

    void Start()
    {
        ifFirst=true;
        ifDone=false;
        _L_startPos=new Vector3(-8,-7f,-3.33f);
        _L_endPos=new Vector3(-3,-4.7f,-3.33f);
        _R_startPos=new Vector3(8,-3,0);
        _R_endPos=new Vector3(0,1.26f,0);
        _R_endPos2=new Vector3(1.31f,0.26f,0);
        R_hand.transform.position=_R_startPos;
        L_hand.transform.position=_L_startPos;
        sun.transform.position=new Vector3(-0.32f,-2.79f,7.15f);
        MainCtrl.ifStayCanWin=false;
        MainCtrl.stayTimeToWin=16;
    }

    void Update()
    {
        if(ifFirst && MainCtrl.ifGaming){
            ifFirst=false;
            StartLevel();
        }
        if(!ifDone){
            if(needle1.needleTargetList.Count>0 || needle2.needleTargetList.Count>0){
                ifDone=true;
                DoneAni();
            }

        }
    }
    private void StartLevel(){
        sun.transform.DOMoveY(-2.16f,30.0f).SetEase(Ease.Linear);
        // The Y move (20 s delay) and the X move (22 s delay) each last 10 s. Together they bring
        // the right hand to (0, 1.26) about 32 s in, after the sun has stopped.
        R_hand.transform.DOMoveX(0,10).SetEase(Ease.OutSine).SetDelay(22);
        R_hand.transform.DOMoveY(1.26f,10).SetEase(Ease.OutSine).SetDelay(20);
        Invoke("PlaySound",23.6f);
    }

    private void PlaySound(){
    }

    private void DoneAni(){
        R_hand.transform.DOMove(_R_endPos2,10).SetDelay(2);
        // The win fires from this tween's onComplete, 15 s after a target is first seen: a 5 s
        // delay plus a 10 s move.
        L_hand.transform.DOMove(_L_endPos,10).SetDelay(5).onComplete=GameWin;
    }

    private void GameWin(){
        MainCtrl._self.GameWin();
    }
}
