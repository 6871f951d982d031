/*
 * Counts a timer down each frame and shows the renderer only once under 0.1 seconds, then restarts
 * the timer at a random 7 to 14 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Thunderstorm : MonoBehaviour
{
    public float timer;

    public Renderer r;

    public virtual void Update()
    {
        timer -= Time.deltaTime;
        r.enabled = timer < 0.1f;
        if (timer <= 0)
            timer = UnityEngine.Random.Range(7, 15);
    }
}
