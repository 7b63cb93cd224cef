/*
 * Slides the nose image and its collider between fixed start and end states. Each ChangeNose call
 * steps nowPos by ±0.2, clamps it to 0..1, and tweens position and scale to the interpolated
 * values. The collider is active only near the end.
 */
using UnityEngine;
using DG.Tweening;

public class Lv70_ctr : MonoBehaviour
{
    [SerializeField]
    private GameObject noseImg;

    [SerializeField]
    private GameObject noseCollider;

    private Vector3 nose_img_start, nose_img_end;

    private Vector3 nose_collider_start_pos, nose_collider_end_pos;

    private Vector3 nose_collider_start_scale, nose_collider_end_scale;

    private float nowPos;//0~1

    private Vector3 _vec3;

    // Start is called before the first frame update
    void Start()
    {
        nose_img_start = new Vector3(1.72f, -4.26f, 4);
        nose_collider_start_pos = new Vector3(0.69f, -4.24f, 0);
        nose_collider_start_scale = new Vector3(0.5f, 0.36f, 0.1f);

        nose_img_end = new Vector3(-0.33f, -4.26f, 4);
        nose_collider_end_pos = new Vector3(-0.32f, -4.24f, 0);
        nose_collider_end_scale = new Vector3(2.5f, 0.3f, 1);

        nowPos = 0;

        noseImg.transform.position = nose_img_start;
        noseCollider.transform.position = nose_collider_start_pos;
        noseCollider.transform.localScale = nose_collider_start_scale;
    }

    public void ChangeNose(int _ifRight)
    {
        // A positive argument moves toward the end state, a negative one toward the start. Four
        // calls with 1 give 0.8, putting the image x at 1.72 - 2.05*0.8 ≈ 0.08.
        nowPos += _ifRight * 0.2f;
        if (nowPos > 1) { nowPos = 1; };
        if (nowPos < 0) { nowPos = 0; };

        _vec3 = Vector3.Lerp(nose_img_start, nose_img_end, nowPos);

        // With 0.2 steps, this is only reached at the clamped 1, so the final step bounces over
        // 1.5s instead of the usual elastic second.
        if(nowPos > 0.9f)
        {
            noseImg.transform.DOMove(_vec3, 1.5f).SetEase(Ease.OutBounce);
        }
        else
        {
            noseImg.transform.DOMove(_vec3, 1f).SetEase(Ease.OutElastic);
        }
        


        _vec3 = Vector3.Lerp(nose_collider_start_pos, nose_collider_end_pos, nowPos);
        noseCollider.transform.DOMove(_vec3, 1).SetEase(Ease.OutElastic);

        _vec3 = Vector3.Lerp(nose_collider_start_scale, nose_collider_end_scale, nowPos);
        noseCollider.transform.DOScale(_vec3, 1).SetEase(Ease.OutElastic);

        // True only at the 0.8 and 1.0 steps, so the collider disappears again as soon as the nose
        // is pushed back below.
        if(nowPos > 0.7f)
        {
            noseCollider.SetActive(true);
        }
        else
        {
            noseCollider.SetActive(false);
        }
    }
}
