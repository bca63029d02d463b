using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Carries the player's progress between the map, the catch view and the fights. cameractrlmap makes
/// it from the persistObject prefab; userData fills it from the database and saves it back.
/// </summary>
public class persistGO : MonoBehaviour
{
    /// <summary>
    /// Count of each ball, dbZL1 at index 0 to dbZL7 at index 6.
    /// </summary>
    public float[] dbCollected = new float[7];
    public float hpPlayer = 1.0f;
    public float expPlayer;
    /// <summary>
    /// -999 until a stored value is read; getDataUser adds the row when it still reads -999.
    /// </summary>
    public float powerLevel = -999;
    public string username;

    /// <summary>
    /// The opponent chosen on the stats panel, and its level (0 is practice).
    /// </summary>
    public string enemyName;
    public float enemyLevel;

    /// <summary>
    /// Resources name of the ball being caught, for example "dbZL1".
    /// </summary>
    public string dbSelected;
    public bool gameJustStarted = true;

    /// <summary>
    /// Keyed by opponent name; getDataUser fills one entry for each opponent.
    /// </summary>
    public Dictionary<string, int> winsCount = new Dictionary<string, int>();
    public Dictionary<string, int> challengesCount = new Dictionary<string, int>();
}
