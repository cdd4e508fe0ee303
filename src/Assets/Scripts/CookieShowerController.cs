/*
 * Drives one falling cookie during a cookie-shower event. Start picks a downward speed, and
 * FixedUpdate moves the cookie down each physics step. Pressing the cookie awards cookies and
 * shows a text floater. Both leaving the screen below y -1000 and being pressed call
 * RandomEventsManager.CheckStopCookieShower before the object is destroyed.
 */
using UnityEngine;

public class CookieShowerController : MonoBehaviour 
{
    float Speed;

    // Use this for initialization
    void Start ()
	{
        var data = Archon.Instance.GameData;
        // Speed is 200, plus 5 per evolution capped at 200 extra (100 when WebOnly), plus up to
        // 100 at random. For example, evolution 30 gives 350 to 450, or 300 to 400 on web.
        float extra = (data.CurrentEvolution * 5);
        if (extra > 200) extra = 200;
        if (Archon.WebOnly && extra > 100) extra = 100;
        Speed = 200 + extra + Random.Range(0f, 100f);
	}

    static GameController _GameController = null;
    static GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    void FixedUpdate()
    {
        // Multiplying by fixedDeltaTime makes Speed a distance per second rather than per physics
        // step.
        float amt = Speed * Time.fixedDeltaTime;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - amt, transform.localPosition.z);

        if (transform.localPosition.y < -1000)
        {
            RandomEventsManager.CheckStopCookieShower();

            Destroy(gameObject);
        }
    }

    public void CookiePressed()
    {
        var data  =Archon.Instance.GameData;

        AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
        float multiple = Archon.WebOnly ? 2 : 1;
        // The reward is 30 plus the evolution capped at 60, doubled on web. For example, evolution
        // 80 on web gives 30 + 60 * 2 = 150.
        GameController.UpdateCookies(true, 30 + ((data.CurrentEvolution > 60 ? 60 : data.CurrentEvolution) * multiple), 0);

        GameController.SpawnTextFloater(GameController.LastDC);

        RandomEventsManager.CheckStopCookieShower();
        Destroy(gameObject);
    }
}
