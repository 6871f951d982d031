/*
 * On click, restarts the help-text reset and fills both help slots, using localized text when an
 * id is non-zero.
 */
using UnityEngine;

[System.Serializable]
public class ClickInfo : MonoBehaviour
{
    public string title;
    public string text;
    public int titleNum;
    public int textNum;

    public virtual void OnMouseDown()
    {
        StartCoroutine(Cont.use.ResetText(1));
        Cont.use.helpText[0] = titleNum == 0 ? title : Localization.GetText(titleNum);
        Cont.use.helpText[1] = textNum == 0 ? text : Localization.GetText(textNum);
    }
}
