/*
 * Aims and drops food with the mouse. StartAim spawns a random food from MainCtrl.FoodNameA and
 * ties its base joint to movePoint. It then runs a coroutine that moves movePoint each frame to
 * match the mouse. StopAim ends the coroutine, frees the most recent food and parks this marker
 * far off-screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aim : MonoBehaviour
{
    public static Aim _self;
    public Rigidbody movePoint;
    public float dftHeight = 50.0f;
    public float dftDishWidth = 10.0f;
    private Vector3 hidePosition = new Vector3(128.0f,0f,0f);
    List<SingleFood> FoodList = new List<SingleFood>();
    private bool isAiming;
    void Awake()
    {
        _self = this;
        //未激活状态下隐藏参照点
        transform.position = hidePosition;
        // Resets the height in Awake, which overrides any value set in the Inspector.
        dftHeight = 50.0f;
    }
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartAim()
    {
        Debug.Log("开始瞄准");
        isAiming = true;
        CreateFood();
        // The coroutine is started and stopped by its name as a string, so the string must match
        // the method name.
        _self.StartCoroutine("OnPlayerAim");
    }
    public void StopAim()
    {
        Debug.Log("停止瞄准");
        isAiming = false;
        _self.StopCoroutine("OnPlayerAim");
        //生成食物，并以碰撞刚体的形式按照逻辑抛下，随后隐藏当前碰撞刚体
        DropFood();
        transform.position = hidePosition;
    }
    IEnumerator OnPlayerAim()
    {
        Vector3 targetPosition = new Vector3(0.0f, dftHeight, 0.0f);
        while (isAiming)
        {
            targetPosition.y = dftHeight;
            // Maps the mouse onto the dish plane. With width 10, x runs from −5 to 5 across the
            // screen, and z = (y/H − 0.25) × 20 runs from −5 to 15. The screen center gives (0,
            // 5).
            targetPosition.x = (Input.mousePosition.x / Screen.width - 0.5f) * dftDishWidth;
            targetPosition.z = (Input.mousePosition.y / Screen.height - 0.25f) * dftDishWidth*2.0f;
            movePoint.transform.position = targetPosition;
            // The food is held at full height, and this marker follows at half height below it.
            targetPosition.y = dftHeight / 2;
            transform.position = targetPosition;
            yield return 0;
        }
    }
    private void CreateFood()
    {
        Vector3 targetPosition = new Vector3(0.0f, dftHeight, 0.0f);
        GameObject newFood = Instantiate(
            (GameObject)Resources.Load("Prefabs/Foods/"+ MainCtrl.FoodNameA[Random.Range(0, MainCtrl.FoodNameA.Length)]),
             targetPosition, Quaternion.identity);
        FoodList.Add(newFood.GetComponent<SingleFood>());
        //将最新生成的食物设为当前可操控的食物
        MainCtrl.nowFood = newFood.GetComponent<SingleFood>();
        movePoint.transform.position = MainCtrl.nowFood.transform.position;
        // Joining the food's base to movePoint makes the food follow the mouse until setLive frees
        // it.
        MainCtrl.nowFood._base.GetComponent<CharacterJoint>().connectedBody = movePoint;
    }

    private void DropFood()
    {
        // Frees the most recently spawned food, so StartAim must have run first.
        FoodList[FoodList.Count - 1].setLive();
    }
}
