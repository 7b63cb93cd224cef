/*
 * Clears and rebuilds the level saved in MainCtrl.nowLv at start, and again whenever ResetPage is
 * called through _self.
 */
using UnityEngine;

public class StartPage : MonoBehaviour
{
    public static StartPage _self;

    void Awake()
    {
        _self = this;
    }

    void Start()
    {
        ResetPage();//启动时显示存档中的当前关
    }

    public void ResetPage()
    {
        MainCtrl._self.ClearLevel();
        MainCtrl._self.CreateLevel(MainCtrl.nowLv);
    }
}
