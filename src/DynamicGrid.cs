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
        // Both dimensions use the width so cells stay square; one spacing is removed regardless of
        // the column count, so for example 300 width, 10+10 padding, 10 spacing and 3 columns
        // gives 90 by 90.
        GL.cellSize = new Vector2(
            (ScrollViewRT.rect.width - GL.padding.left - GL.padding.right - GL.spacing.x) / col,
            (ScrollViewRT.rect.width - GL.padding.left - GL.padding.right - GL.spacing.x) / col);   //cellsize = (width - padding - spacing) / number of columns
    }


    void Update()
    {

    }
}
