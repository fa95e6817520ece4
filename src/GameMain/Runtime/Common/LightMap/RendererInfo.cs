/*
 * Serializable record pairing a Renderer with its lightmap index and lightmap scale-offset vector.
 */
using UnityEngine;

namespace GameMain.Runtime.Common.LightMap
{
    [System.Serializable]
    public struct RendererInfo
    {
        public Renderer renderer;
        public int LightmapIndex;
        public Vector4 LightmapOffsetScale;
    }
}
