/*
 * Holds the fixed table of power-ups and the static logic around the shared PowerupTimers array,
 * which is indexed the same way as the table. Buying or awarding a power-up writes its Duration
 * into its timer slot. UpdateTimers counts down positive slots and asks the GameController to
 * refresh an entry when its slot reaches zero. The two multiplier functions read which slots are
 * positive and combine their factors.
 */
using UnityEngine;
using TMPro;

public class PowerupsManager
{
    /// <summary>
    /// Position in this array is the id used everywhere. Durations are in seconds of play time, and
    /// -100 is a marker rather than a length.
    /// </summary>
    public static PowerupsManager.Powerup[] Powerups = new PowerupsManager.Powerup[]
    {
        new PowerupsManager.Powerup("Time Bomb", 60, "Speed up time.", "You temporarily master time itself speeding up time by 100% for 60 seconds of play time. Applied immediately on purchase.", 10),
        new PowerupsManager.Powerup("Time Chaos", 60, "Speed up time a lot.", "You temporarily create chaos in time speeding up time by 1000% for 60 seconds of play time. Applied immediately on purchase.", 30),

        new PowerupsManager.Powerup("Cookie Apprentice", 120, "More cookies per tap.", "You temporarily partially master the art of cookie construction increasing cookies collected per tap by 100% for 2 minutes of play time. Applied immediately on purchase.", 10),
        new PowerupsManager.Powerup("Cookie Master", 120, "Loads more cookies per tap.", "You temporarily master the art of cookie construction increasing cookies collected per tap by 1000% for 2 minutes of play time. Applied immediately on purchase.", 30),

        new PowerupsManager.Powerup("Cookie Dust", 3600, "Speed up time for 1 hour.", "You temporarily increase all cookie production by 100% for 1 hour of play time. Applied immediately on purchase.", 70),
        new PowerupsManager.Powerup("Fairy Dust", 3600, "Speed up time more for 1 hour.", "You temporarily increase all cookie production by 200% for 1 hour of play time. Applied immediately on purchase.", 100),
        new PowerupsManager.Powerup("Star Dust", 3600, "Speed up time a lot for 1 hour.", "You temporarily increase all cookie production by 500% for 1 hour of play time. Applied immediately on purchase.", 200),

        new PowerupsManager.Powerup("Time Cookie", 86400, "Speed up time for 24 hours.", "You temporarily increase all cookie production by 100% for 24 hours of play time. Applied immediately on purchase.", 300),
        new PowerupsManager.Powerup("Fortune Cookie", 86400, "Speed up time a lot for 24 hours.", "You temporarily increase all cookie production by 500% for 24 hours of play time. Applied immediately on purchase.", 1000),

        new PowerupsManager.Powerup("Evolution Insurance", -100, "Protect 30% of your cookies.", "Whilst the great cookie Archon isn't looking you stuff your pockets full of cookies. After your next evolution you put them back restoring 30% of your banked cookies.", 1000),
        new PowerupsManager.Powerup("Evolution Protection", -100, "Protect 100% of your cookies.", "You sneak out in the night and bury a digitised back-up of your banked cookies. After your next evolution you restore all of your banked cookies.", 2000)
    };

    static GameController _GameController = null;
    static GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                // Found on the main camera the first time it is needed and cached in the static
                // field after that.
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    /// <summary>
    /// Plain record for one table entry. Duration is whole seconds and is converted to float when
    /// copied into a timer slot.
    /// </summary>
    public class Powerup
    {
        public string Name;
        public string Brief;
        public string Description;
        public float Cost;
        public int Duration = 0;

        public Powerup(string name, int duration, string brief, string description, float cost)
        {
            Name = name;
            Description = description;
            Brief = brief;
            Cost = cost;
            Duration = duration;
        }
    }

    public static PowerupsManager.Powerup GetPowerup(int id)
    {
        // The id is not checked, so an id outside the table throws IndexOutOfRangeException.
        return PowerupsManager.Powerups[id];
    }

    public static int GetMaxPowerups()
    {
        return PowerupsManager.Powerups.Length;
    }

    public static float GetPowerupCost( int id )
    {
        GameData data = Archon.Instance.GameData;
        return PowerupsManager.Powerups[id].Cost;
    }

    public static bool PurchasePowerup(int id)
    {
        GameData data = Archon.Instance.GameData;

        float cost = PowerupsManager.Powerups[id].Cost;
        // A balance equal to the cost is enough, so 10 coins buys a cost-10 item and leaves 0. A
        // failed purchase changes nothing.
        if (cost <= data.CoinBalance)
        {
            data.CoinBalance -= cost;
            // This overwrites the slot rather than adding to it, so buying again while the
            // power-up is active restarts it at its full duration.
            data.PowerupTimers[id] = (float)PowerupsManager.Powerups[id].Duration;
            data.PowerupsUsed += 1;

            // The save runs after the balance, timer and counter have been updated, so the stored
            // game already includes this purchase.
            Archon.Instance.SaveGame(null);
            Debug.Log("Purchased power up " + id + " duration is " + data.PowerupTimers[id]);

            AudioManager.Instance.PlaySound(AudioManager.SFX_POWERUP);

            return true;
        }        
        return false;
    }

    /// <summary>
    /// Same effect on the timer and the usage counter as a purchase, but it charges no coins and
    /// does not save.
    /// </summary>
    public static void AwardPowerup(int id)
    {
        GameData data = Archon.Instance.GameData;
        data.PowerupTimers[id] = (float)PowerupsManager.Powerups[id].Duration;
        data.PowerupsUsed += 1;
        AudioManager.Instance.PlaySound(AudioManager.SFX_POWERUP);
    }

    public static void UpdateTimers(float dt)
    {
        GameData data = Archon.Instance.GameData;
        int count = PowerupsManager.Powerups.Length;
        for (int i = 0; i < count; ++i)
        {
            // Only positive slots tick down, so slots at 0 and the -100 markers are left
            // untouched.
            if( data.PowerupTimers[i] > 0 )
            {
                data.PowerupTimers[i] -= dt;
                if( data.PowerupTimers[i] <= 0 )
                {
                    // Overshoot is clamped. For example, 0.01 left with a dt of 0.02 gives -0.01,
                    // which is set to 0. RefreshPowerup then fires once, because the slot is no
                    // longer positive on the next call.
                    data.PowerupTimers[i] = 0;
                    GameController.RefreshPowerup(i);
                }
            }
        }
    }

    /// <summary>
    /// Cookie multiplyers
    /// </summary>
    /// <returns></returns>
    public static double CalculateCookieMultiplier()
    {
        GameData data = Archon.Instance.GameData;

        // Factors stack multiplicatively. With Cookie Dust and Star Dust both active, the result
        // is 2 × 6 = 12, and with all five active it is 2 × 3 × 6 × 2 × 6 = 432.
        double mult = 1.0f;
        if (data.PowerupTimers[(int)ePowerup.CookieDust] > 0)
        {
            mult *= 2.0f;
        }

        if (data.PowerupTimers[(int)ePowerup.FairyDust] > 0)
        {
            mult *= 3.0f;
        }

        if (data.PowerupTimers[(int)ePowerup.StarDust] > 0)
        {
            mult *= 6.0f;
        }

        if (data.PowerupTimers[(int)ePowerup.TimeCookie] > 0)
        {
            mult *= 2.0f;
        }

        if (data.PowerupTimers[(int)ePowerup.FortuneCookie] > 0)
        {
            mult *= 6.0f;
        }

        return mult;
    }


    /// <summary>
    /// Time multipliers
    /// </summary>
    /// <returns></returns>
    public static float CalculateTimeMultiplier()
    {
        GameData data = Archon.Instance.GameData;

        float mult = 1.0f;
        // Both time power-ups active gives 2 × 11 = 22, and with neither active the result stays
        // 1.
        if (data.PowerupTimers[(int)ePowerup.TimeBomb] > 0)
        {
            mult *= 2.0f;
        }

        if (data.PowerupTimers[(int)ePowerup.TimeChaos] > 0)
        {
            mult *= 11.0f;
        }
        
        return mult;
    }
}
