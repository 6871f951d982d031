/*
 * Moves the throwing arm within posLimit each frame and charges a throw while the mouse is held.
 * Releasing at full charge spawns a water bag, which shrinks; at its smallest, humans in sg.hs
 * within 0.15 score hits, a splash spawns, and GameCont.NextMove re-enables throwing.
 */
using UnityEngine;

[System.Serializable]
public class ArmStreetGame : MonoBehaviour{
public StreetGame sg;//основной скрипт
public Vector2 posLimit;//ограничение движения
public SpriteRenderer waterBag;//спрайт waterBag
//префабы
public GameObject waterBagPrefab;
public GameObject waterPrefab;

public float speed=0.25f;
private float force;
private float cScale=1;
private float tScale;
private GameObject cBag;//последний созданный waterBag

public void Start(){}
public void Update () {
//передвижение
Vector3 pos=transform.position;
pos.x=-CameraCont.use.Scroll(0,-transform.position.x,posLimit,2,true);
transform.position=pos;
waterBag.enabled=GameCont.use.games[1].move;
if (waterBag.enabled){
	if(Input.GetMouseButton(0)){
		force += Time.deltaTime * speed;
		// Charge grows by speed per second and is capped at speed, so with speed 0.25 a full
		// charge takes one second.
		if (force > speed) force = speed;
	} else{
		// Releasing before full charge throws nothing, and force resets to zero either way.
		if(force >= speed){
			GameCont.use.Attempt();
			//создание waterBag
			cBag=Instantiate(waterBagPrefab,waterBag.transform.position,waterBag.transform.rotation);
			GameCont.use.games[1].move=false;
			cScale*=transform.localScale.x;
		}
		force = 0;
	}
	//обновление waterbag
	tScale=Random.Range(0.75f,1f);//целевой размер waterbag
	cScale=Mathf.MoveTowards(cScale,tScale,Time.deltaTime*0.1f);
	// The held bag shrinks by the current charge; at scale 0.9 with a full 0.25 charge it shows
	// 0.65.
	waterBag.transform.localScale=new Vector2(cScale-force,cScale-force);
	} else if (cBag!=null) {
	//уменьшение waterbag
	cScale=Mathf.MoveTowards(cScale,0.05f,Time.deltaTime*0.1f);
	cBag.transform.localScale=new Vector2(cScale,cScale);
	// MoveTowards lands exactly on 0.05, so this equality holds for the frame the shrink ends.
	if(cScale==0.05f){//если уменьшение waterBag достигло максимума
		//попадание в человека
		for(int i=0;i<sg.hs.Length;i++){
		if(sg.hs[i]!=null){
		if(Vector3.Distance(sg.hs[i].transform.position,cBag.transform.position)<0.15f){
		GameCont.use.Hit();//добавить очки
		StartCoroutine(sg.RestartHuman(i));
		}
		}
		}
	//создание waterBall
	GameObject wBall=Instantiate(waterPrefab,cBag.transform.position,cBag.transform.rotation);
	//вращение waterBall
	int ropT=Random.Range(0,360);
	Vector3 weW=wBall.transform.eulerAngles;
	weW.z=ropT;//градус вращения
	wBall.transform.eulerAngles=weW;
	//вернорт waterBag
	cScale=1;
	Destroy(cBag);
	StartCoroutine(GameCont.use.NextMove());
	}
	}
}
}
