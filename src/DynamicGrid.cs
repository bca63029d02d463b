using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes square grid cells sized so that col columns fill the width of this RectTransform.
/// </summary>
public class DynamicGrid : MonoBehaviour
{

    public RectTransform CanvasRT;
    RectTransform ScrollViewRT;
    GridLayoutGroup GL;                         //GridLayoutGroup component
    public int row;                             //default number of rows
    public int col;                             //default number of columns

    void Start()
    {
        ScrollViewRT = GetComponent<RectTransform>();
        GL = GetComponent<GridLayoutGroup>();
        // Both dimensions use the width so cells stay square; one spacing is removed for each gap
        // between columns, so for example 300 width, 10+10 padding, 10 spacing and 3 columns
        // gives (300 - 20 - 2*10) / 3, about 86.7, both ways.
        GL.cellSize = new Vector2(
            (ScrollViewRT.rect.width - GL.padding.left - GL.padding.right - GL.spacing.x * (col - 1)) / col,
            (ScrollViewRT.rect.width - GL.padding.left - GL.padding.right - GL.spacing.x * (col - 1)) / col);   //cellsize = (width - padding - spacing) / number of columns
    }


    void Update()
    {

    }
}
