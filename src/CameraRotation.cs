/*
 * Turns this object every frame to face a target: a Player-tagged object found at Start, or the
 * main camera when CameraRotate is set.
 */
using UnityEngine;

[System.Serializable]
public class CameraRotation : MonoBehaviour
{
    public GameObject target;
    public bool FindPlayer;
    public bool CameraRotate;
    Vector3 relativePos;
    Quaternion rotation;
    public Vector3 currect;

    public virtual void Start()
    {
        if (FindPlayer)
        {
            target = GameObject.FindWithTag("Player");
        }
    }

    public virtual void Update()
    {
        if (CameraRotate && Camera.main != null)
        {
            target = Camera.main.gameObject;
        }
        if (target != null)
        {
            relativePos = target.transform.position - transform.position;
            rotation = Quaternion.LookRotation(relativePos);
            transform.rotation = rotation;
            // The currect offset is subtracted after LookRotation, so it adjusts the facing rather
            // than replacing it.
            transform.eulerAngles = transform.eulerAngles - (Vector3)currect;
        }
    }
}
