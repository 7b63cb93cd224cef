using UnityEngine;
using DG.Tweening;

public class LvEnd_char : MonoBehaviour
{
    public bool ifOut;
    // Start is called before the first frame update
    void Start()
    {
        ifOut = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerExit(Collider other)
    {
        // ifOut makes each character report only its first exit from the collider named border.
        if (other.name == "border" && !ifOut)
        {
            ifOut = true;
            print("out");
            LvEnd._self.CharOut();
        }
    }
}
