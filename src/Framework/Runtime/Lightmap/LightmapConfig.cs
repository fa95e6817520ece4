/*
 * Swaps the scene's global render settings and baked lightmap data for a serialized configuration
 * when the object awakes, after first capturing the values in place. Awake calls
 * SwichLightmapConfig, which uses ReadSettings to copy the current RenderSettings,
 * LightmapSettings and child renderer and terrain lightmap slots into OriginalSetting, then pushes
 * Setting through ApplyConfig. RestoreLightmapConfig reapplies that snapshot, so it has an effect
 * only after a switch has happened. SettingProperty is the serializable container that both
 * directions share.
 */
using GameMain.Runtime.Common.LightMap;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Framework.Runtime.Lightmap
{
    public class LightmapConfig : MonoBehaviour
    {
        /// <summary>
        /// Configuration applied on Awake; when it is null nothing is applied and no snapshot is
        /// taken.
        /// </summary>
        public SettingProperty Setting;

        /// <summary>
        /// Snapshot of the scene's values taken just before Setting is applied; it stays null until
        /// then.
        /// </summary>
        private SettingProperty OriginalSetting;

        void Awake()
        {
            SwichLightmapConfig();
        }

        /// <summary>
        /// Writes the fields of prop into global RenderSettings and LightmapSettings, then into the
        /// lightmap slots of the recorded renderers and of the first child terrain, mirroring what
        /// ReadSettings collects.
        /// </summary>
        public virtual void ApplyConfig(SettingProperty prop)
        {
            RenderSettings.skybox = prop.Skybox;
            RenderSettings.ambientLight = prop.AmbientColor;
            RenderSettings.fog = prop.UseFog;
            RenderSettings.fogColor = prop.FogColor;
            RenderSettings.fogMode = prop.FogMode;
            RenderSettings.fogDensity = prop.FogDensity;
            RenderSettings.fogStartDistance = prop.LinearFogStartDistance;
            RenderSettings.fogEndDistance = prop.LinearFogEndDistance;
            RenderSettings.ambientMode = prop.AmbientMode;
            RenderSettings.ambientSkyColor = prop.SkyColor;
            RenderSettings.ambientEquatorColor = prop.EquatorColor;
            RenderSettings.ambientGroundColor = prop.GroundColor;

            // 应用Lightmap
            if (prop.LightmapsColor != null && prop.LightmapsColor.Length > 0)
            {
                // LightmapsDir and ShadowMask are read with the same index i, so both must be at
                // least as long as LightmapsColor.
                LightmapData[] datas = new LightmapData[prop.LightmapsColor.Length];
                for (int i = 0; i < prop.LightmapsColor.Length; ++i)
                {
                    datas[i] = new LightmapData();
                    datas[i].lightmapColor = prop.LightmapsColor[i];
                    datas[i].lightmapDir = prop.LightmapsDir[i];
                    datas[i].shadowMask = prop.ShadowMask[i];
                }

                LightmapSettings.lightmaps = datas;
            }
            else
            {
                // A null or empty color array clears the scene's lightmaps entirely.
                LightmapSettings.lightmaps = null;
            }

            // 应用RendererInfos
            for (int i = 0; i < prop.RendererInfos.Length; ++i)
            {
                // Each entry holds the renderer captured by ReadSettings together with its
                // lightmap slot; RendererInfos is read without a null check, so it must be
                // assigned.
                var info = prop.RendererInfos[i];
                info.renderer.lightmapIndex = info.LightmapIndex;
                info.renderer.lightmapScaleOffset = info.LightmapOffsetScale;
            }

            // The terrain is looked up on each call; with no child terrain, TerrainRendererInfo is
            // ignored.
            Terrain t = GetComponentInChildren<Terrain>();
            if (t != null)
            {
                t.lightmapIndex = prop.TerrainRendererInfo.LightmapIndex;
                t.lightmapScaleOffset = prop.TerrainRendererInfo.LightmapOffsetScale;
            }
        }

        /// <summary>
        /// Takes the snapshot before applying Setting, so the values present before the switch can
        /// later be restored with RestoreLightmapConfig.
        /// </summary>
        private void SwichLightmapConfig()
        {
            if (Setting != null)
            {
                // ReadSettings fills the members of this fresh object in place.
                OriginalSetting = new SettingProperty();
                ReadSettings(ref OriginalSetting);
                ApplyConfig(Setting);
            }
        }

        private void RestoreLightmapConfig()
        {
            if (OriginalSetting != null)
            {
                ApplyConfig(OriginalSetting);
            }
        }

        /// <summary>
        /// Copies the current global render and lightmap state, plus the lightmap slots of child
        /// renderers and terrain, into prop, so that ApplyConfig(prop) reproduces it.
        /// </summary>
        public virtual void ReadSettings(ref SettingProperty prop)
        {
            prop.Skybox = RenderSettings.skybox;
            prop.AmbientColor = RenderSettings.ambientLight;
            prop.AmbientMode = RenderSettings.ambientMode;
            prop.SkyColor = RenderSettings.ambientSkyColor;
            prop.EquatorColor = RenderSettings.ambientEquatorColor;
            prop.GroundColor = RenderSettings.ambientGroundColor;
            prop.UseFog = RenderSettings.fog;
            prop.FogColor = RenderSettings.fogColor;
            prop.FogMode = RenderSettings.fogMode;
            prop.FogDensity = RenderSettings.fogDensity;
            prop.LinearFogStartDistance = RenderSettings.fogStartDistance;
            prop.LinearFogEndDistance = RenderSettings.fogEndDistance;
            // Three parallel arrays sized to the current lightmap count, so index i describes the
            // same lightmap in each; for example, 2 lightmaps give three arrays of length 2, while
            // none give empty arrays and ApplyConfig then clears the lightmaps.
            prop.LightmapsColor = new Texture2D[LightmapSettings.lightmaps.Length];
            prop.LightmapsDir = new Texture2D[LightmapSettings.lightmaps.Length];
            prop.ShadowMask = new Texture2D[LightmapSettings.lightmaps.Length];

            for (int i = 0; i < LightmapSettings.lightmaps.Length; ++i)
            {
                prop.LightmapsColor[i] = LightmapSettings.lightmaps[i].lightmapColor;
                prop.LightmapsDir[i] = LightmapSettings.lightmaps[i].lightmapDir;
                prop.ShadowMask[i] = LightmapSettings.lightmaps[i].shadowMask;
            }

            List<RendererInfo> infos = new List<RendererInfo>();
            MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer r in renderers)
            {
                // Renderers at index -1 are not in any lightmap, so they are left out and
                // ApplyConfig never touches them.
                if (r.lightmapIndex == -1) continue;

                RendererInfo info;
                info = new RendererInfo();
                info.renderer = r;
                info.LightmapIndex = r.lightmapIndex;
                info.LightmapOffsetScale = r.lightmapScaleOffset;
                infos.Add(info);
            }

            prop.RendererInfos = infos.ToArray();

            Terrain t = GetComponentInChildren<Terrain>();
            if (t != null)
            {
                // Without a child terrain, TerrainRendererInfo is left as it was.
                prop.TerrainRendererInfo = new RendererInfo();
                prop.TerrainRendererInfo.LightmapIndex = t.lightmapIndex;
                prop.TerrainRendererInfo.LightmapOffsetScale = t.lightmapScaleOffset;
            }
        }
    }

    /// <summary>
    /// Serializable bundle of scene lighting values, filled in the Inspector for Setting or built
    /// at runtime by ReadSettings.
    /// </summary>
    [System.Serializable]
    public class SettingProperty
    {
        [SerializeField] public Material Skybox;

        [SerializeField] public UnityEngine.LightmapsMode Mode;

        [SerializeField] public Texture2D[] LightmapsColor;

        [SerializeField] public Texture2D[] LightmapsDir;

        [SerializeField] public Texture2D[] ShadowMask;

        [SerializeField] public UnityEngine.LightProbes Probes;

        [SerializeField] public Color AmbientColor;

        [SerializeField] public UnityEngine.Rendering.AmbientMode AmbientMode;

        [SerializeField] public Color SkyColor;

        [SerializeField] public Color EquatorColor;

        [SerializeField] public Color GroundColor;

        [SerializeField] public bool UseFog;

        [SerializeField] public Color FogColor;

        /// <summary>
        /// A new instance defaults to linear fog.
        /// </summary>
        [SerializeField] public FogMode FogMode = FogMode.Linear;

        [SerializeField] public float FogDensity;

        [SerializeField] public float LinearFogStartDistance;

        /// <summary>
        /// Default linear fog end distance for a new instance.
        /// </summary>
        [SerializeField] public float LinearFogEndDistance = 300;

        /// <summary>
        /// Renderer references paired with their lightmap index and scale-offset; ApplyConfig
        /// writes the values back to these exact renderers.
        /// </summary>
        [SerializeField] public RendererInfo[] RendererInfos;

        [SerializeField] public RendererInfo TerrainRendererInfo;
    }
}
