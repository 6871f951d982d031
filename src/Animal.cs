using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimalSetting : ActionSetting{
public AnimationClip startAnim;
public Vector2 rSpeedAnim=new Vector2(1,2);
public bool drop;//падение
public int pAnimNum;//player animation num
public int fixDirection;//фиксация взгляда
}

[System.Serializable]
public class Animal : MonoBehaviour{
public AnimalSetting[] playerSettings;
public Vector2 posMin;public Vector2 posMax;
public Vector2 randTime=new Vector2(2,5);
public Animation a;
public bool runOffFeet;//убегание от игрока
public ClickObject co;//click object
public int num;//FamilyObjects
public string playerMessage="Cat";
private int cLayer=-1;//передний задний план
private Vector3 target;
private int cAction;//текущее действие
public Vector2 guiPos=new Vector2(-1,3.75f);//gui текст
private float speed;
public SpriteRenderer[] allSprite;//все спрайты в объекте
public Transform otherLayerObject;
private Vector3 guiX;
private Vector2 startVector;
//инициализация
public void Awake(){
startVector.x=transform.localScale.x;
startVector.y=transform.position.y;
PlusSortingOrder(-10);
}
//начало действия
public void OnEnable(){StartCoroutine(SetAction(0,false));}
private bool drop;
//обновление
public void Update(){
if(cAction==0){//если в режиме нормальной анимации
	// Vector3.zero counts as "no target", so an animal cannot walk to the world origin.
	if(target!=transform.position && target!=Vector3.zero){
		transform.position=Vector3.MoveTowards(transform.position,target,speed*Time.deltaTime);
		//разворот и проигрывание нужной анимации
		Vector3 s=transform.localScale;
		// Moving right flips to the negated start width; equal x keeps the current facing.
		if(transform.position.x<target.x){s.x=-startVector.x;transform.localScale=s;}
		else if(transform.position.x!=target.x){s.x=startVector.x;transform.localScale=s;}
		}else{
		RandomAction();
		}
	}
//проверка разговора
if(cAction<3){
	if(co!=null && co.MenuStat() && !drop){
		co.objName=Cont.use.data.a[num].name;
		guiX.z=Mathf.Abs(Cont.use.player.transform.position.x-transform.position.x);//дистанция по x  до игрока
		//перемещять gui в сторону, если преятятствует статичному положению
		if(guiX.z<1.5f){
		// Within 1.5 units of the player the label slides away from the player side, e.g. distance
		// 0.5 gives an offset of 1.
		if(Cont.use.player.transform.position.x<transform.position.x){guiX.x=-(1.5f-guiX.z);}
		else if(Cont.use.player.transform.position.x>transform.position.x){guiX.x=(1.5f-guiX.z);}
		}else{guiX.x=0;}
		guiX.y=Mathf.MoveTowards(guiX.y,guiX.x,Time.deltaTime*10);
		// Each menu action lifts the label half a unit, and larger z lowers it: at z=-7 the depth
		// term is zero.
		co.customGUIPosition=transform.position+(Vector3)new Vector2(guiPos.x-guiX.y,guiPos.y-co.actions.Length*0.5f-(7+transform.position.z)/2);
		}
	}else{if(Cont.use.player.cAction!=5){StartCoroutine(SetAction(0,false));}}
/*перенос игрока на передний/задний план*/
int lf;
// lf is ±2 by player depth, then shifted by ±1 by otherLayerObject depth, so it takes one of four
// values whose changes are applied as a sorting-order difference times 10.
lf=Cont.use.player.transform.position.z>=transform.position.z?2:-2;//относительно игрока
//переворот плоскости на 180
int cs=Camera.main.transform.position.z>=-5?-1:1;
lf=otherLayerObject.position.z>=transform.position.z?lf+1*cs:lf-1*cs;//относительно объекта
if(cLayer!=lf){
	PlusSortingOrder((-cLayer+lf)*10);
	cLayer=lf;
}
}
//сбегать от игрока
public void OnTriggerStay(Collider v){
// Only fires while a non-walking idle action (1 or 2) plays; walking or player actions (3 and up)
// are not interrupted.
if(runOffFeet && cAction<3 && !drop && v.CompareTag("Player") && cAction!=0){//если убегание включено
	StartCoroutine(SetAction(0,true));//действие игрока
	SetSpeed(4);
	}
}
private int randCount;//выявление последнего random
//рандомное действие
public void RandomAction(){
// Bumping randCount cancels any pending timed RandomAction from an earlier SetAction.
randCount++;
// Range(0,3) picks 0, 1 or 2; player actions start at index 2+v and are never chosen here.
StartCoroutine(SetAction(Random.Range(0,3),cAction<3));
}
//начать действие
public void SetTarget(Vector3 v){//установить цель
	cAction=0;
	// Also bumps randCount so a waiting idle timer does not override this move.
	target=v;randCount++;
	if(!drop){SetSpeed(4);}
	else{DropSpeed();}
	Anim(0,!drop);
}
/// <summary>
/// Index v selects playerSettings; 0 walks to a random point, other indices stand still.
/// </summary>
public IEnumerator SetAction(int v,bool smooth){//смена действия
int oldCAction=cAction;
if(v==0){//если нормальное действие
		if(!drop){
		// Random ground point: y is kept at the start height, z comes from posMin.y to posMax.y.
		target=new Vector3(Random.Range(posMin.x,posMax.x),startVector.y,Random.Range(posMin.y,posMax.y));
		SetSpeed(Random.Range(playerSettings[v].rSpeedAnim.x,playerSettings[v].rSpeedAnim.y));
		}else{
		// A dropping animal falls straight down to its start height at fixed drop speed.
		target=transform.position;
		target.y=startVector.y;
		DropSpeed();
		}
	}else{//остановка
	SetSpeed(0);
	}
// drop is taken from the new action, so it holds until the next SetAction.
drop=playerSettings[v].drop;
cAction=v;//выбрать действие	
// During a drop walk no animation is set, keeping whatever played before.
if(!drop || (drop && v!=0)){
// The intro clip is skipped in the first half second after load and when the action repeats.
if(Time.timeSinceLevelLoad>0.5f && playerSettings[v].startAnim!=null && oldCAction!=cAction){//если действие сменилось
//анимация перед остальными
a.CrossFade(playerSettings[v].startAnim.name,0.3f);yield return new WaitForSeconds(playerSettings[v].startAnim.length);
}
Anim(v,smooth);
}
if(playerSettings[v].once){
int cRand=randCount;
yield return new WaitForSeconds(Random.Range(randTime.x,randTime.y));
// Re-rolls only if nothing changed the action or called RandomAction/SetTarget during the wait.
if(cAction!=0 && cAction==v && cRand==randCount){RandomAction();}
}
}

//выбрать анимацию действия
public void Anim(int v,bool smooth){
if(playerSettings[v].anim.Length==0){//если нет необходимых анимаций
a.Stop();
}else{//если есть
AnimationClip anim=playerSettings[v].anim[Random.Range(0,playerSettings[v].anim.Length)];
if(smooth){a.CrossFade(anim.name,0.5f);}
else{a.Play(anim.name);}
}
}
/*виды/типы действий*/

public IEnumerator PlayerAction(int v){//общие действия для объекта с игроком
StartCoroutine(Cont.use.ButtonClick());
// staticPos is an offset from the player; the animal walks to that point before acting.
Vector3 t=Cont.use.player.transform.position-playerSettings[2+v].staticPos;//позиция игрока
//установить позицию
if(Time.timeSinceLevelLoad>0.5f){
drop=playerSettings[2+v].drop;//падение/подбрасывание
SetTarget(t);//установить цель
// Relies on MoveTowards landing exactly on target; Update keeps moving it since cAction is 0.
while(target!=transform.position){yield return new WaitForEndOfFrame();}//дождаться конца движения
}else{
// Right after load the animal is placed instantly instead of walking.
transform.position=t;
}
//фиксация взгляда
if(playerSettings[2+v].fixDirection!=0){
// fixDirection sign picks the facing; its magnitude scales the start width.
float f=playerSettings[2+v].fixDirection*startVector.x;//направление смотрения
Vector3 s=transform.localScale;s.x=f;transform.localScale=s;//фиксация взгляда
}
Cont.use.player.SendMessage(playerMessage,v);//действия с игроком
//act
StartCoroutine(SetAction(2+v,false));//нормальная анимация
}
//выставить скорость
public void SetSpeed(float v){speed=v;a["walk"].speed=v/3;}
public void DropSpeed(){speed=10;a["walk"].speed=0;}

//добавить номер сортировки
public void PlusSortingOrder(int v){
foreach(SpriteRenderer o in allSprite){//для каждого объекта
o.sortingOrder+=v;//добавить значение
}
}
}
