/*
 * Builds scene instances by reflection from the Inspector type names during Awake, registers them
 * with the scene service and starts the configured entrance scene. Types that cannot be found or
 * created are logged and leave a null slot in the registered array. If the entrance name matches
 * no created scene, neither registration nor start happens.
 */
using System;
using Framework.Runtime.Scene;
using UnityEngine;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// 场景组件。
    /// </summary>
    [DisallowMultipleComponent]
    public class SceneComponent : MonoBehaviour
    {
        [SerializeField] private string[] m_AvailableSceneTypeNames;

        [SerializeField] private string m_EntranceSceneTypeName;

        private SceneBase m_EntranceScene;

        /// <summary>
        /// 获取当前场景。
        /// </summary>
        public SceneBase CurrentScene
        {
            get
            {
                return GameEntry.Scene.CurrentScene;
            }
        }

        private void Awake()
        {
            SceneBase[] Scenes = new SceneBase[m_AvailableSceneTypeNames.Length];
            for (int i = 0; i < m_AvailableSceneTypeNames.Length; i++)
            {
                Type SceneType = Utility.Assembly.GetType(m_AvailableSceneTypeNames[i]);
                if (SceneType == null)
                {
                    GameEntry.Logger.Error("Can not find Scene type '{0}'.", m_AvailableSceneTypeNames[i]);
                    continue;
                }

                // Activator.CreateInstance needs a public parameterless constructor; a type that
                // is not a SceneBase throws on the cast.
                Scenes[i] = (SceneBase)Activator.CreateInstance(SceneType);
                if (Scenes[i] == null)
                {
                    GameEntry.Logger.Error("Can not create Scene instance '{0}'.", m_AvailableSceneTypeNames[i]);
                    continue;
                }

                // Matching uses exact string equality with the configured entrance name.
                if (m_EntranceSceneTypeName == m_AvailableSceneTypeNames[i])
                {
                    m_EntranceScene = Scenes[i];
                }
            }

            if (m_EntranceScene == null)
            {
                GameEntry.Logger.Error("Entrance Scene is invalid.");
                return;
            }

            GameEntry.Scene.Initialize(Scenes);
            // Start takes the entrance scene's Id, so the scenes must be registered by Initialize
            // first.
            GameEntry.Scene.Start(m_EntranceScene.Id);
        }
    }
}
