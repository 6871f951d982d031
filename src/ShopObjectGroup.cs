/*
 * Builds the entries of a ClickObject menu from one item list of PC and shows only the ones the
 * player owns. SetOptions creates MainActions for the whole menu when child is -1, otherwise
 * ChildAction entries under co.actions[child], and each entry sends message with its own index.
 * ObjectAnswer copies the about texts once, hides entries according to Cont.use.data.shop, and
 * enables or hides the menu by how many entries remain. Update keeps the menu pinned to targetGUI.
 */
using System;
using UnityEngine;
[Serializable]
public class ShopObjectGroup : MonoBehaviour
{
    public ClickObject co;
    public int child;
    public PC pc;
    public int itemNum;
    public string message;
    public bool hideUse;
    public Transform targetGUI;
    public int ySide;
    private bool first;
    public ShopObjectGroup()
    {
        this.child = -1;
        this.message = "PillowSet";
        this.hideUse = true;
        this.ySide = 6;
        this.first = true;
    }

    public virtual void SetOptions()
    {
        this.co = GetComponent<ClickObject>();
        this.pc = FindObjectOfType<PC>();
        ObjectAction[] created;
        // The arrays are created with the concrete element type so that the later casts back to
        // MainActions[] or ChildAction[] succeed.
        if (this.child == -1) created = new MainActions[this.pc.item[this.itemNum].item.Length]; else created = new ChildAction[this.pc.item[this.itemNum].item.Length];
        ObjectAction[] actions = created;
        int index = 0;
        for (; index < actions.Length; index++)
        {
            if (this.child == -1) actions[index] = new MainActions(); else actions[index] = new ChildAction();
            actions[index].name = this.pc.item[this.itemNum].item[index].name;
            actions[index].nameNum = this.pc.item[this.itemNum].item[index].nameNum;
            actions[index].controller = FindObjectOfType<Cont>().gameObject;
            actions[index].textColor = Color.white;
            actions[index].message = this.message;
            // messageNum is the item index, so the receiver of message knows which entry was
            // picked.
            actions[index].messageNum = index;
        }

        if (this.child == -1) this.co.actions = (MainActions[])actions; else this.co.actions[this.child].actions = (ChildAction[])actions;
    }

    public virtual void Update()
    {
        if (this.co.enabled && this.targetGUI != null) this.co.customGUIPosition = this.targetGUI.position;
    }

    public virtual void OnMouseDown()
    {
        // A disabled menu is re-evaluated on click, which can enable it again once an entry
        // becomes visible.
        if (!this.co.enabled) this.ObjectAnswer();
    }

    public virtual void ObjectAnswer()
    {
        if (this.enabled)
        {
            this.StartCoroutine(Cont.use.GUIStat(false));
            int visible = 0;
            ObjectAction[] actions;
            if (this.child == -1) actions = this.co.actions; else actions = this.co.actions[this.child].actions;
            // About texts are copied only on the first call, and only for indices that both lists
            // share.
            if (this.first)
            {
                int index = 0;
                for (; index < this.pc.item[this.itemNum].item.Length && index < actions.Length; index++)
                {
                    actions[index].about = this.pc.item[this.itemNum].item[index].about;
                    actions[index].aboutNum = this.pc.item[this.itemNum].item[index].aboutNum;
                }
                this.first = false;
            }
            if (this.hideUse)
            {
                int c = 0;
                for (; c < actions.Length; c++)
                {
                    {
                        bool hidden = !Cont.use.data.shop[this.itemNum].items[c].s;
                        if (!hidden)
                        {
                            // An owned entry is still hidden when it is the one in use. cUse is
                            // one-based, so a cUse of 3 hides entry 2 and a cUse of 0 hides none.
                            hidden = Cont.use.data.shop[this.itemNum].cUse - 1 == c;
                        }
                        actions[c].hide = hidden;
                    }
                    if (!actions[c].hide) visible += 1;
                }
            }
            else visible = actions.Length;
            // The else binds to the targetGUI test. With more than seven entries targetGUI moves
            // down, so 9 visible gives y = -0.55 - 3*0.55 = -2.2. Without targetGUI, a child
            // menu's side becomes ySide - visible, so 6 - 9 = -3.
            if (visible > 7) if (this.targetGUI != null)
                {
                    Vector3 position = this.targetGUI.position;
                    position.y = -0.55f - (visible - 6) * 0.55f;
                    this.targetGUI.position = position;
                }
                else if (this.child != -1) this.co.actions[this.child].childActionYSide = -visible + this.ySide;
            if (this.child == -1)
            {
                // A menu with no visible entries is disabled, or hidden when it is a child.
                this.co.enabled = visible != 0;
                this.co.actions = (MainActions[])actions;
            }
            else
            {
                this.co.actions[this.child].hide = visible == 0;
                this.co.actions[this.child].actions = (ChildAction[])actions;
            }
        }
    }
}
