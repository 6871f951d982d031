/*
 * Drives a trash object from Cont data. Start registers GUIRenderer with the click object through
 * an ICallable wrapper and shows the trash only if c.data.t is nonzero. While the menu is open, a
 * fill bar shows t capped at 100, colored through ColorBarSetting, and a button fills the help
 * text. GetTrash activates pt, enables the chute's first action and hides the trash.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Trash : MonoBehaviour
{
    public Cont c;

    public ClickObject co;

    public MeshRenderer r;

    public GameObject pt;

    public ClickObject chuteCo;

    public virtual void Start()
    {
        co.guiRender = new GUIRendererCallable(this);
        StartCoroutine(TrashStat(c.data.t != 0));
    }

    public virtual void GUIRenderer(Vector2 v)
    {
        if (co.MenuStat())
        {
            GUI.skin = c.skinTr;
            // Bar is placed relative to the menu corner v and fades with the click object's alpha.
            c.ColorBar((float)(c.data.t >= 100 ? 100 : c.data.t), 100, v + new Vector2(Cont.guiX * 0.365f, Cont.guiX * 0.4f), co.GetColorA(), new ColorBarSettingCallable(this));
            Color color = GUI.color;
            color.a = co.GetColorA();
            GUI.color = color;
            if (GUI.Button(new Rect(v.x + Cont.guiX * (0.09f - c.GetDiffIcon()), v.y + Cont.guiX * (0.375f - c.GetDiffIcon()), Cont.guiX * c.GetIconSize(), Cont.guiX * c.GetIconSize()), c.guiTex[22]))
            {
                StartCoroutine(c.ButtonClick());
                c.helpText[0] = Localization.GetText(377);
                // Placeholder {0} takes the trash level and {1} a line break.
                c.helpText[1] = string.Format(Localization.GetText(379), c.data.t, "\n");
            }
        }
    }

    /// <summary>
    /// Maps fill t of maximum m from green to red. Up to half, green is 1 and red rises as t/(m/2).
    /// Above half, red is 1 and green falls as 1.5 - t/m, so t=75, m=100 gives green 0.75 and a
    /// full bar gives 0.5. Blue stays 0.
    /// </summary>
    public virtual Color ColorBarSetting(float t, float m)
    {
        Color color = default;
        color.a = c.guiColor.a;
        if (t > m / 2)
        {
            color.g = 1 - t / m + 0.5f;
            color.r = 1;
        }
        else
        {
            color.g = 1;
            color.r = t / (m / 2);
        }

        return color;
    }

    public virtual void GetTrash()
    {
        pt.SetActive(true);
        chuteCo.actions[0].enabled = true;
        StartCoroutine(TrashStat(false));
    }

    public virtual IEnumerator TrashStat(bool v)
    {
        r.enabled = v;
        // When hiding, waits until the click object is disabled or its alpha reaches zero, so the
        // menu can fade before being disabled. When showing, it enables at once.
        while (!v && (co.enabled && co.GetColorA() > 0))
            yield return new WaitForEndOfFrame();

        co.enabled = v;
    }

    /// <summary>
    /// Wraps GUIRenderer so the click object can call it with the menu corner as its argument.
    /// </summary>
    private sealed class GUIRendererCallable : ICallable
    {
        private readonly Trash owner;

        public GUIRendererCallable(Trash owner)
        {
            this.owner = owner;
        }

        public object Call(object[] args)
        {
            owner.GUIRenderer((Vector2)args[0]);
            return null;
        }
    }

    /// <summary>
    /// Lets ColorBar call ColorBarSetting, converting its boxed arguments to floats.
    /// </summary>
    private sealed class ColorBarSettingCallable : ICallable
    {
        private readonly Trash owner;

        public ColorBarSettingCallable(Trash owner)
        {
            this.owner = owner;
        }

        public object Call(object[] args)
        {
            return owner.ColorBarSetting(Convert.ToSingle(args[0]), Convert.ToSingle(args[1]));
        }
    }
}
