/*
 * Moves an eye a fixed distance from its rest position toward lookingTarget, or toward the current
 * food's base if no target is set. Updates happen only while a current food exists.
 */
using UnityEngine;

//为了表达更态生动，根据食物位置的变化，为角色增加跟随效果
public class EyeFollow : MonoBehaviour
{
    public float eyeSize;
    public GameObject lookingTarget;
    Vector3 startPoint;
    Vector3 nowFoodPos;
    Vector3 thisPos;
    Vector3 direction;

    private void Start()
    {
        // The rest position is saved in local space, and each frame's offset is added to it.
        startPoint = transform.localPosition;
    }

    void Update()
    {
        if (MainCtrl.nowFood)
        {
            // A set lookingTarget takes priority over the food.
            if (lookingTarget)
            {
                direction = lookingTarget.transform.position - transform.position;

            }
            else
            {
                direction = MainCtrl.nowFood._base.transform.position - transform.position;
            }

            // Dropping z keeps the offset in the screen plane. Normalizing then fixes its length
            // at eyeSize, so with eyeSize 0.1 and a target straight right the eye moves 0.1 along
            // x.
            direction.z = 0;
            direction = direction.normalized * eyeSize;
            transform.localPosition = startPoint + direction;
        }
    }
}
