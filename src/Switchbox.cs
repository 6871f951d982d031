/*
 * Colors the first action green while Cont.use.data.lOff is false, otherwise white.
 */
using System;
using UnityEngine;
[Serializable]
public class Switchbox : MonoBehaviour
{
    public ClickObject co;

    public virtual void ObjectAnswer() => this.co.actions[0].textColor = !Cont.use.data.lOff ? Color.green : Color.white;
}
