using UnityEngine;

/// <summary>
/// Sits beside OnlineMaps on "Map" and centres it on the phone when the map comes back after a
/// catch or a fight.
/// </summary>
public class updatecoordinates : MonoBehaviour
{
    /// <summary>
    /// Uses the last location fix; the map position takes longitude first, then latitude.
    /// </summary>
    public void setLocation()
    {
        GetComponent<OnlineMaps>().position = new Vector2(Input.location.lastData.longitude, Input.location.lastData.latitude);
    }
}
