/*
 * Plays the hit animation when the lamp is clicked, then after 2.5 seconds returns to the idle
 * clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimLamp : MonoBehaviour
{
    public Animation anim;
    int clickCount;

    public virtual IEnumerator OnMouseDown()
    {
        anim.Stop();
        clickCount++;
        var cClickCount = clickCount;
        anim.CrossFade("hitLamp", 0.5f);
        yield return new WaitForSeconds(2.5f);
        // Each click bumps clickCount, so only the most recent click's coroutine restores the idle
        // clip.
        if (cClickCount == clickCount)
        {
            anim.Play("lamp");
        }
    }
}
