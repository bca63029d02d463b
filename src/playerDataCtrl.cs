using UnityEngine;

/// <summary>
/// Per-opponent data read from the opponent prefab to fill the stats panel and place its model.
/// </summary>
public class playerDataCtrl : MonoBehaviour
{
    public string fullName;
    public string level;

    public string winBalls;
    public string loseBalls;
    
    public string specialStrengths;
    /// <summary>
    /// Multiplies the base scale of 2 applied to the preview model.
    /// </summary>
    public float scaleFactor;
    /// <summary>
    /// Added to the base height of 0.05 for the preview model.
    /// </summary>
    public float yaxisMove;
    public float powerLevel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
