using UnityEngine;

[System.Serializable]
public class ShopSave : ClassWithName{

        public int cUse;
        /// <summary>
        /// Starts empty instead of null, so an unused shop still has an items array.
        /// </summary>
        public Item[] items = new Item[0];
}

[System.Serializable]
public class GameData : ClassWithName
{

//Player
    public float[] states; // Состояния игрока (еда, сон, пирсинг и другие)
    public int action; //Последнее действие игрока
//-
    public double allTime; //Время когда он впервые запустил игру
    public int money; //Деньги игрока
    public int cEat; //Текушее блюдо
    public Item eat; //Блюда которые взял игрок
    public bool lamp; //Лампа (false - вкл)
    public int[] posters; //Купленные и используемые игроком плакаты
    public int[] figures; //Фигурки, которые игрок разместил в доме
    public bool pillowBack; //Подворачивалась ли подушка на кровати или нет?
    /// <summary>
    /// Times are kept as doubles, like allTime.
    /// </summary>
    public double[] pillowTimer; //Таймер для сброса состояния подушки
    public bool windowOpen; //Открыты ли шторы
    public ShopSave[] shop; //Магазины
    public int[] events; //Выполненные игроком ивенты
    public int cEvent; // Текущий ивент
    public GameSave[] games; //Игры на телефоне
    public int doorEvent; //номер двери, которую не следует убирать для входа в магазин игры
    public int lastEventDay; //день, в котором запущен последний квест
    public Loan loan; // информация о взятом кредите
    public bool autoMode; // свернулся ли игрок в лежачий режим кипи кипи
    public float speedTime; // время можно перематывать
    public int nootrop; //Употребляет ли игрок ноотропные препараты
    public int d; //Сложность игры
    public bool r;
    /// <summary>
    /// Saved per-pet state, kept in step with the pet settings list.
    /// </summary>
    public AnimalClass[] a;
    public int pcUpg; // Улучшение ПК
    public WorkLearning wl;
    public int t; //Последнее ис-но ключиков времени (для времени онлайна)
    public int l; //Уровень игрока
    public bool fr; //фейк режим
    public int frM; //Поменялись ли аймлесы во время режима
    public int giftNum; //поляроид
    public bool[] lampStat; // По комнатно стоит ли лампа
    public int revives;
    public bool infRevive; // бесконечное воскрешение;
    public bool coffeeMachine;
    public bool spice;
    public bool lOff; // Выужден ли сделать выбор
    
    public GameData(){

    	// -1 marks that no change has been recorded yet.
    	frM = -1;

    }

}

[System.Serializable]
public class AnimalClass : ClassWithName{

    public bool s;
    public bool h;
    public float sp;

}

//Животные
[System.Serializable]
public class AnimalEditor : ClassWithNameNum
{

    public int eventNum;
    public int aboutNum;
    public GameObject obj;
    public int dNum;
    public int selectName;

}

//Еда
[System.Serializable]
public class EatClass : ClassWithName{

    public int price;
    public GameObject obj;
    public int trash;

}

[System.Serializable]
public class WorkLearning{

    public int n; //Работа или обучение?
    public float t; //Время до конца

}

//Обои
[System.Serializable]
public class ItemBuy : ClassWithNameNum{

    public int price;
    /// <summary>
    /// -1 is the default for items that have no donateNum set.
    /// </summary>
    public int donateNum = -1;

}

[System.Serializable]
public class Wallpaper : ItemBuy{

    public Material[] mats;
    public Texture[] tex;
    public Vector2[] tiling;

}

//КОФ
[System.Serializable]
public class ItemSettingsCoof : ClassWithName{

    public float coof;

}

[System.Serializable]
public class ItemSettingsCoofObj : ItemSettingsCoof{

    public GameObject obj;

}

[System.Serializable]
public class ItemSettingsCoofTexs : ItemSettingsCoof{

    public Texture[] tex;

}
