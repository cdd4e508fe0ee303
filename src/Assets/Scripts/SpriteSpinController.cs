/*
 * Rotates the object about Z at Speed degrees per second, wrapping a negative angle up by 360.
 */
using UnityEngine;

public class SpriteSpinController : MonoBehaviour
{
    public float Speed;
    private float angle;
    
    private void Update()
    {
        angle += Speed * Time.deltaTime;

        if (angle < 0)
        {
            angle += 360;
        }

        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
