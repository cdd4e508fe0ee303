/*
 * Flies a UFO across the screen from a random side, restarting it on the far side up to three
 * passes before hiding it. Tapping it grants cookies that scale with evolution, then hides it.
 * OnEnable resets the pass count, so each activation begins a fresh set of flights.
 */
using UnityEngine;

public class UfoController : MonoBehaviour {
  private static GameController _GameController = null;
  private static GameController GameController {
    get {
      if (_GameController == null) {
        _GameController = Camera.main.GetComponent<GameController>();
      }
      return _GameController;
    }
  }
  private Vector3 Position;
  private Vector3 Velocity;
  private int Turn;

  // Start is called before the first frame update
  private void Start() {
  }

  private void OnEnable() {
    Turn = 0;
    Reset();
  }

  private void Reset() {
    float x = 0.0f;
    float y = 0.0f;

    // Starts off one horizontal edge at x = ±1500, with y drawn from -400 to 399.
    float startX = (Random.Range(0, 2) == 0 ? -1500 : 1500);
    float startY = Random.Range(-400, 400);

    // Heads toward the opposite edge at 1000 units per second, so a pass covers 3000 units in
    // about 3 seconds.
    if (startX < 0.0f) x = 1000.0f; else x = -1000.0f;
    // Drifts vertically toward the middle at 50 units per second.
    if (startY < 0.0f) y = 50.0f; else y = -50.0f;

    Velocity = new Vector3(x, y, -1200.0f);
    Position = new Vector3(startX, startY, 0);
    AudioManager.Instance.PlaySound(AudioManager.SFX_UFO);
  }

  private void FixedUpdate() {
    Position += Velocity * Time.fixedDeltaTime;
    gameObject.transform.localPosition = Position;

    // Checks the exit edge only in the direction of travel, so the starting edge never triggers a
    // reset.
    if (Velocity.x > 0.0f && Position.x > 1500) {
      Turn++;
      // The third exit (Turn 3) hides the UFO instead of starting another pass.
      if (Turn > 2) gameObject.SetActive(false);
      else Reset();
    } else if (Velocity.x < 0.0f && Position.x < -1500) {
      Turn++;
      if (Turn > 2) gameObject.SetActive(false);
      else Reset();
    }
  }

  public void Pressed() {
    GameData gameData = Archon.Instance.GameData;
    AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
    // Evolution is capped at 100 and multiplied by 5 before the base 100 is added: evolution 40
    // gives 100 + 200 = 300, and the maximum is 600.
    GameController.UpdateCookies(true, 100 + (gameData.CurrentEvolution > 100 ? 100 : gameData.CurrentEvolution) * 5);
    GameController.SpawnTextFloater(GameController.LastDC);
    gameObject.SetActive(false);
  }
}
