/*
 * Action data with message text or a localization id; disableAction defaults to true.
 */
using UnityEngine;

[System.Serializable]
public class ObjectAction : Action
{
    public string messageHimself;
    public int messageHimselfNum;
    public int num;
    public bool disableAction;
    public int childActionYSide;

    public ObjectAction()
    {
        disableAction = true;
    }
}
