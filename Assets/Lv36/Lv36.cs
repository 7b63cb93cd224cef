/*
 * While the game runs, moves this object along z at 2 units per second. It moves toward +z while
 * the mouse button is held, or while MainCtrl.ifCanDo is false and the current food moves
 * vertically faster than 2; it moves toward -z otherwise. The eyes show only while moving toward
 * +z. pushCube is dragged to pushCubePos every frame.
 */
using UnityEngine;
using DG.Tweening;

public class Lv36 : MonoBehaviour
{

    private bool ifHiding;
    private bool ifTouching;
    private Vector3 _pos;
    private float _startZ;
    //--
    public Rigidbody pushCube;
    public GameObject pushCubePos;
    public GameObject eyes;

    void Start()
    {
        ifTouching=false;
        ifHiding=false;
        _pos=transform.position;
        _startZ=3;
        _pos.z=_startZ;
        transform.position=_pos;
    }

    void Update()
    {
        if(!MainCtrl.ifGaming){return;}
        if(Input.GetMouseButtonDown(0)) {ifTouching=true;}
        if(Input.GetMouseButtonUp(0)) {ifTouching=false;}
        if(ifTouching || (!MainCtrl.ifCanDo && Mathf.Abs(MainCtrl.nowFood.baseRigi.velocity.y)>2)){ifHiding=true;eyes.SetActive(true);}
        else{ifHiding=false;eyes.SetActive(false);}
        
        _pos=transform.position;
        if(ifHiding){
            _pos.z+=2*Time.deltaTime;
        }else{
            _pos.z-=2*Time.deltaTime;
        }
        // The clamp range is -12.5 to 3, so a full trip between the ends takes 7.75 s.
        _pos.z=Mathf.Clamp(_pos.z,-11-_startZ*0.5f,0+_startZ);
        transform.position=_pos;
        pushCube.MovePosition(pushCubePos.transform.position);

    }
}
