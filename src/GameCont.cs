using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameClass{
public string name;//название
public int nameNum;//номер названия
public int aboutNum;//текст для помощи
public bool move;
public string func;//вызов после проигрыша
public bool tutorial;
public int cAction;
public int gTime=-1;//возможность игры в определённых часах
public Vector2 gTimeError;//сообщение об ошибке
public GameObject obj;//проигрываемый объект
public Vector3 camPos;
public Vector3 camRot;
public ClickObject bo;//кнопка
public int[] bn;//номера действия
public bool stat;//возможность начала игры
public bool needLight;//нужен ли свет для игры
}

[System.Serializable]
public class GameSave{//от основных данных игры
public int p;//очки
public int a;//возможные неудачи в попытках
public int d;//день последней игры
}

[System.Serializable]
public class GameCont : MonoBehaviour{
public Cont c;
public int cGame=-1;
public GameClass[] games;
[System.NonSerialized]
public static GameCont use;
public IEnumerator Start(){
use=this;
if(Cont.use==null){yield return new WaitForEndOfFrame();}
UpdateStat();
}
//проверить для всех мого
public void UpdateStat(){
for(int i=0;i<games.Length;i++){
UpdateStat(i);
}
}
//обновление
public void UpdateStat(int v){
// Fills empty save slots before reading them, so older saves without this game still work.
if(c.data.games!=null && v<c.data.games.Length && c.data.games[v]==null){c.data.games[v]=new GameSave();}
if(c.data.games!=null && v<c.data.games.Length && TimeCont.use.time!=null){
var g=games[v];
// Playable if not yet played today, or if attempts remain from an unfinished run.
g.stat=(c.data.games[v].d!=TimeCont.use.time.DayOfYear) || (c.data.games[v].a!=0);//возможность начать
// A game bound to hour gTime needs that exact hour and no dark weather.
if(g.stat){if(games[v].gTime!=-1){if(games[v].gTime!=c.cTime || c.weatherDark){g.stat=false;}}}//время
if(g.stat){g.stat=(games[v].needLight && !c.data.lOff) || !games[v].needLight;}//свет
if(games[v].bo!=null && games[v].bn.Length>0){//если есть кнопка
// bn gives the path to the button's action: one index or action then sub-action; other lengths are
// ignored.
if(games[v].bn.Length==1){games[v].bo.actions[games[v].bn[0]].enabled=games[v].stat;}
else if(games[v].bn.Length==2){games[v].bo.actions[games[v].bn[0]].actions[games[v].bn[1]].enabled=games[v].stat;}}//активность кнопки
}
}
//запуск игры
public bool StartGames(int v,bool stat){
if(stat){//если начинается
	// Tutorials ignore the daily and time limits.
	if(games[v].stat || games[v].tutorial){
	cGame=v;//номер текущей игры
	//перемещение камеры
	CameraCont.use.CustomPos(games[cGame].camPos,games[cGame].camRot);
	//активация
	if(c.data.games[v].a==0){c.data.games[v].a=10;c.data.games[v].p=0;}//максимальная возможная ошибка
	SetName();
	c.helpText[1]=!games[v].tutorial?Localization.GetText(games[cGame].aboutNum):Localization.GetText(342);
	UpdatePText();
	c.SetAction(games[v].nameNum,0);//действие игрока
	StartCoroutine(NextMove());
	}else if(c.data.games[v].d==TimeCont.use.time.DayOfYear){
	c.Error(Localization.GetText(294));
	if(games[v].gTime==-1 || (games[v].gTime==c.cTime && !c.weatherDark)){
	c.SetOption(new ChildEvent[]{c.CreateButton("",341,"MiniGameTutorial",v),c.defaultOption[0]});
	c.bigOptionButton=true;
	c.SetEventOption(4,true);
	}
	}else{
	// Error priority: lights off (text 426), then right hour but dark weather (gTimeError.y), else
	// wrong hour (gTimeError.x).
	c.Error(Localization.GetText((int)(games[v].needLight && c.data.lOff?426:c.cTime==games[v].gTime?games[v].gTimeError.y:games[v].gTimeError.x)));
	}
}else{//иначе проверка на то, что игра начата.
if(cGame>=0 && cGame<games.Length){
	games[cGame].move=false;
	//подсчёт очков
	if(c.data.games[v].a<=0){
	SetName();
	c.helpText[1]=string.Format(Localization.GetText(295),c.data.games[cGame].p+c.Space()+c.TextCase(c.data.games[cGame].p,Localization.GetArray(291,";")),"10");
	if(!games[cGame].tutorial){
	// Marks today as played, so the game locks until the next day of year.
	c.data.games[cGame].d=TimeCont.use.time.DayOfYear;//действительно
	// Reward is twice the points in percent, e.g. 7 hits give 14%.
	int pl=c.data.games[cGame].p*2;
	c.helpText[1]+="\n"+string.Format(Localization.GetText(192),Localization.GetText(16),pl+"%");
	StartCoroutine(c.player.PlusStates(2,pl));
	UpdateStat(cGame);
	}
	}else if(games[cGame].tutorial){c.data.games[v].a=0;}
	//выход из игры
	c.helpText[2]="";//игрока
	games[cGame].tutorial=false;
	cGame=-1;
	CameraCont.use.CustomPos(Vector3.zero,Vector3.zero);//основное перемещение камеры
	c.SetAction(0,0);//действие 
	//удалить объекты
	DeleteMGObjects();
	}
}
// Hiding waits 0.05 s; showing happens at once and only if this game really started.
StartCoroutine(WaitSetActiveObj(v,stat?cGame==v:stat));
//возвращает конец игры
return cGame==v || !stat;
}

public void SetName(){//название игры
c.helpText[0]=Localization.GetText(games[cGame].nameNum);
if(games[cGame].tutorial){c.helpText[0]+=":"+c.Space()+Localization.GetText(341);}
}


public IEnumerator WaitSetActiveObj(int v,bool stat){
if(!stat){yield return new WaitForSeconds(0.05f);}
games[v].obj.SetActive(stat);
}
public void Hit(){if(cGame>=0){c.data.games[cGame].p+=1;UpdatePText();}}//очки
public void Attempt(){if(cGame>=0){c.data.games[cGame].a-=1;UpdatePText();}}//попытки
//тюрьма
public void TrashGame(int v){StartGames(0,v==1);}
//улица
public void StreetGame(int v){StartGames(1,v==1);}

//следующий кат
public IEnumerator NextMove(){
// Stores the index since cGame may reset to -1 during the delay.
int ccg=cGame;//запонимание margGame
yield return new WaitForSeconds(0.25f);
if(ccg>=0 && ccg<c.data.games.Length){
if(c.data.games[ccg].a>0){
games[ccg].move=true;
if(games[ccg].obj!=null){games[ccg].obj.SendMessage("NextMove");}
}else{
yield return new WaitForSeconds(1);
// Out of attempts: calls the game's func with 0, which ends it through StartGames.
SendMessage(games[ccg].func,0);//функция заверщения игры
}
}
}
//удалить объекты
public void DeleteMGObjects(){
GameObject[] g;
g=GameObject.FindGameObjectsWithTag("MGObject");//найти все MGObject
foreach(GameObject go in g){//удалить все объекты
Destroy(go);
}
}

/// <summary>
/// A tutorial closed mid-run saves with zero attempts so it is not resumed as a real run.
/// </summary>
public void OnDisable(){if(cGame!=-1 && games[cGame].tutorial){
c.data.games[cGame].a=0;
c.Save();//сохранить игру, если в момент обучения выключен
}}

public void UpdatePText(){//очки
c.helpText[2]="<b>"+c.data.games[cGame].p+c.Space()+c.TextCase(c.data.games[cGame].p,Localization.GetArray(291,";"))+"</b>/"+c.data.games[cGame].a+c.Space()+c.TextCase(c.data.games[cGame].a,Localization.GetArray(292,";"));
}
}
