/*
 * Each frame copies the player's x scale onto this object, keeping its own y and z scale.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTitle : MonoBehaviour
{
    public Transform player;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        float x = player.localScale.x;
        Vector3 localScale = transform.localScale;
        localScale.x = x;
        transform.localScale = localScale;
    }
}
