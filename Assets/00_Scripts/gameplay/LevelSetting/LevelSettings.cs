/*
 * Copies a level's Inspector values into MainCtrl's static fields when the level object starts, so
 * the food, drop and star logic read that level's settings.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    public string[] FoodNameA;
    public float foodSize=1f;//食物大小
    public bool ifPassLevelCanGetStar;//通过后是否可以获取星星，如果是的，需要继续输入该关获取的星星位置与大小
    public Vector2 dropLimit = new Vector2(-1, 1);
    //星星参数
    public Vector3 starPos;//星星的位置，默认z值为0即可
    public float starSize;//星星大小，0.35比较合适

    public bool ifMutipleFood;//多食物出现 true:可以稳定堆叠2层食物
    private void Start()
    {
        // An empty list keeps the food names already held in MainCtrl.FoodNameA.
        if (FoodNameA.Length != 0)
        {
            MainCtrl.FoodNameA = FoodNameA;
        }
        
        MainCtrl.FoodSize = foodSize;
        MainCtrl.DropLimit = dropLimit;
        MainCtrl.ifPassLevelCanGetStar = ifPassLevelCanGetStar;
        MainCtrl.starPos = starPos;
        MainCtrl.starSize = starSize;
        MainCtrl.ifMutipleFood = ifMutipleFood;
        // Levels with several foods turn off ifStayCanWin and set stayTimeToWin to 0.5 s.
        if (ifMutipleFood)
        {
            MainCtrl.ifStayCanWin = false;
            MainCtrl.stayTimeToWin = 0.5f;
        }
    }
}
