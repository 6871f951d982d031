using UnityEngine;

[System.Serializable]
public class Action : ClassWithNameNum{

    /// <summary>
    /// Disabled rows are drawn grey and cannot open submenus.
    /// </summary>
    public bool enabled = true;
    public bool hide;
    public string about;
    public int aboutNum;
    public Color textColor = Color.white;

    public GameObject controller;
    /// <summary>
    /// 0 opens nothing, 1 opens a second-level list, 2 opens a third-level list.
    /// </summary>
    public int nextSelect;

    //Сообщения могут возникать во время анимации и отправлять какое-либо действие на игрока. Это происходит, когда игрок
    //Уже закончил действие, но он ещё не успел обнулиться
    public string message;
    /// <summary>
    /// -1 sends the message with true instead of a number.
    /// </summary>
    public int messageNum = -1;

    public Font font;

    public int eventsNum;
    public bool resetMenu;
}

[System.Serializable]
public class ActionEvents : ClassWithName{

    public MainEvent @event;

}

[System.Serializable]
public class MenuAction : Action{

    public MenuAction2[] submenu;

}

[System.Serializable]
public class MenuAction2 : Action{

        public Action[] submenu;

}
