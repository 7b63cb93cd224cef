/*
 * Handles drag-to-aim for the current food. After StartAim, the first raycast hit on the
 * "hitPlane" layer becomes the drag origin. movePoint then follows at twice the drag distance from
 * MainCtrl's food start, clamped to the screen and the level's drop limits. StopAim frees the food
 * and stops movement. Update also rebuilds food that has been waiting 60 s.
 */
using UnityEngine;

public class AimThrow : MonoBehaviour
{
    public static AimThrow _self;

    public static bool isAiming = false;
    Ray ray;                                                
    RaycastHit hit;                                          
    LayerMask layerMask;
    Vector3 tapDownPoint = new Vector3(0.0f,0f,0f);
    Vector3 foodStartPos=new Vector3(0.0f,0.0f,0.0f);
    Vector3 startPosition = new Vector3(0.0f, 0.0f, 0.0f);
    Vector3 tapStartPos=new Vector3(0.0f,0.0f,0.0f);
    float foodTimer;//计算食物降落时间
    public static bool ifStartMove;
    public Rigidbody movePoint;
    public static bool ifCanMove;//是否可以移动
    Vector3 _vec3;
    void Awake()
    {
        foodTimer = 0;
        _self = this;
        // The ray only hits objects on the "hitPlane" layer, so the drag point is always measured
        // on that plane.
        layerMask = LayerMask.GetMask("hitPlane");
        ifCanMove = false;
    }

    public void StartAim()
    {
        // Tells the next hit in Update to record a new drag origin.
        ifStartMove = true;
    }
    public void StopAim()
    {
        isAiming = false;
        //生成食物，并以碰撞刚体的形式按照逻辑抛下，随后隐藏当前碰撞刚体
        DropFood();
        ifCanMove = false;
    }

    private void DropFood()
    {
        MainCtrl.nowFood.setLive();
        MainCtrl._self.DorpFoodAni();
        foodTimer = 0;//重置食物存在时间，为清理食物做准备
    }
    // Update is called once per frame
    void Update()
    {
        if (!MainCtrl.ifCanDo && MainCtrl.ifGaming)//如果在游戏场景，并且当前关没有进行操作
        {
            foodTimer += Time.deltaTime;
            // After 60 s with no drop, the food plays its vanish effect and is replaced with a new
            // one.
            if (foodTimer > 60f)//降落到60秒了食物都还没降下去，清除食物并重建
            {
                foodTimer = 0;
                MainCtrl.nowFood.FoodDisapearVfx();
                MainCtrl._self.ClearFood();
                MainCtrl._self.CreateFood();
            }
        }

        if (ifCanMove)
        {
            // The start point takes MainCtrl's x and z but is lifted to a fixed height of 5.5.
            _vec3 = MainCtrl._self.foodStartPos;
            _vec3.y = 5.5f;
            foodStartPos = _vec3;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000f, layerMask))
            {
                //当点击屏幕一瞬间，获取点击位置的坐标
                if (ifStartMove)
                {
                    // Clearing the flag right away means only the first hit of a drag sets the
                    // origin.
                    ifStartMove = false;
                    tapStartPos = hit.point;
                }

                //当长摁屏幕时候，会持续不断的拿到点击位置的坐标
                //改用相对位置计算，两倍速率移动

                tapDownPoint = (hit.point - tapStartPos) * 2+foodStartPos;
                //y值需要在一定范围内
                tapDownPoint.y = Mathf.Max(5f,tapDownPoint.y);
                tapDownPoint.y = Mathf.Clamp(tapDownPoint.y, 5f, GameCameraSet._H_half);//y位置 限制在（5，屏幕一半的y）之间
                // The position is start + 2 × drag, with y held between 5 and _H_half and x
                // between DropLimit × _W_half. For example, with DropLimit (−1, 1) and _W_half
                // 4.73, x stays within ±4.73, and a 1-unit drag moves the food 2 units.
                tapDownPoint.x = Mathf.Clamp(tapDownPoint.x, MainCtrl.DropLimit.x * GameCameraSet._W_half,
                    MainCtrl.DropLimit.y * GameCameraSet._W_half);
                movePoint.MovePosition(tapDownPoint);
            }
        }
    }
}
