/*
 * Handles the bed. ObjectAnswer drops a held pillow, refreshes the sleep text and starts player
 * sleep a frame later. Update shows or hides the first action based on the shop cUse value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class bed : MonoBehaviour
{
    public ClickObject co;
    public Cont c;

    public virtual IEnumerator ObjectAnswer()
    {
        if (c.pillowArm.activeInHierarchy)
        {
            c.data.pillowBack = false;
            c.PillowReset();
            c.pillowArm.SetActive(false);
            c.player.arm[0].SetActive(true);
            c.player.arm[1].SetActive(true);
        }
        ResetSleepText();
        yield return new WaitForEndOfFrame();
        Cont.use.player.Sleep(true);
    }

    public virtual void Update()
    {
        // A cUse of 0 hides the action and raises the GUI offset. A non-zero cUse is used as cUse
        // - 1 to index pillowTimer, enabling the sub-action only once that value exceeds 86400.
        co.actions[0].hide = Cont.use.data.shop[0].cUse == 0;
        Cont.use.player.playerSettings[3].guiCurrect.y = (!co.actions[0].hide ? 1.6f : 2.1f);
        if (!co.actions[0].hide)
        {
            co.actions[0].actions[0].enabled = Cont.use.data.pillowTimer[Cont.use.data.shop[0].cUse - 1] > 86400;
        }
    }

    public virtual void ResetSleepText()
    {
        // Joins a localized line with either the selected pillowsSet entry's coof formatted in
        // bold, or a fallback line when cUse is 0.
        co.actions[1].about = Localization.GetText(57) + "\n" + (c.data.shop[0].cUse != 0 ? "<b>" + string.Format(Localization.GetText(345), c.pillowsSet[c.data.shop[0].cUse - 1].coof) + "</b>" : Localization.GetText(396));
    }
}
