/*
 * Shows one of seven random icons, or the star when flagged, and fades each shown icon from white
 * to translucent gold over 1 s. GoChange re-rolls after a random delay of up to 1 s, and it
 * ignores calls while a re-roll is pending.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Lv62_code : MonoBehaviour
{
    private SpriteRenderer _spirte;

    [SerializeField]
    private SpriteRenderer icon0;

    [SerializeField]
    private SpriteRenderer icon1;

    [SerializeField]
    private SpriteRenderer icon2;

    [SerializeField]
    private SpriteRenderer icon3;

    [SerializeField]
    private SpriteRenderer icon4;

    [SerializeField]
    private SpriteRenderer icon5;
    [SerializeField]
    private SpriteRenderer icon6;
    [SerializeField]
    private SpriteRenderer iconStar;

    private SpriteRenderer[] codeA;
    private Color endColor;
    private bool ifShowStar;
    private bool ifDelaying;

    void Awake()
    {
        endColor = new Color(0.8862745f, 0.68235296f, 0.13333334f, 0.6f);
        // Index 7 must be the star, since GoSet and HideStar address it by that index.
        codeA = new SpriteRenderer[]{icon0,icon1,icon2,icon3,icon4,icon5,icon6,iconStar};
        ifDelaying = false;
    }

    public void GoSet(){
        for (int i = 0; i < codeA.Length; i++) {
            codeA[i].gameObject.SetActive(false);
        }
        // The integer upper bound is exclusive, so this picks 0 to 6 and the star appears only
        // through ifShowStar.
        int _index = Random.Range(0, 7);
        if (ifShowStar) {
            _index = 7;
        }
        codeA[_index].gameObject.SetActive(true);
        codeA[_index].color = Color.white;
        codeA[_index].DOColor(endColor,1f);
    }

    public void GoChange(){
        ifShowStar = false;
        // The flag is read when the delayed GoSet runs, so a ShowStar made after GoChange still
        // shows the star.
        if (!ifDelaying) {
            StartCoroutine(DelayChange(Random.value));
        }
    }

    public void ShowStar(){
        ifShowStar = true;
    }

    IEnumerator DelayChange(float _delay){
        ifDelaying = true;
        yield return new WaitForSeconds(_delay);
        GoSet();
        ifDelaying = false;
    }

    public void HideStar(){
        // Hides the star by setting its alpha to 0; its GameObject stays active.
        codeA[7].color = new Color(1f,1f,1f,0f);
    }

}
