/*
 * Each frame, shows headB instead of headA while MainCtrl.nowFood exists and is tagged "Sausage",
 * and shows headA otherwise.
 */
using UnityEngine;

public class Lv4 : MonoBehaviour
{
    [SerializeField] private GameObject headA;
    [SerializeField] private GameObject headB;

    void Start()
    {
       
    }

    void Update()
    {
        if(MainCtrl.nowFood && MainCtrl.nowFood.tag=="Sausage"){
            headA.SetActive(false);
            headB.SetActive(true);
        }else{
            headA.SetActive(true);
            headB.SetActive(false);
        }
    }
}
