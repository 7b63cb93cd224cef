/*
 * Moves one hand between positions -1, 0 and 1. GoPos tweens its rotation and height. A food
 * touching a hand at 0 or above advances that hand's neighbours through the controller and lowers
 * the hand itself by one. From -1,0,-1, a hit on the middle leaves 0,-1,0.
 */
using UnityEngine;
using DG.Tweening;

public class Lv67_handCtr : MonoBehaviour
{
    public int _id;//0,1,2
    public int thePos;//-1,0,1
    //-1,没有触发collider，被对手压住
    //0，触发了collider，通过安抚
    //1，满足条件被安抚

    public Lv67_ctr lv67Ctr;

    [SerializeField]
    private GameObject hand;

    [SerializeField]
    private GameObject arm;

    [SerializeField]
    private GameObject yesCollider;

    [SerializeField]
    private GameObject noCollider;


    private Vector3 _rotation;
    private bool ifFix;

    // Start is called before the first frame update
    void Start()
    {
        ifFix = false;

        _rotation = new Vector3(0, 0, 45);

        yesCollider.SetActive(false);
    }

    public void GoPos(int _pos)
    {
        thePos = _pos;
        // Rotation is 45 degrees per step of _pos+_id, so the middle hand at 1 turns to 90. The
        // 0.15s-per-id delay staggers the three hands.
        hand.transform.DOLocalRotate(_rotation * (_pos + _id), 1).SetEase(Ease.InElastic).SetDelay(0.15f * _id);
        transform.DOLocalMoveY(_pos * 2.5f, 1, false).SetDelay(0.15f * _id);

        // Only the middle hand reaching 1 enables yesCollider and sets ifFix. After that,
        // OnTriggerEnter ignores every contact.
        if(_pos == 1)
        {
            if(_id == 1)
            {
                yesCollider.SetActive(true);
                ifFix = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (ifFix)
        { 
            return; 
        }

        if (thePos >= 0)
        {
            // _hitFood lives on the shared controller, so one food object can move at most one
            // hand. A hand at -1 is skipped and can never go lower.
            if (MainCtrl.nowFood != lv67Ctr._hitFood)
            {
                lv67Ctr._hitFood = MainCtrl.nowFood;
                lv67Ctr.ChangeHand(_id);
                GoPos(thePos - 1);
            }
        }
    }
}
