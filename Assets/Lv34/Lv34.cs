/*
 * Runs a shaking, ringing object whose state is changed by hits from separate L, R and M
 * colliders. Once the game starts, a needle sweeps, then ringing begins. Each hit reported through
 * StopRing silences the ringing, drops the object to a lower pose, and schedules a matching
 * ringing pose three seconds later. The ifL, ifR and ifM flags record which sides have landed, so
 * the order of hits decides which StartRing/StopRing pair runs next. After both L and R have
 * landed, the next hit ends the sequence in StopRing333: the object falls, the needle turns and
 * endRigid is activated.
 */
using UnityEngine;
using DG.Tweening;

public class Lv34 : MonoBehaviour
{
    public GameObject endRigid;
    public GameObject needle;
    /// <summary>
    /// True only while a ringing pose is active. StopRing ignores hits while it is false, which
    /// covers the three-second pause after each stop and everything after StopRing333.
    /// </summary>
    private bool ifRinging;
    private bool ifFirst;
    //---
    private AudioSource tiktok;
    private AudioSource ring01;
    private AudioSource ring02;
    private AudioSource clda;
    private Vector3 ringPos1;
    private Vector3 ringPos2;
    private Vector3 ringPos3;
    private Vector3 stopPos1;
    private Vector3 stopPos2;
    private Vector3 stopPos3;
    private Vector3 stopPos4;
    /// <summary>
    /// Set by the first L-side and R-side hits. Once both are true, the next hit from any side
    /// finishes the sequence, and ifM records that it has finished.
    /// </summary>
    private bool ifL;
    private bool ifR;
    private bool ifM;
    /// <summary>
    /// Counts only hits accepted while ringing. The shortest finish (L, then R, then any side)
    /// gives exactly 3, the value that grants the star.
    /// </summary>
    private int hitCount;

    void Start()
    {
        hitCount = 0;
        endRigid.SetActive(false);
        ifRinging=false;
        ifFirst=true;
        // The four AudioSources are taken by their order on this GameObject, so reordering the
        // components in the editor swaps which sound plays where.
        tiktok = GetComponents<AudioSource>()[0];
        ring01 = GetComponents<AudioSource>()[1];
        ring02 = GetComponents<AudioSource>()[2];
        clda = GetComponents<AudioSource>()[3];
        tiktok.Play();
        // Poses are fixed offsets from the starting position. Ring poses sit 0, 0.15 and 0.5 below
        // it; stop poses sit 0.2, 0.35 and 0.7 below; the final pose is 4.7 below and 1 to the
        // right.
        ringPos1=transform.position;
        ringPos2=transform.position;
        ringPos2.y-=0.15f;
        ringPos3=transform.position;
        ringPos3.y-=0.5f;
        stopPos1=transform.position;
        stopPos1.y-=0.2f;
        stopPos2=transform.position;
        stopPos2.y-=0.35f;
        stopPos3=transform.position;
        stopPos3.y-=0.7f;
        stopPos4=transform.position;
        stopPos4.y-=4.7f;stopPos4.x++;//修正
        ifL=false;
        ifR=false;
        ifM=false;
    }

    void Update()
    {
        // Runs once after MainCtrl.ifGaming turns true. The needle sweeps to 10 degrees over 2.5 s
        // and springs back, and ringing starts at 3 s, just after the sweep.
        if(ifFirst && MainCtrl.ifGaming){
        needle.transform.DORotate(new Vector3(0,0,10),2.5f).SetEase(Ease.Linear);
            needle.transform.DORotate(Vector3.zero,1.5f).SetEase(Ease.OutElastic).SetDelay(2.5f);
            // Invoke finds the method by its name string, so renaming First or any StartRing
            // method breaks these scheduled calls without a compile error.
            Invoke("First",3.0f);
            ifFirst=false;
        }
    }

    void First(){
        StartRing000();
    }

    /// <summary>
    /// Called by Lv34_collision with that collider's type string. An unknown type still counts a
    /// hit and plays the hit sound, but it changes no state and ringing continues.
    /// </summary>
    public void StopRing(string _type){
        if(ifRinging){
            hitCount++;
            if(!ifM || !ifL||!ifR) {clda.Play();}
           // Example: L sets ifL and runs StopRing100, then R sets ifR and runs StopRing102, then
           // M finds both flags and runs StopRing333, leaving hitCount at 3.
           switch (_type){
                // An M hit sets no side flag. From rest it replays 000; with only L or only R it
                // replays 100 or 001.
                case"M":
                    print("M");
                    if(!ifM && !ifL && !ifR){
                        StopRing000();
                    }else if(ifL && !ifR){
                        StopRing100();
                    }else if(!ifL && ifR){
                        StopRing001();
                    }else if(ifL && ifR && !ifM){
                        ifM=true;
                        StopRing333();
                    }
                    break;
                // The first L hit from rest leads to 100, an L hit after R leads to 201, and
                // repeated L hits before any R just replay 100.
                case"L":
                    print("L");
                    if(!ifM && !ifL && !ifR){
                        ifL=true;
                        StopRing100();
                    }else if(ifL && !ifR){
                        StopRing100();
                    }else if(!ifL && ifR){
                        ifL=true;
                        StopRing201();
                    }else if(ifL && ifR && !ifM){
                        ifM=true;
                        StopRing333();
                    }
                    break;
                // Mirrors the L case: the first R hit leads to 001, an R hit after L leads to 102,
                // and repeated R hits before any L replay 001.
                case"R":
                    print("R");
                    if(!ifM && !ifL && !ifR){
                        ifR=true;
                        StopRing001();
                    }else if(ifL && !ifR){
                        ifR=true;
                        StopRing102();
                    }else if(!ifL && ifR){
                        StopRing001();
                    }else if(ifL && ifR && !ifM){
                        ifM=true;
                        StopRing333();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    void StartRing000()
    {
        print("StartRing000");
        ring01.Play();
        ifRinging=true;
        // Each StartRing sets the angle to one end of its wobble and then yoyos to the other end
        // every 0.1 s with no end. Here the wobble runs from -5 to 5 around upright.
        transform.localEulerAngles=new Vector3(0,0,-5);
        transform.position=ringPos1;
        transform.DORotate(new Vector3(0,0,5),0.1f).SetLoops(-1,LoopType.Yoyo);
    }

    void StartRing100(){
        print("StartRing100");
        // The one-sided poses halve ring01 and layer ring02 over it. Nothing sets the volume back,
        // so later ring01 plays also stay at 0.5.
        ring01.volume=0.5f;
        ring01.Play();ring02.Play();
        ifRinging=true;
        transform.localEulerAngles=new Vector3(0,0,5);
        transform.position=ringPos2;
        transform.DORotate(new Vector3(0,0,15),0.1f).SetLoops(-1,LoopType.Yoyo);
    }

    void StartRing001(){
        print("StartRing001");
        ring01.volume=0.5f;
        ring01.Play();ring02.Play();
        ifRinging=true;
        transform.localEulerAngles=new Vector3(0,0,-15);
        transform.position=ringPos2;
        transform.DORotate(new Vector3(0,0,-5),0.1f).SetLoops(-1,LoopType.Yoyo);
    }

    void StartRing102(){
        print("StartRing102");
        // The deepest poses play only ring02.
        ring02.Play();
        ifRinging=true;
        transform.localEulerAngles=new Vector3(0,0,-25);
        transform.position=ringPos3;
        transform.DORotate(new Vector3(0,0,-15),0.1f).SetLoops(-1,LoopType.Yoyo);
    }

    void StartRing201(){
        print("StartRing201");
        ring02.Play();
        ifRinging=true;
        transform.localEulerAngles=new Vector3(0,0,15);
        transform.position=ringPos3;
        transform.DORotate(new Vector3(0,0,25),0.1f).SetLoops(-1,LoopType.Yoyo);
    }

    void StopRing000()
    {
        print("StopRing000");
        ring01.Stop();ring02.Stop();
        ifRinging=false;
        // Removes the endless wobble tween on this transform. Without this, the loop would keep
        // overriding the settling rotation below.
        transform.DOKill();
        // Each stop angle is the midpoint of its matching ring wobble: 0 here, 10 for 100's range
        // of 5 to 15, and -20 for 102's range of -25 to -15. The object therefore settles centred
        // on the pose it was shaking around.
        transform.DORotate(new Vector3(0,0,0),0.5f).SetEase(Ease.OutElastic);
        transform.DOMove(stopPos1,0.5f).SetEase(Ease.OutElastic);
        ResetNeddle();
        // This 3 s delay equals the needle's 3 s hold in ResetNeddle, so ringing resumes just as
        // the needle starts swinging back.
        Invoke("StartRing000",3f);
    }

    void StopRing100(){
        print("StopRing100");
        ring01.Stop();ring02.Stop();
        ifRinging=false;
        transform.DOKill();
        transform.DORotate(new Vector3(0,0,10),0.5f).SetEase(Ease.OutElastic);
        transform.DOMove(stopPos2,0.5f).SetEase(Ease.OutElastic);
        ResetNeddle();
        Invoke("StartRing100",3f);
    }

    void StopRing001(){
        print("StopRing001");
        ring01.Stop();ring02.Stop();
        ifRinging=false;
        transform.DOKill();
        transform.DORotate(new Vector3(0,0,-10),0.5f).SetEase(Ease.OutElastic);
        transform.DOMove(stopPos2,0.5f).SetEase(Ease.OutElastic);
        ResetNeddle();
        Invoke("StartRing001",3f);
    }

    void StopRing102(){
        print("StopRing102");
        ring01.Stop();ring02.Stop();
        ifRinging=false;
        transform.DOKill();
        transform.DORotate(new Vector3(0,0,-20),0.5f).SetEase(Ease.OutElastic);
        transform.DOMove(stopPos3,0.5f).SetEase(Ease.OutElastic);
        ResetNeddle();
        Invoke("StartRing102",3f);
    }

    void StopRing201(){
        print("StopRing201");
        ring01.Stop();ring02.Stop();
        ifRinging=false;
        transform.DOKill();
        transform.DORotate(new Vector3(0,0,20),0.5f).SetEase(Ease.OutElastic);
        transform.DOMove(stopPos3,0.5f).SetEase(Ease.OutElastic);
        ResetNeddle();
        Invoke("StartRing201",3f);
    }

    void StopRing333(){
        print("StopRing333");
        ring01.Stop();ring02.Stop();
        ifRinging=false;
        transform.DOKill();
        // No restart is scheduled here, so ifRinging stays false and StopRing ignores every later
        // hit.
        transform.DORotate(new Vector3(0,0,190),1f).SetEase(Ease.OutBounce);
        transform.DOMove(stopPos4,1.0f).SetEase(Ease.OutBack);
        needle.transform.DORotate(new Vector3(0,0,180),2.5f).SetEase(Ease.OutElastic);
        endRigid.SetActive(true);
        if(hitCount==3){
            GetStar._self.GetAStar(new Vector3(0,-6,0),1);
        }
    }

    void ResetNeddle(){
        // Snaps the needle to 10 degrees, holds it for 3 s, then springs it back to zero over 1.5
        // s.
        needle.transform.localEulerAngles=new Vector3(0,0,10);
        needle.transform.DORotate(Vector3.zero,1.5f).SetEase(Ease.OutElastic).SetDelay(3f);
    }


}
