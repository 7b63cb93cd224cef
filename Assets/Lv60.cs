/*
 * Runs one level. Once MainCtrl reports the game running, the line base drops with a bounce and
 * then moves between random x targets, one after another. The food bubbles follow the current
 * food's skinned mesh. When a collider enters trigger 0 and then trigger 1, Lv60_trigger calls
 * TriggerEnter with that collider's rigidbody. The rigidbody is jointed to this object, and a
 * fixed sequence of tweens then ends in GoWin. trigger1 and ifFix hold this state, so the sequence
 * can start only once.
 */
using DG.Tweening;

using UnityEngine;

public class Lv60 : MonoBehaviour
{
    public ParticleSystem foodBubbles;
    public GameObject _Rlogo;
    public GameObject logo;
    public GameObject baby;
    public GameObject lineBase;
    public GameObject waterFx;
    public Transform jj;

    private ParticleSystem.ShapeModule shape;
    private ParticleSystem.EmissionModule emission;

    private SingleFood lastFood;
    private bool ifFirst;
    private bool ifChange;

    private float _newX;
    private bool trigger1;
    private bool ifFix;

    public Rigidbody nowRigi;

    void Start()
    {
        shape = foodBubbles.shape;
        emission = foodBubbles.emission;

        ifFirst = true;
        ifChange = false;
        // Places the logo 0.3 units in from the bottom-left corner of the camera view.
        logo.transform.position = new Vector3(-GameCameraSet._W_half + 0.3f, -GameCameraSet._H_half + 0.3f, 0);
        waterFx.transform.position = new Vector3(0, GameCameraSet._H_half - 5f, 3.5f);


        _newX = 0;
        trigger1 = false;
        ifFix = false;

        // This level does not use MainCtrl's stay-based win flag; GoWin calls GameWin directly.
        MainCtrl.ifStayCanWin = false;
        MainCtrl.stayTimeToWin = 25f;

    }
    void LevelStart(){
        // After a 2 s delay, the Rigidbody tween lifts the line base to the top edge over 2 s, and
        // its completion starts the MoveHook chain.
        lineBase.GetComponent<Rigidbody>().DOMoveY(GameCameraSet._H_half,2f).SetDelay(2f).SetEase(Ease.OutBounce).onComplete = MoveHook;
    }

    void MoveHook(){
        // Re-rolls until the target is at least 1 unit from the current x. Targets fall in
        // [-W_half/2, W_half/2); for example, with W_half 6 they fall in [-3, 3).
        while (-1f<(_newX-lineBase.transform.position.x) && (_newX-lineBase.transform.position.x)<1f) {
            _newX = GameCameraSet._W_half*2f*Random.value*0.5f-GameCameraSet._W_half*0.5f;
        }
        // Each completion calls MoveHook again, so the line keeps moving until GoFix kills its
        // tweens.
        lineBase.GetComponent<Rigidbody>().DOMoveX(_newX,2f).SetEase(Ease.Linear).onComplete = MoveHook;
        return;
    }

    void Update()
    {
        // ifFirst makes LevelStart run only once, on the first frame the game is running.
        if (ifFirst && MainCtrl.ifGaming) {
            ifFirst = false;
            LevelStart();
        }

        if (MainCtrl.nowFood) {
            if (!foodBubbles.isPlaying) {
                foodBubbles.Play();
            }
            // On the frame the mesh switches, distance-based emission is set to zero so the jump
            // to the new mesh emits nothing. On the next frame ifChange restores a rate of 36. The
            // module structs write through to foodBubbles.
            if (MainCtrl.nowFood!=lastFood) {
                lastFood = MainCtrl.nowFood;
                shape.skinnedMeshRenderer = MainCtrl.nowFood.skinMesh;
                var rot = new ParticleSystem.MinMaxCurve(0f);
                emission.rateOverDistance = rot;
                ifChange = true;
            }
            else if (ifChange){
                ifChange = false;
                emission.rateOverDistance = 36;
            }

        }else{
            foodBubbles.Stop();
        }

        // On about one frame in ten, and only while jj is below the top edge, _Rlogo snaps to jj.
        if (Random.value>0.9f && jj.position.y<GameCameraSet._H_half) {
            _Rlogo.transform.position = jj.position;
        }
    }

    public void TriggerEnter(int _index, Rigidbody rigidbody){
        if (_index==0) {
            trigger1 = true;
            print("index=0");
        }
        // Trigger 1 acts only after trigger 0 has been entered, and ifFix keeps it from firing a
        // second time.
        if (_index==1 && trigger1 && !ifFix) {
            print("index=1");
            nowRigi = rigidbody;
            GoFix();
        }
    }

    public void TriggerExit(int _index){
        
    }

    /// <summary>
    /// Timeline from the call: the line base moves to (3, 14.5) over 4 s. From 3 s to 9 s the baby
    /// scales to 1.8 and bounces down, and its completion calls GoWin. At 8.5 s the line base
    /// slides to x = 6.5.
    /// </summary>
    void GoFix(){
        if (!ifFix) {
            ifFix = true;
            nowRigi.gameObject.AddComponent<FixedJoint>();
            nowRigi.gameObject.GetComponent<FixedJoint>().connectedBody = GetComponent<Rigidbody>();
        }
        lineBase.GetComponent<Rigidbody>().DOKill();

        lineBase.GetComponent<Rigidbody>().DOMove(new Vector3(3f,14.5f,0f),4);

        baby.transform.DOScale(1.8f,6f).SetEase(Ease.Linear).SetDelay(3f);
        baby.transform.DOMove(new Vector3(0.3f, -4f, 2.68f),6f).SetEase(Ease.OutBounce).SetDelay(3f).onComplete = GoWin;
        lineBase.GetComponent<Rigidbody>().DOMoveX(6.5f,0.5f).SetDelay(8.5f);
    }

    void GoWin(){
        


        // Moves the water effect to y = 3*W_half - H_half - 5.
        waterFx.transform.position = new Vector3(0, -GameCameraSet._H_half+GameCameraSet._W_half*3f-5f, 3.5f);
        MainCtrl._self.GameWin();
    }
}
