/*
 * While the player is inside this trigger and its cAction is 1, it is kept out of the corner where
 * its x exceeds x and its z exceeds z. The player is pushed out along the shallower edge.
 */
using UnityEngine;

[System.Serializable]
public class PlayerBypass : MonoBehaviour
{
    public float x;
    public float z;
    bool stat;
    Transform player;

    public PlayerBypass()
    {
        x = -2.0f;
        z = -4.0f;
    }

    public virtual void Update()
    {
        if (player != null)
        {
            if (stat)
            {
                if (player.position.z > z)
                {
                    if (player.position.x > x && Cont.use.player.cAction == 1)
                    {
                        // Compares how far past each edge the player is. With x=-2, z=-4 and the
                        // player at (-1.5, -3), the z depth is 1 and the x depth is 0.5, so x
                        // snaps to -2.
                        if (player.position.z - z - (player.position.x - x) > 0)
                        {
                            player.position = new Vector3(x, player.position.y, player.position.z);
                        }
                        else
                        {
                            player.position = new Vector3(player.position.x, player.position.y, z);
                        }
                    }
                }
            }
        }
        else
        {
            // The player transform is looked up on the first Update and cached; bypassing starts
            // on the next frame.
            player = Cont.use.player.transform;
        }
    }

    public virtual void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            stat = true;
        }
    }

    public virtual void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            stat = false;
        }
    }
}
