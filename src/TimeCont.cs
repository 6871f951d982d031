/*
 * Keeps a clock that starts at system time, moves on one second per second of frame time, and
 * saves it to PlayerPrefs as year, day of year, hour, minute and second joined by semicolons. On
 * Awake it loads the last saved date, and DateDiff finds the seconds since then. A gap over two
 * weeks is zeroed and flagged. A negative gap is zeroed, and one over an hour back also calls
 * Cont.use.TimeMachine after a frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TimeCont : MonoBehaviour
{
    public DateTime oldTime;

    public string oldTimeText;

    public DateTime time;

    public string timeText;

    public int diffInSeconds;

    public bool twoWeeksReset;

    [NonSerialized]
    public static TimeCont use;

    public float timer;

    public virtual void Awake()
    {
        use = this;
        // Must be set before LoadSaveDate, since DateDiff subtracts the saved date from it.
        time = System.DateTime.Now;
        LoadSaveDate();
    }

    public virtual void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1f)
        {
            timer = 0f;
            time = time.AddSeconds(1d);
            timeText = time.ToString();
        }
    }

    public virtual void LoadSaveDate()
    {
        if (PlayerPrefs.HasKey("date"))
        {
            int[] fields = new int[5];
            string[] parts = PlayerPrefs.GetString("date").Split(';');
            // Parses only when the split yields six pieces: five values plus the empty piece after
            // the trailing semicolon.
            for (int i = 0; i < fields.Length && parts.Length - 1 == fields.Length; i++)
                fields[i] = Convert.ToInt32(parts[i]);
            // Day of year is added to January 1 of the saved year, so day 32 gives February 1.
            oldTime = new DateTime(fields[0], 1, 1, fields[2], fields[3], fields[4]).AddDays(fields[1] - 1);
            oldTimeText = oldTime.ToString();
            StartCoroutine(DateDiff());
        }
    }

    public virtual void SaveDate()
    {
        PlayerPrefs.SetString("date", time.Year + ";" + time.DayOfYear + ";" + time.Hour + ";" + time.Minute + ";" + time.Second + ";");
    }

    public virtual IEnumerator DateDiff()
    {
        diffInSeconds = (int)time.Subtract(oldTime).TotalSeconds;
        // 1209600 seconds is fourteen days.
        if (diffInSeconds > 1209600)
        {
            diffInSeconds = 0;
            twoWeeksReset = true;
        }

        if (diffInSeconds < 0)
        {
            Debug.Log("Time Error: " + diffInSeconds);
            if (diffInSeconds < -3600)
            {
                diffInSeconds = 0;
                yield return new WaitForEndOfFrame();
                Cont.use.TimeMachine();
            }

            diffInSeconds = 0;
        }
    }
}
