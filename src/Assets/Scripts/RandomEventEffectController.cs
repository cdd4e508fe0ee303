/*
 * Shows a random event's effect sprite, then spins it at -360 degrees per second while shrinking
 * it from scale 5 to 0, and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomEventEffectController : MonoBehaviour
{
    public Sprite[] Sprites;
    private float scale;
    private float angle;
    private Image image;

    private void Start()
    {
        image = GetComponent<Image>();
    }
    
    private void OnEnable()
    {
        scale = 5;
    }

    public void SetRandomEvent(RandomEventsManager.RandomEvent re)
    {
        scale = 5;
        GetComponent<Image>().sprite = Sprites[RandomEventsManager.GetEffectIndex(re.Effect)];
    }

    private void FixedUpdate()
    {
        angle += -360 * Time.fixedDeltaTime;
        // Shrinking 10 per second from 5 reaches zero after 0.5 s, by which the angle has turned
        // -180 degrees.
        scale -= 10 * Time.fixedDeltaTime;
        transform.localScale = new Vector3(scale, scale, scale);
        transform.localRotation = Quaternion.Euler(0, 0, angle);
        
        if (scale <= 0)
        {
            // Clamping to zero keeps the last step from leaving a negative, mirrored scale.
            scale = 0;
            transform.localScale = new Vector3(scale, scale, scale);
            gameObject.SetActive(false);
        }
    }
}
