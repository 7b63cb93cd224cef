/*
 * Keeps three hands in index order. A hand's trigger calls ChangeHand, which steps each neighbour
 * that exists on either side of that hand.
 */
using UnityEngine;
using DG.Tweening;

public class Lv67_ctr : MonoBehaviour
{
    [SerializeField]
    private Lv67_handCtr handL;

    [SerializeField]
    private Lv67_handCtr handM;

    [SerializeField]
    private Lv67_handCtr handR;

    private Lv67_handCtr[] armArray;

    public SingleFood _hitFood;

    // Start is called before the first frame update
    void Start()
    {
        armArray = new Lv67_handCtr[3] { handL, handM, handR };

        //三只手初始化位置
        handL.GoPos(-1);
        // Starting layout -1, 0, -1: only the middle hand begins able to react.
        handM.GoPos(0);
        handR.GoPos(-1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeHand(int _handId)
    {
        // Each neighbour advances -1→0 and 0→1, while 1 gives 2-2 = 0 and so drops back instead of
        // wrapping. The middle hand moves both ends; the end hands move only the middle.
        if (_handId - 1 >= 0)
        {
            int _addPos = armArray[_handId - 1].thePos + 1;
            
            if (_addPos <= 1)
            {
                armArray[_handId - 1].GoPos(_addPos);
            }
            else
            {
                armArray[_handId - 1].GoPos(_addPos - 2);
            }
        }
        if (_handId + 1 <= 2)
        {
            int _addPos = armArray[_handId + 1].thePos + 1;

            if (_addPos <= 1)
            {
                armArray[_handId + 1].GoPos(_addPos);
            }
            else
            {
                armArray[_handId + 1].GoPos(_addPos - 2);
            }
        }
    }
}
