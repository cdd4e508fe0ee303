/*
 * Shared helpers for display and timing: number, time and ordinal formatting, total production,
 * delayed actions, bar sizing, and packing a score into an int that keeps its order.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class Utils
{
    /// <summary>
    /// One entry per further factor of 1000; index 0 is a million.
    /// </summary>
    static string[] NumberWords = new string[]
    {
        "million", "billion", "trillion", "quadrillion", "quintillion", "sextillion", "septillion", "octillion",
        "nonillion", "decillion", "undecillion", "duodecillion", "tredecillion", "quattuordecillion",
        "quindecillion", "sexdecillion", "septendecillion", "octodecillion", "novemdecillion", "vigintillion",
        "unvigintillion", "duovigintillion", "trevigintillion", "quattuorvigintillion", "quinvigintillion",
        "sexvigintillion", "septenvigintillion", "octovigintillion", "novemvigintillion", "trigintillion",
        "untrigintillion", "duotrigintillion", "tretrigintillion"
    };

    // Below a million: digits with separators (one decimal unless whole); from a million on: a number and a word
    public static string NumberToString(double value, bool whole = false)
    {
        if (Math.Abs(value) < 1e6)
        {
            // 12345.67 gives "12,345.7", or "12,346" when whole.
            return value.ToString(whole ? "#,0" : "#,0.#", CultureInfo.InvariantCulture);
        }

        int word = 0;
        double scaled = value / 1e6;
        // Testing the rounded value keeps the display under 1000: 999999999 scales to 999.999999,
        // which rounds to 1000, so it shows "1 billion".
        while (word < NumberWords.Length - 1 && Math.Abs(Math.Round(scaled, 3)) >= 1000)
        {
            scaled /= 1000;
            word++;
        }
        return scaled.ToString("0.###", CultureInfo.InvariantCulture) + " " + NumberWords[word];
    }

    public static double CalculateCPS()
    {
        double cps = 0;
        for (int i = 0; i < ItemsManager.MAX_ITEMS; ++i)
        {
            cps += ItemsManager.GetItemCPS(i);
        }
        return cps;
    }

    public static void RunAfterDelay(MonoBehaviour owner, float delay, Action action)
    {
        // The coroutine runs on owner, so it stops, and action never runs, if owner's object is
        // deactivated or destroyed first.
        owner.StartCoroutine(DelayedAction(delay, action));
    }

    static IEnumerator DelayedAction(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    // Size a bar to a fraction of its original width
    public static void SetBarRect(float fraction, float scale, Rect original, RectTransform bar)
    {
        // Width 300, fraction 0.5 and scale 2 give a width of 300; the height stays.
        bar.sizeDelta = new Vector2(original.width * fraction * scale, original.height);
    }

    // Size a bar to a fraction of its original width, or height when vertical
    public static void SetBarRect(double fraction, Rect original, RectTransform bar, bool vertical)
    {
        if (vertical)
        {
            bar.sizeDelta = new Vector2(original.width, (float)(original.height * fraction));
        }
        else
        {
            bar.sizeDelta = new Vector2((float)(original.width * fraction), original.height);
        }
    }

    // A score as one int that keeps order: exponent * 1000000 + six significant digits
    public static int CompressScore(double score)
    {
        if (score < 1)
        {
            return 0;
        }

        int exponent = (int)Math.Floor(Math.Log10(score));
        // 1234567 has exponent 6 and digits round(123456.7) = 123457, packed as 6123457.
        double digits = Math.Round(ScaleByPowerOfTen(score, 5 - exponent));
        // Rounding or an inexact Log10 can push digits out of 100000..999999; one exponent step
        // fixes that, e.g. 999999.7 first rounds to 1000000 and ends as 6100000.
        if (digits >= 1000000)
        {
            exponent++;
            digits = Math.Round(ScaleByPowerOfTen(score, 5 - exponent));
        }
        else if (digits < 100000)
        {
            exponent--;
            digits = Math.Round(ScaleByPowerOfTen(score, 5 - exponent));
        }
        // Digits stay below a million, so a larger exponent always means a larger int.
        return exponent * 1000000 + (int)digits;
    }

    public static double DecompressScore(int score)
    {
        // 6123457 unpacks to 123457 * 10 = 1234570.
        return ScaleByPowerOfTen(score % 1000000, score / 1000000 - 5);
    }

    static double ScaleByPowerOfTen(double value, int power)
    {
        // Negative powers divide by an exact power of ten, since 10^-n has no exact double.
        return power >= 0 ? value * Math.Pow(10, power) : value / Math.Pow(10, -power);
    }

    public static string AddOrdinalSuffice(int number)
    {
        // 11 to 13, and likewise 111 to 113 and so on, take th.
        int tens = number % 100;
        if (tens >= 11 && tens <= 13)
        {
            return number + "th";
        }

        switch (number % 10)
        {
            case 1: return number + "st";
            case 2: return number + "nd";
            case 3: return number + "rd";
            default: return number + "th";
        }
    }

    public static string TimeToHMSString(float seconds)
    {
        int total = (int)seconds;
        // Fractions are dropped and hours are not capped: 3725.9 gives "1:02:05".
        return string.Format("{0}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
    }

    // Restart the animator's current clip from its first frame and let it play
    public static void ResetAnimator(Animator animator)
    {
        // Only layer 0 counts; with no current clip only the speed is set.
        AnimatorClipInfo[] clips = animator.GetCurrentAnimatorClipInfo(0);
        if (clips.Length > 0)
        {
            animator.Play(clips[0].clip.name, 0, 0f);
        }
        animator.speed = 1f;
    }
}
