/*
 * Serializable room record: player position and rotation, room object, camera scroll, camera
 * limits and pose, and a camera switch delay.
 */
using UnityEngine;

[System.Serializable]
public class Rooms : ClassWithName{

	public Vector3 playerPos;
	public Vector3 playerRot;
	public GameObject obj;
	public CameraScroll camScroll;

	public Vector2 camLimit;
	public Vector3 camPos;
	public Vector3 camRot;

	public float switchWait = 0.5f; //Сколько первоначально ждать чтобы камера переключилась

}
