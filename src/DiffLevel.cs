using UnityEngine;

[System.Serializable]
public class DiffLevel : ClassWithNameNum
{

	public double limit; //В милисекундах
	/// <summary>
	/// 1 leaves earnings unchanged.
	/// </summary>
	public float earning; //Во сколько приумножить? (применяется только при добыче денег за что-либо?)
	public float learMin; //Во сколько умножить получаемые очки за обучение

}
