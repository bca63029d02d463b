// Stand-in for the online map asset (global namespace): the map's centre and a building's meta data.
// No tiles are loaded.
using UnityEngine;

public class OnlineMaps : MonoBehaviour
{
    /// <summary>The map's centre: x longitude, y latitude.</summary>
    public Vector2 position;
}

public class OnlineMapsBuildingBuiltIn : MonoBehaviour
{
    public OnlineMapsBuildingMetaInfo[] metaInfo;
}

public class OnlineMapsBuildingMetaInfo
{
    public string title, info;
}
