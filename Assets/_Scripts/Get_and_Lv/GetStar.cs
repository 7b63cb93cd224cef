/*
 * Plays the animated sequence for collecting a star, using DOTween callbacks to chain each stage.
 * GetAStar counts the star, darkens the backdrop and flies the star out and then to the centre.
 * The end of its spin calls StarGoSmall, which shrinks the star toward the top-left corner. The
 * end of the backdrop fade calls ParticleStop, and a delayed StarEnd then hides everything. Start
 * must run first, since it sets _self and the target positions. The static flags let other code
 * see that the sequence is running, or ask it to trigger the level win at the end.
 */
using DG.Tweening;
using UnityEngine;

public class GetStar : MonoBehaviour
{
    public static GetStar _self;

    [SerializeField]
    private SpriteRenderer BG;

    [SerializeField]
    private GameObject Star, StarC, StarPiece, StarPieceIcon;

    [SerializeField]
    private ParticleSystem StarBurst, StarPuff, StartCountVFX,StarStarterVFX;

    [SerializeField]
    private AudioSource starSFX, starSFXend;

    private Vector3 centerPos, endPos, outPos;
    private Color _black, _alpha;

    /// <summary>
    /// Set to true in GetAStar and cleared only in StarEnd, so it covers the whole sequence.
    /// </summary>
    public static bool ifStarAni;
    public static bool endWin;

    public Vector3 _turn;

    private void Start()
    {
        _self = this;
        StarPieceIcon.SetActive(false);
        StarC.SetActive(false);
        StarBurst.gameObject.SetActive(false);
        StarStarterVFX.gameObject.SetActive(false);

        centerPos = new Vector3(0, 0, -15);
        // One unit in from the top-left corner of the camera's half extents, which is where the
        // star shrinks to.
        endPos = new Vector3(-GameCameraSet._W_half + 1, GameCameraSet._H_half- 1, -15);

        _black = new Color(0f, 0f, 0f, 0.96f);
        _alpha = new Color(0f, 0f, 0f, 0f);


        _turn = new Vector3(0f, 360f*3, 0f);

        ifStarAni = false;
        endWin = false;
    }

    private void PlaySFX()
    {
        starSFX.Play();
    }

    public void GetAStar(Vector3 _pos,float _starSize)
    {
        Invoke("PlaySFX",0.05f);
        MainCtrl._self.CountAStar();

        StarStarterVFX.gameObject.SetActive(true);
        StarStarterVFX.transform.position = _pos;
        StarStarterVFX.Play();

        ifStarAni = true;

        StarPiece.SetActive(true);
        BG.gameObject.SetActive(true);
        BG.color = _alpha;
        BG.DOColor(_black, 1);

        Star.transform.rotation = Quaternion.identity;
        StarC.transform.rotation = Quaternion.identity;
        
        StarPiece.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
        Star.transform.localScale = new Vector3(_starSize * 0.5f, _starSize * 0.5f, _starSize * 0.5f);
    
        _pos.z = -15;
        Star.transform.position = _pos;
        StarC.SetActive(true);

        _pos.z = 0;
        // Depth is zeroed first so that only the XY direction is normalized, then scaled to the
        // half-height; for example, a star at (3,4) points along (0.6,0.8).
        outPos = _pos.normalized * (GameCameraSet._H_half);

        _pos.z = outPos.z = - 15;
        float dis = (_pos - outPos).magnitude;
        // Splits the one-second flight between the outward leg and the leg back to the centre,
        // which is roughly H_half long; with dis 2 and H_half 5 the legs take about 0.29 s and
        // 0.71 s.
        float disPer = dis / (GameCameraSet._H_half + dis);
     
        Star.transform.DOLocalMove(outPos, 1 * disPer).SetEase(Ease.InOutSine);
        Star.transform.DOLocalMove(centerPos, 1 * (1-disPer)).SetDelay(1 * disPer).SetEase(Ease.InSine);
           
        // The scale-up starts once the flight ends at 1 s, and the axes are staggered by 0.05 s to
        // give a wobble.
        Star.transform.DOScaleX(2.72f, 1).SetEase(Ease.OutElastic).SetDelay(1f);
        Star.transform.DOScaleY(2.72f, 1).SetEase(Ease.OutElastic).SetDelay(1f+0.05f);
        Star.transform.DOScaleZ(2.72f, 1).SetEase(Ease.OutElastic).SetDelay(1f+0.1f);
        
        // This 2-second spin drives the chain, because its completion starts StarGoSmall.
        Star.transform.DOLocalRotate(new Vector3(683f, 1528f, -81f), 2f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.OutElastic).onComplete = StarGoSmall;
        // Finishes after 1 s, as the star reaches the centre, and fires the burst.
        StarC.transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.WorldAxisAdd).onComplete = ShowImpact;
    }

    private void ShowImpact()
    {
        StarBurst.gameObject.SetActive(true);
        StarBurst.Play();
    }

    private void StarGoSmall()
    {
        StarPiece.transform.DOScale(0, 0.5f).SetDelay(0.5f).onComplete = () =>
        {
            StarPiece.SetActive(false);
        };
        StarC.transform.DORotate(new Vector3(0, 0, 360 * 2), 1, RotateMode.WorldAxisAdd).SetDelay(0.5f);

        Star.transform.DORotate(_turn, 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InSine);
      
        Star.transform.DOLocalMove(endPos, 1).SetEase(Ease.InSine).SetDelay(0.5f);
        Star.transform.DOScale(0.2f, 1).SetDelay(0.5f);

        // The fade ends about 1.5 s after StarGoSmall starts, and its completion moves on to
        // ParticleStop.
        BG.DOFade(0f, 1).SetEase(Ease.InSine).SetDelay(0.5f).onComplete = ParticleStop;

    }


    private void ParticleStop()
    {

        LvChoose._self.SetStarCount();

        StarPieceIcon.SetActive(true);
         StarPieceIcon.transform.localScale = Vector3.zero;
         StarPieceIcon.transform.DOScale(266, 0.5f);
         StartCountVFX.Play();

        starSFXend.Play();
        StarBurst.Stop();
        StarPuff.Stop();
        // Leaves the icon visible for one second before StarEnd shrinks it.
        Invoke("StarEnd", 1);

    }

    private void StarEnd()
    {
        StarPieceIcon.transform.DOScale(0, 1.5f).SetEase(Ease.Linear).onComplete = () =>
        {
            StarPieceIcon.SetActive(false);
        };

        ifStarAni = false;
        BG.gameObject.SetActive(false);
        StarC.SetActive(false);

        // endWin is cleared before the call, so GameWin runs once for each time the flag is set.
        if (endWin)
        {
            endWin = false;
            LvComplete._self.GameWin();
        }
    }
}
