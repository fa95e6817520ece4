/*
 * Passes the Inspector list of model type names to the model service during Awake.
 */
using UnityEngine;

namespace GameMain.Runtime.Base.Component
{
    /// <summary>
    /// Model组件。
    /// </summary>
    public class ModelComponent : MonoBehaviour
    {
        [SerializeField] private string[] m_AvailableModelTypeNames;

        private void Awake() { GameEntry.Model.Initialize(m_AvailableModelTypeNames); }
    }
}
