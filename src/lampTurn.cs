/*
 * Toggles the main lamp on ObjectAnswer. Lamp switches the light, mesh, off-object and animation
 * together and, when main is set, records the state in Cont.use.data.lamp.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class lampTurn : MonoBehaviour
{
	public GameObject lightObj;

	public MeshRenderer lampMesh;

	public GameObject lampOffObj;

	public Animation a;

	public bool main;

	public bool needLight;

	public lampTurn()
	{
		main = true;
	}

	public virtual void ObjectAnswer()
	{
		StartCoroutine(Lamp(!Cont.use.data.lamp));
	}

	public virtual IEnumerator Lamp(bool v)
	{
		// With needLight set, switching on is refused while lOff is set, but switching off always
		// proceeds.
		if (!needLight || (v && !Cont.use.data.lOff) || !v)
		{
			lightObj.SetActive(v);
			lampMesh.gameObject.SetActive(v);
			if (lampOffObj != null)
			{
				lampOffObj.SetActive(!v);
			}
			if (a != null)
			{
				if (v)
				{
					a.Play();
				}
				else
				{
					a.Stop();
				}
			}
			if (main)
			{
				// Waits one frame if Cont.use is not yet assigned.
				if (Cont.use == null)
				{
					yield return new WaitForEndOfFrame();
				}
				Cont.use.data.lamp = v;
			}
		}
		else
		{
			Cont.use.Error(Localization.GetText(426));
		}
	}
}
