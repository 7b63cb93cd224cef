/*
 * Switches an Animator among randomly drawn states, crossfading over 0.2 s and printing each
 * switch. It waits stateTime[nowState] seconds before each switch.
 */
using UnityEngine;

public class Lv50 : MonoBehaviour
{
    Animator ani;
    bool ifFirst;
    float timeCount;
    /// <summary>
    /// Seconds to stay in each state, indexed by state number: 3 s, 2 s and 0.2 s.
    /// </summary>
    float[] stateTime = new float[]{3,2,0.2f};
    int nowState, nextState;
    // Start is called before the first frame update
    void Start()
    {
        ani = GetComponent<Animator>();
        ifFirst = true;
        nowState = nextState = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
        if (timeCount > stateTime[nowState])
        {
            timeCount = 0;
            DoSomething();
        }
    }

    void DoSomething()
    {

        // After the first call nextState equals nowState, so at least one draw happens.
        // Random.Range(0, 3) gives 0, 1 or 2, and a draw of 2 is also redrawn.
        while (nextState == nowState|| nextState == 2)
        {
            nextState = Random.Range(0, 3);
        }

        switch (nextState)
        {
            case 0:
                ani.CrossFade("bruce_idle", 0.2f);
                print(nowState.ToString()+"==>0跳"+Random.value.ToString());

                break;
            case 1:
                ani.CrossFade("bruce_shake", 0.2f);
                print(nowState.ToString()+"==>1抖"+Random.value.ToString());

                break;
            case 2:
                ani.CrossFade("bruce_nose", 0.2f);
                print(nowState.ToString()+"==>2鼻子"+Random.value.ToString());

                break;
        }
        // The new state also picks the next wait in Update.
        nowState = nextState;
    }
}
