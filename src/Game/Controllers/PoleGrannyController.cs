using UnityEngine;

/// <summary>
/// Moves a granny up a pole in a repeating sweep while dancing and exposes the phase of that sweep,
/// which the pole game reads to judge a stop.
/// </summary>
public class PoleGrannyController : MonoBehaviour {
  public float Speed = 1.0f;

  private bool Dancing;
  private float CurrentTime;
  private float PolePos;

  // Start is called before the first frame update
  private void Start() {
  }

  private void FixedUpdate() {
    if (!Dancing) return;

    CurrentTime += Time.fixedDeltaTime * Speed;
    // Wraps the phase back into 0 to 1; at Speed 1 that is one bottom-to-top sweep per second.
    if (CurrentTime > 1.0f) CurrentTime -= 1.0f;
    // Phase 0 maps to y = -250 and phase 1 to y = 250.
    PolePos = -250f + CurrentTime * 500.0f;
    transform.localPosition = new Vector3(0.0f, PolePos, 0.0f);
  }

  public void Dance() {
    Dancing = true;
  }

  public void Stop() {
    Dancing = false;
  }

  public float GetCurrentTime() {
    return CurrentTime;
  }
}
