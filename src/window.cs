/*
 * Animates a curtain and room lighting. Window toggles c.data.windowOpen, and GetWindowSetting
 * sets the target curtain width (0.15 open, 1 closed) and ambient color. Each frame the curtain's
 * x scale moves toward the target at 2 units per second. When c.cTime is 0, ambient light is
 * blended and light intensities follow the curtain.
 */
using System;
using UnityEngine;

[Serializable]
public class window : MonoBehaviour
{
    public Transform curtain;

    private float curtainSize;

    public Color closeWindowColor;

    private Color cColor;

    public ClickObject co;

    public Cont c;

    public window()
    {
        curtainSize = 1f;
    }

    public virtual void Start()
    {
        cColor = c.times[0].dirLight;
        GetWindowSetting();
        Vector3 localScale = curtain.localScale;
        // Snaps to the target at start so the curtain does not animate on load.
        localScale.x = curtainSize;
        curtain.localScale = localScale;
    }

    public virtual void Update()
    {
        Vector3 localScale = curtain.localScale;
        localScale.x = Mathf.MoveTowards(curtain.localScale.x, curtainSize, 2 * Time.deltaTime);
        curtain.localScale = localScale;
        Vector3 localPosition = curtain.localPosition;
        // Offset keeps one edge fixed as the curtain shrinks: scale 0.15 gives 0.425.
        localPosition.x = (1 - curtain.localScale.x) / 2;
        curtain.localPosition = localPosition;
        if (c.cTime == 0)
        {
            if (c.data.windowOpen)
                cColor = c.times[0].dirLight;

            // A nonzero c.cRoom ignores the curtain and uses the daytime light color.
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, c.cRoom != 0 ? c.times[0].dirLight : cColor, Time.deltaTime * 5);
            for (int i = 0; i < c.times[0].lights.Length && i < c.times[0].intensity.Length; i++)
                c.times[0].lights[i].intensity = (c.times[0].intensity[i].y - c.times[0].intensity[i].x) * (1 - curtain.localScale.x + 0.15f) + c.times[0].intensity[i].x;
        }
    }

    public virtual void Window()
    {
        c.data.windowOpen = !c.data.windowOpen;
        GetWindowSetting();
    }

    public virtual void GetWindowSetting()
    {
        if (c.data.windowOpen)
        {
            curtainSize = 0.15f;
            cColor = c.times[0].dirLight;
        }
        else
        {
            curtainSize = 1;
            cColor = closeWindowColor;
        }
    }
}
