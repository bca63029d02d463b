using UnityEngine;

/// <summary>
/// On the player in both rings: counts the hits taken and, in a fight from the map, takes health.
/// </summary>
public class CharacterController : MonoBehaviour
{
    public int hits;

    /// <summary>
    /// Anything but the player's own fireball is a hit. Each costs 0.25 health, so four end a fight
    /// from full health, unless the player is blocking (state 10).
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<fireBallCtrl>())
        {
            return;
        }
        hits += 1;

        GameObject persistObjectZ = GameObject.Find("persistObject(Clone)");
        if (persistObjectZ != null && GetComponent<Animator>().GetInteger("state") != 10)
        {
            persistObjectZ.GetComponent<persistGO>().hpPlayer -= 0.25f;
        }
    }
}
