/*
 * Keeps two images following the physics ball: one matches its position, the other keeps its x and
 * z at a fixed height. The ball is relaunched whenever it passes the camera's horizontal
 * half-width. The first collision with an object named "ball" hides the fixed-height image, plays
 * this object's sound and declares the win one second later.
 */
using UnityEngine;

public class Lv35 : MonoBehaviour
{
    private int foodLayer = 9;
    private float v0time;
    public float stayTimeToWin;//胖乎多久可以胜利
    private bool ifFoodIn;
    //---
    public GameObject ballImg;
    public GameObject ballImgHL;
    public GameObject ballImgSD;
    public GameObject ball;
    private Vector3 ballStartPos;//用于重置ball的坐标
    private Vector3 _pos;

    private bool ifFirst;

    void Start()
    {
        foodLayer=9;
        ifFoodIn=false;
        MainCtrl.ifStayCanWin=false;
        ifFirst=true;
        ballStartPos=ball.transform.position;
        ballStartPos.y+=2.5f;
    }

    void Update()
    {
        _pos=ball.transform.position;
        ballImgHL.transform.position=_pos;
        _pos.y=-7.91f;
        ballImgSD.transform.position=_pos;

        // Applies to either side: the ball is moved to a point 2.5 above where it began and
        // launched straight up at speed 10 with its spin cleared.
        if(Mathf.Abs(ball.transform.position.x)>GameCameraSet._W_half){
            ball.GetComponent<Rigidbody>().MovePosition(ballStartPos);
            ball.GetComponent<Rigidbody>().velocity=Vector3.up*10;
            ball.GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
        }
        
    }

    void OnCollisionEnter(Collision collision){if(collision.gameObject.name=="ball"){
        if(ifFirst){
            ifFirst=false;
            ballImgSD.SetActive(false);
            Invoke("SetWin",1);
            GetComponent<AudioSource>().Play();
        }
    
    }}

    void SetWin(){
        MainCtrl._self.GameWin();
    }


}
