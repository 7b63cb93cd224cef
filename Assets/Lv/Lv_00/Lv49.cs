/*
 * Drives a level with a bobbing duck, drifting clouds and a flickering laser. GoSuperMan flies the
 * hero in only when five seconds have passed since the last ManDown. ManDown knocks him off screen
 * and restarts that wait. FoodDestroy flashes the laser and replaces a target with two falling ash
 * copies.
 */
using UnityEngine;
using DG.Tweening;


public class Lv49 : MonoBehaviour
{
    public SpriteRenderer laserSprite;
    public GameObject laser;
    public Rigidbody foodAsh;
    public GameObject duck;
    public GameObject superMan;
    public bool ifLaser;
    public GameObject cloud1,cloud2;
    float timeCounter;
    Vector3 _vec3;
	// Use this for initialization
	void Start ()
    {
        // Starting at 999 lets the first GoSuperMan pass the five-second wait at once.
        timeCounter = 999;
        ifLaser = false;
        MoveDuck();
        laser.transform.DOLocalRotate(new Vector3(0,0,10),0.06f).SetLoops(-1, LoopType.Yoyo);
        cloud1.transform.DOMoveX(-15,15).SetEase(Ease.Linear).SetLoops(-1);
        cloud2.transform.DOMoveX(-25,37).SetEase(Ease.Linear).SetLoops(-1);
    }
    private void Update()
    {
        timeCounter += Time.deltaTime;
    }

    public void ManDown()
    {
        ifLaser = false;
        // Stops the fly-in tweens so they do not fight the fall below.
        superMan.transform.DOKill();
        superMan.transform.eulerAngles = new Vector3(0,0,0);
        superMan.transform.DOMove(new Vector3(-9, -10, -7.12f), 1.5f);
        // LocalAxisAdd spins an extra -456 degrees about z instead of rotating to an absolute
        // angle.
        superMan.transform.DOLocalRotate(new Vector3(0, 0, -456), 0.4f,RotateMode.LocalAxisAdd);
        // Laser flash: fades in over 0.02 s, then fades out over 0.1 s after a 0.1 s delay.
        laserSprite.DOFade(1,0.02f);
        laserSprite.DOFade(0, 0.1f).SetDelay(0.1f).SetEase(Ease.InBounce);
        // Restarts the wait that GoSuperMan checks.
        timeCounter = 0;
    }

    public void GoSuperMan()
    {
        if(timeCounter > 5)
        {
            ifLaser = true;
            superMan.transform.eulerAngles = new Vector3(0, 0, -96);
            superMan.transform.DOMove(new Vector3(-3.9f, -3.4f, -7.12f), 5).SetEase(Ease.OutBack);
            superMan.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);

        }
    }

    void MoveDuck()
    {
        duck.transform.DOMoveX(2,16).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        duck.transform.DOMoveY(-6, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

    }
    public void FoodDestroy(Rigidbody _target)
    {
        laserSprite.DOFade(1, 0.02f);
        laserSprite.DOFade(0, 0.1f).SetDelay(0.1f).SetEase(Ease.InBounce);
        // Both ash copies are cloned from foodAsh and made non-kinematic so physics moves them.
        GameObject newAsh = Instantiate(foodAsh.gameObject, Vector3.zero, Quaternion.identity);
        newAsh.GetComponent<Rigidbody>().isKinematic = false;
        _vec3 = _target.transform.position;
        // Keeps the template's z so the ash stays on the ash's own depth plane instead of the
        // target's.
        _vec3.z = foodAsh.transform.position.z;
        newAsh.GetComponent<Rigidbody>().transform.position = _vec3;
        _vec3 = _target.velocity;
        _vec3.z = 0;
        // The first ash keeps half the target's x and y velocity, e.g. (4, -2, 3) becomes (2, -1,
        // 0).
        _vec3 *= 0.5f;
        newAsh.GetComponent<Rigidbody>().velocity = _vec3;

        GameObject newAsh2 = Instantiate(foodAsh.gameObject, Vector3.zero, Quaternion.identity);
        newAsh2.GetComponent<Rigidbody>().isKinematic = false;
        _vec3 = _target.transform.position;
        _vec3.z = foodAsh.transform.position.z;
        newAsh2.GetComponent<Rigidbody>().transform.position = _vec3;
        // The second ash just drifts upward at 0–1 units per second.
        newAsh2.GetComponent<Rigidbody>().velocity = Vector3.up*Random.value*1;
    }
}
