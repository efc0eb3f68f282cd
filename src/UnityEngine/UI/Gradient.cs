/*
 * Colors a UI graphic's vertices with a vertical gradient, from bottomColor at the lowest vertex
 * to topColor at the highest. One pass over the mesh finds its vertical extent. A second pass sets
 * each vertex's color by its relative height and writes it back.
 */
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        [SerializeField]
        private Color32 topColor= Color.white;
        [SerializeField]
        private Color32 bottomColor = Color.black;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            var vertexCount = vh.currentVertCount;

            float bottomY = 0, topY = 0;
            for (int i = 0; i < vertexCount; i++)
            {
                UIVertex uiVertex = new UIVertex();
                vh.PopulateUIVertex(ref uiVertex, i);
                // The first vertex seeds both bounds, and later vertices widen them.
                if (i == 0)
                {
                    bottomY = uiVertex.position.y;
                    topY = uiVertex.position.y;
                }
                else
                {
                    float y = uiVertex.position.y;
                    if (y > topY)
                    {
                        topY = y;
                    }
                    else if (y < bottomY)
                    {
                        bottomY = y;
                    }
                }
            }

            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < vertexCount; i++)
            {
                UIVertex uiVertex = new UIVertex();
                vh.PopulateUIVertex(ref uiVertex, i);
                // The interpolation factor is the vertex's height fraction. For example, with
                // bottomY -50 and topY 50, a vertex at y 0 gets factor 0.5, a colour halfway
                // between the two.
                uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                vh.SetUIVertex(uiVertex, i);
            }
        }
    }
}
