/*
 * Runs one food piece after it is let go. setLive removes the CharacterJoint on _base and zeroes
 * both clocks. Each Update then checks whether the piece fell below the screen or has rested long
 * enough. A rest ends in a win, in the piece staying in MainCtrl's list while another is sent, or
 * in the disappear effect. A fall, and either of the last two endings, goes through NextFood,
 * which spawns the next piece now or flags MainCtrl to do it after the drop animation.
 */
using UnityEngine;

//单个食物：筷子夹住时不判定，松手后每帧判定胜利、消失或出界
public class SingleFood : MonoBehaviour
{
    public GameObject _base;
    public Rigidbody baseRigi;
    public SkinnedMeshRenderer skinMesh;
    private bool ifLive;
    private float stayTime;
    private float liveTime;
    private const float dropAniTime = 0.5f;//筷子放下动画时长
    private const float staySpeed = 0.1f;//低于此速度算静止

    void Awake()
    {
        baseRigi = _base.GetComponent<Rigidbody>();
        skinMesh = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    public void SetDone()
    {
        ifLive = false;
    }

    public void setLive()
    {
        Destroy(_base.GetComponent<CharacterJoint>());
        ifLive = true;
        stayTime = 0;
        liveTime = 0;
    }

    public void FoodDisapearVfx()
    {
        MainCtrl._self.disapearVFX.transform.position = _base.transform.position;
        // Switching it off and on restarts the one shared effect, even if it is still showing for
        // an earlier piece.
        MainCtrl._self.disapearVFX.SetActive(false);
        MainCtrl._self.disapearVFX.SetActive(true);
    }

    void Update()
    {
        if (!ifLive)
        {
            return;
        }
        liveTime += Time.deltaTime;
        if (_base.transform.position.y < -GameCameraSet._H_half)//掉出屏幕
        {
            NextFood();
            return;
        }
        if (baseRigi.velocity.magnitude < staySpeed)
        {
            stayTime += Time.deltaTime;
        }
        else
        {
            // Any speed at or above staySpeed resets the clock, so the rest must be unbroken.
            stayTime = 0;
        }
        if (stayTime < MainCtrl.stayTimeToWin)
        {
            return;
        }
        if (MainCtrl.ifStayCanWin)
        {
            ifLive = false;
            MainCtrl._self.GameWin();
        }
        else if (MainCtrl.ifMutipleFood)//多食物关卡：留下这个，再来一个
        {
            MainCtrl._self.mutipleFoodAList.Add(this);
            MainCtrl.nowFood = null;
            NextFood();
        }
        else
        {
            FoodDisapearVfx();
            NextFood();
        }
    }

    void NextFood()
    {
        ifLive = false;
        // A fall at 0.3 s only sets the flag; a fall at 0.6 s spawns the next piece at once.
        if (liveTime < dropAniTime)//筷子动画还没结束，结束后再生成
        {
            MainCtrl.ifAniEndCreateFood = true;
        }
        else
        {
            MainCtrl._self.CreateFood();
        }
    }
}
