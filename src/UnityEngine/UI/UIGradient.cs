/*
 * Mesh effect that colours a UI graphic's vertices with a vertical gradient, bottomColor at the
 * lowest vertex and topColor at the highest. It first finds the y range, then interpolates each
 * vertex's colour by its height within that range.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient", 16)]
    public class UIGradient : BaseMeshEffect
    {
        [SerializeField]
        public Color32 topColor = Color.white;
        [SerializeField]
        public Color32 bottomColor = Color.black;

        /// <summary>
        /// Reused across calls and cleared each time, so no new list is allocated per mesh rebuild.
        /// </summary>
        private List<UIVertex> vertexs = new List<UIVertex>();
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            int count = vh.currentVertCount;
            if (count == 0)
                return;
            vertexs.Clear();
            float top = 0;
            float bottom = 0;
            float y = 0;
            for(int i = 0; i < count; i++)
            {
                UIVertex vert = new UIVertex();
                vh.PopulateUIVertex(ref vert, i);
                vertexs.Add(vert);
                // The first vertex seeds both bounds.
                if(i == 0)
                {
                    top = vertexs[0].position.y;
                    bottom =  vertexs[0].position.y;
                }
                else
                {
                    y = vert.position.y;
                    if(y > top)
                    {
                        top = y;
                    }
                    else if(y < bottom)
                    {
                        bottom = y;
                    }
                }
            }
            float height = top - bottom;
            for (int i = 0; i < count; i++)
            {
                UIVertex vert = vertexs[i];
               // With bottom at -50 and top at 50, a vertex at y 0 gets t 0.5, the midpoint
               // colour.
               Color32 color =  Color32.Lerp(bottomColor, topColor, (vert.position.y - bottom) / height);
                vert.color = color;
                vh.SetUIVertex(vert, i);
            }
        }
    }
}
