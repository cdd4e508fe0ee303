/*
 * Turns this object or its parent about its local up axis at speed times direction degrees per
 * second, with clockwise choosing the sign; direction eases up to 1 and speed decays toward a
 * magnitude of 5.
 */
using UnityEngine;

public class SpinnerController : MonoBehaviour
{
    [Tooltip("Spin: Yes or No")]
    public bool spin;

    [Tooltip("Spin the parent object instead of the object this script is attached to")]
    public bool spinParent;

    public float speed = 10f;

    [HideInInspector]
    public bool clockwise = true;

    [HideInInspector]
    public float direction = 1;

    [HideInInspector]
    public float directionChangeSpeed = 2f;

    //Update our GameObject every frame
    void Update()
    {
        if (direction < 1)
        {
            // With directionChangeSpeed 2 this adds deltaTime, so direction climbs from 0 to 1 in
            // about a second; it can end just above 1.
            direction += Time.deltaTime / (directionChangeSpeed / 2);
        }

        if (spin == true)
        {
            if (clockwise == true)
            {
                //If we are in spinParent mode spin parent
                if (spinParent == true)
                {
                    // spinParent mode needs the object to have a parent transform.
                    transform.parent.transform.Rotate(Vector3.up, (speed * direction) * Time.deltaTime);
                }
                //if we are not in spinParent mode rotate this object
                else
                {
                    transform.Rotate(Vector3.up, (speed * direction) * Time.deltaTime);
                }
            }
            else
            {
                if (spinParent == true)
                {
                    transform.parent.transform.Rotate(-Vector3.up, (speed * direction) * Time.deltaTime);
                }
                else
                {
                    transform.Rotate(-Vector3.up, (speed * direction) * Time.deltaTime);
                }
            }
        }

        // Speeds between -5 and 5 are left unchanged.
        if (speed > 5)
        {
            // Decay is 0.1% per frame, not per second, so the slowdown depends on frame rate; e.g.
            // 100 falls toward 5 and is clamped there.
            speed *= 0.999f;
            if (speed < 5)
            {
                speed = 5;
            }
        } else if (speed < -5)
        {
            speed *= 0.999f;
            if (speed > -5)
            {
                speed = -5;
            }
        }
    }
}
