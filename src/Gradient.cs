/*
 * Recolors every vertex of the Text mesh by its height. The vertices are copied out, and the
 * lowest and highest y values are found. Each vertex then gets a color blended from bottomColor up
 * to topColor, passing through a midpoint color placed at the fraction given by center, and is
 * written back in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Effect to apply a simple gradient to a Text module.
/// Use it on a font with an appropriate texture, to get a nice continuous color effect.
/// Use on a Text module.
/// </summary>

[AddComponentMenu("UI/Effects/TextGradient")]
[RequireComponent(typeof(Text))]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    public Color32 topColor = Color.white; // top color

    [SerializeField]
    public Color32 bottomColor = Color.black; // bottom color

    /// <summary>
    /// Fraction of the height where the 50/50 mix of the two colors sits; 0 or 1 makes the whole
    /// text a single color.
    /// </summary>
    [Range(0, 1)]
    public float center = 0.5f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        int count = vh.currentVertCount;
        if (count == 0)
            return;

        List<UIVertex> vertexList = new List<UIVertex>();
        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            vertexList.Add(uiVertex);
        }

        // find upper and lower bounds.
        float topY = vertexList[0].position.y;
        float bottomY = vertexList[0].position.y;

        for (int i = 0; i < count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        // apply gradient
        float uiElementHeight = topY - bottomY;


        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];

            // Normalized height: 0 at the lowest vertex, 1 at the highest.
            Color32 wkColor = CenterColor(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            uiVertex.color = wkColor;

            vh.SetUIVertex(uiVertex, i);
        }

    }

    Color32 CenterColor(Color32 bc, Color32 tc, float time)
    {
        if (center == 0)
            return bc;
        if (center == 1)
            return tc;

        // cc is always the even mix of the two color fields, whatever center is.
        Color32 cc = Color32.Lerp(bottomColor, topColor, 0.5f);
        Color32 tcForColor = tc;

        if (time < center)
        {
            tcForColor = Color32.Lerp(bottomColor, cc, time / center);
        }
        else
        {
            // Example with center 0.25: a vertex at time 0.5 maps to (0.5 - 0.25) / 0.75 ≈ 0.33 of
            // the way from cc to topColor.
            tcForColor = Color32.Lerp(cc, topColor, (time - center) / (1 - center));
        }
        return tcForColor;
    }
}
