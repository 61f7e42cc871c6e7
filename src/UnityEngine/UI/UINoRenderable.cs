/*
 * A graphic that emits no vertices, so it can take raycasts and masking without drawing anything.
 */
namespace UnityEngine.UI
{
    public class UINoRenderable : MaskableGraphic
    {
        protected UINoRenderable()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }
}
