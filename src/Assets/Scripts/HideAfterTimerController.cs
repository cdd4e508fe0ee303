/*
 * Deactivates its object Duration seconds after it starts or is re-enabled, counting down in
 * fixed-timestep steps.
 */
using UnityEngine;

public class HideAfterTimerController : MonoBehaviour
{
    public float Duration;
    private float Timer;

    private void Start()
    {
        Timer = Duration;
    }

    private void OnEnable()
    {
        Timer = Duration;
    }

    void FixedUpdate()
    {
        Timer -= Time.fixedDeltaTime;
        if (Timer < 0)
        {
            gameObject.SetActive(false);
        }
    }
}
