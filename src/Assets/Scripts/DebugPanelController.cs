/*
 * Public debug panel actions that double or restore game speed through the global time scale, and
 * hide or show the panel's own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPanelController : MonoBehaviour
{
    public void DoubleTime()
    {
        var gameData = Archon.Instance == null ? null : Archon.Instance.GameData;
        // Time.timeScale scales deltaTime for every script, so all frame-timed effects run twice
        // as fast.
        Time.timeScale = 2.0f;
    }
    
    public void ResetTime()
    {
        var gameData = Archon.Instance == null ? null : Archon.Instance.GameData;
        Time.timeScale = 1.0f;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
