/*
 * Turns a mouse drag into a sticker peel. Update runs only while ifCry is set: StartDrag arms a
 * drag when the press lands near the object, Draging turns the pointer offset into outRate and
 * outDirection, and SetSticker repositions the masks, back and shadow from those two fields every
 * frame. Releasing early tweens outRate back to its resting 0.06. Dragging far enough, or
 * releasing past the threshold, tweens it to 2; StickerGone then hides every piece and swaps the
 * active collider.
 */
using UnityEngine;
using DG.Tweening;

public class Lv65_Ctr : MonoBehaviour
{
    [SerializeField]
    private GameObject cry_Front;

    [SerializeField]
    private GameObject cry_FrontMask;

    [SerializeField]
    private GameObject cry_Back;

    [SerializeField]
    private GameObject cry_BackMask;

    [SerializeField]
    private GameObject cry_Shandow;

    [SerializeField]
    private GameObject _collider1;

    [SerializeField]
    private GameObject _collider2;

    public float outRate;

    public Vector3 outDirection;

    private Ray ray;

    private RaycastHit hit;

    private LayerMask layerMask;

    private Vector3 _pos;

    private bool ifDraging;

    private Vector3 startPos;

    private bool ifCry;

    // Start is called before the first frame update
    void Start()
    {

        layerMask = LayerMask.GetMask("hitPlane");

        outRate = 0.06f;
        // Resting state, so SetSticker shows a small offset along the down-left diagonal before
        // any input.
        outDirection = new Vector3(-1, -1, 0);

        ifCry = true;

        _collider1.SetActive(true);
        _collider2.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (ifCry)
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartDrag();
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (ifDraging)
                {
                    StopDrag();
                }
            }
            if (ifDraging)
            {
                Draging();
            }
            SetSticker();
        }
        
    }
    void StartDrag()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 1000.0f, layerMask))
        {
            _pos = transform.position;
            // Z is cleared so the test works in the plane: a press arms the drag only within 2.315
            // units of the object's x,y position.
            _pos.z = 0;

            if ((hit.point - _pos).magnitude < 2.315f)
            {
                ifDraging = true;
                startPos = hit.point;
            }
        }
    }
    void Draging()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 1000.0f, layerMask))
        {

            //计算揭色率
            if (hit.point != startPos)
            {
                outDirection = hit.point - startPos;
            }
            // A full peel is 4.6 units of drag. A 2.3-unit drag gives 0.5, and anything past 4.6
            // exceeds 1 and sends the sticker flying without waiting for release.
            outRate = (hit.point - startPos).magnitude / 4.6f;
            if (outRate > 1)
            {
                //揭开
                ifDraging = false;
                StickerFly();
            }


        }
    }
    void StopDrag()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 1000.0f, layerMask))
        {
            ifDraging = false;

            // A release under 2.315 units (outRate about 0.503) springs back; anything farther
            // counts as peeled.
            if ((hit.point - startPos).magnitude < 2.315f)
            {
                //没揭开
                print("没揭开，归位");
                DOTween.To(()=> outRate, x=> outRate = x, 0.06f, 1).SetEase(Ease.OutElastic);
            }
            else
            {
                //揭开
                print("揭开");
                StickerFly();
            }
        }
    }
    void StickerFly()
    {
        // StickerGone runs only when this tween completes, after outRate 2 has pushed every piece
        // well off its origin.
        DOTween.To(() => outRate, x => outRate = x, 2, 0.36f).onComplete = StickerGone;
    }
    void StickerGone()
    {
        ifCry = false;

        cry_Front.SetActive(false);
        cry_FrontMask.SetActive(false);
        cry_Back.SetActive(false);
        cry_BackMask.SetActive(false);
        cry_Shandow.SetActive(false);
        _collider1.SetActive(false);
        _collider2.SetActive(true);
    }
    void SetSticker()
    {
        //need front,shandow,back
        cry_FrontMask.transform.localPosition = 
            outDirection.normalized * outRate * 4.63f;
        // The front mask and back share this offset and rotation, with local up turned toward
        // outDirection.
        cry_FrontMask.transform.rotation = Quaternion.FromToRotation(Vector3.up, outDirection);

        cry_Back.transform.localPosition = cry_FrontMask.transform.localPosition;
        cry_Back.transform.rotation = cry_FrontMask.transform.rotation;

        // This offset runs opposite to the front mask until outRate reaches 0.5. At the resting
        // 0.06 it is (0.06-0.5)*2*4.63, about -4.07, and the shadow sits at half of that.
        cry_BackMask.transform.localPosition =
            outDirection.normalized * (outRate - 0.5f) * 2f * 4.63f;

        cry_Shandow.transform.rotation = cry_FrontMask.transform.rotation;

        cry_Shandow.transform.localPosition = cry_BackMask.transform.localPosition / 2f;
    }
}
