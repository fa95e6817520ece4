namespace UnityEngine.UI
{
    /// <summary>
    /// Draws nothing but is still a Graphic, so it can receive raycasts and catch clicks over an
    /// empty area.
    /// </summary>
    public class Empty4Raycast : MaskableGraphic
    {
        protected Empty4Raycast()
        {
            base.useLegacyMeshGeneration = false;
        }
        
        /// <summary>
        /// We don't need to draw anything with CanvasRenderer.
        /// Here is the place where you can draw something if needed.
        /// </summary>
        /// <param name="toFill"></param>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }
}
