/*
 * Swaps the renderer's main texture through tex every interval seconds and starts over while
 * enabled and active.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class slideshow : MonoBehaviour
{
    public Texture[] tex;
    public float interval;
    private int eventNum;
    public Material mat;
    public slideshow()
    {
        this.interval = 0.03f;
    }

    public virtual void OnEnable()
    {
        // Each enable bumps eventNum, so an older Slide coroutine stops swapping once it sees a
        // different number.
        this.eventNum += 1;
        this.StartCoroutine(this.Slide());
    }

    public virtual IEnumerator Slide()
    {
        int cEvent = this.eventNum;
        int i = 0;
        // Null textures are skipped without waiting.
        for (; i < this.tex.Length; i++) if (this.tex.Length > i && this.eventNum == cEvent && this.tex[i] != null && this.enabled)
            {
                if (this.mat == null) this.mat = GetComponent<Renderer>().material;
                this.mat.SetTexture("_MainTex", this.tex[i]);
                yield return new WaitForSeconds(this.interval);
            }
        yield return new WaitForSeconds(this.interval);
        // Restarting through OnEnable bumps eventNum again, which ends this run.
        if (this.enabled && this.eventNum == cEvent && this.gameObject.activeInHierarchy) this.OnEnable();
    }
}
