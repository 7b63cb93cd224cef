/*
 * Wins the level once layer-9 colliders stay inside this trigger for more than two seconds without
 * a break. Enter and exit events keep a count. Update adds time while the count is positive and
 * zeroes it when the count drops to zero. GoWin shows the answer and calls MainCtrl.
 */
using UnityEngine;
using DG.Tweening;

public class Lv54_56 : MonoBehaviour
{
    public GameObject _answer;
    /// <summary>
    /// Number of layer-9 colliders now inside the trigger.
    /// </summary>
    int rigiCount;
    float timeCount;
    bool ifWin;
    // Start is called before the first frame update
    void Start()
    {
        _answer.SetActive(false);
        MainCtrl.ifStayCanWin = false;
        MainCtrl.stayTimeToWin = 2f;
        rigiCount = 0;
        ifWin = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(rigiCount > 0)
        {
            timeCount += Time.deltaTime;
        }
        else
        {
            timeCount = 0;
        }
        // ifWin keeps GoWin from running more than once.
        if(timeCount>2 && !ifWin)
        {
            ifWin = true;
            GoWin();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 9)
        {
            rigiCount++;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.layer == 9)
        {
            rigiCount--;
        }
    }

    void GoWin()
    {
        _answer.SetActive(true);
        MainCtrl._self.GameWin();

    }
}
