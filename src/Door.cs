/*
 * On click the door opens only if Cont.DoorStat(true) allows it, and then hides the click GUI.
 * When doorEvent is 0 it closes two seconds later. The work flag blocks a second open and makes
 * Close act only after an open.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class  Door : MonoBehaviour{
public Animation a;//get animation
public ClickObject cc;
private bool work;
//открытие при кликах
public IEnumerator ObjectAnswer(){
cc.guiStat=!Cont.use.DoorStat(true);
if(cc.guiStat==false && work==false){//таймер
	work=true;
	StartCoroutine(Cont.use.DoorOpen());
	Play("open");
	if(Cont.use.data.doorEvent==0){
	yield return new WaitForSeconds(2);//ожидание
	Close();
	}	
}
}

//обновление
public void Update(){
cc.customGUIPosition=transform.position+new Vector3(-1,Cont.use.DoorStat(false)==false?2.5f:1.7f,0);
}

//закрытие
public void Close(){if(work==true){Play("close");work=false;}}
//проигрывание
public void Play(string v){if(a!=null){a.Play(v);}}
}
