using UnityEngine;

/// <summary>
/// On every opponent: counts down the hits it can still take. worldCtrl2 wins the fight at 0.
/// </summary>
public class OpponentRandomMovement : MonoBehaviour
{
    public int hits = 3;

    /// <summary>
    /// Only the player's fireball (the object with fireBallCtrl) hurts the opponent.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<fireBallCtrl>())
        {
            hits -= 1;
        }
    }
}
