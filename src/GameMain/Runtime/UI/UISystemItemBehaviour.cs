/*
 * A selectable tab for one system: it shows the system's localized name and an icon loaded
 * asynchronously from the owning role's atlas. When selected it fires ShowSystemParts with the
 * system id and a part index. ShowUI stores the data and starts the atlas load; HideUI clears the
 * data and releases the atlas. LoadAtlasFinish discards any result that no longer matches the
 * current path or data.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace GameMain.Runtime.UI
{
    public class UISystemItemBehaviour : UIBehaviour, IPointSelect
    {
        protected Text m_SystemText { get; private set; }
        protected Image m_SystemImage { get; private set; }
        protected Toggle m_SelectToggle { get; private set; }
        public SystemData m_SystemData { get; private set; }

        private string m_AssetPath;
        protected override void OnInit()
        {
            base.OnInit();
            Utility.UGUIAPI.SetToggle(m_SelectToggle, false);
        }

        public void ShowUI(SystemData systemData)
        {
            m_SystemData = systemData;
            // Null data logs an error and returns without activating the tab, leaving its active
            // state and atlas as they were.
            if (null == m_SystemData)
            {
                GameEntry.Logger.Error("系统数据无效");
                return;
            }

            Utility.UnityAPI.SetActive(baseWindow, true);
            Utility.UGUIAPI.SetLanguage(m_SystemText, m_SystemData.GetSystemName());
            // The atlas is chosen by the role that owns the system. If the table has no such role,
            // the path keeps its earlier value.
            var role = GameEntry.Table.Role[m_SystemData.RoleId];
            if (null != role)
            {
                m_AssetPath = Utility.TextAPI.Format("Atlas/{0}.spriteatlas", role.AtlasPath);
            }
            GameEntry.Resource.LoadAsset(m_AssetPath, typeof(SpriteAtlas), m_AssetPath, LoadAtlasFinish);
        }

        public void HideUI()
        {
            // Data and path are cleared so a load still in flight gets released by LoadAtlasFinish
            // instead of being applied.
            m_SystemData = null;
            Utility.UnityAPI.SetActive(baseWindow, false);
            if (!string.IsNullOrEmpty(m_AssetPath))
            {
                GameEntry.Resource.UnloadAsset(m_AssetPath);
            }
            m_AssetPath = null;
        }

        public void SetToggle(bool value)
        {
            if (value)
            {
                if (!m_SelectToggle.isOn)
                {
                    Utility.UGUIAPI.SetToggle(m_SelectToggle, true);
                    Utility.UGUIAPI.SetButtonEnabled(m_SelectToggle, false);//按钮上的Toggle和ToggleGroup交互有冲突，暂时禁用Toggle
                }

                // Fires even when the toggle is already on, opening part 0 by default.
                GameEntry.Event.Fire(this, UIEvent.ShowSystemParts, m_SystemData.Id, 0);
            }
            else
            {
                Utility.UGUIAPI.SetToggle(m_SelectToggle, false);
            }
        }

        /// <summary>
        /// Same as SetToggle(bool) but names the part to open: partIndex 2 fires ShowSystemParts
        /// with this system's id and 2.
        /// </summary>
        public void SetToggle(bool value, int partIndex)
        {
            if (value)
            {
                if (!m_SelectToggle.isOn)
                {
                    Utility.UGUIAPI.SetToggle(m_SelectToggle, true);
                    Utility.UGUIAPI.SetButtonEnabled(m_SelectToggle, false);//按钮上的Toggle和ToggleGroup交互有冲突，暂时禁用Toggle
                }

                GameEntry.Event.Fire(this, UIEvent.ShowSystemParts, m_SystemData.Id, partIndex);
            }
            else
            {
                Utility.UGUIAPI.SetToggle(m_SelectToggle, false);
            }
        }

        public void SetToggleGroup(ToggleGroup toggleGroup)
        {
            m_SelectToggle.group = toggleGroup;
        }

        private void OnSelectToggle(bool isSelected)
        {
            if (isSelected)
            {
                // A user selection always opens part 0.
                GameEntry.Event.Fire(this, UIEvent.ShowSystemParts, m_SystemData.Id, 0);
            }
        }

        private void LoadAtlasFinish(object asset, object userData)
        {
            var atlas = asset as SpriteAtlas;
            var path = userData as string;
            // Failed, stale and orphaned loads are all released. Comparing the user-data path with
            // m_AssetPath stops an older load for another role from setting this tab's icon.
            if (null == atlas || path != m_AssetPath || null == m_SystemData)
            {
                GameEntry.Resource.UnloadAsset(path);
                return;
            }

            var sprite = atlas.GetSprite(m_SystemData.GetSystemIcon());
            Utility.UGUIAPI.SetImage(m_SystemImage, sprite );
        }

        #region Widget Region

        protected override void InitWidget()
        {
            base.InitWidget();
            m_SystemText = baseBridge.Texts[0];
            m_SystemImage = baseBridge.Images[0];
            m_SelectToggle = baseBridge.Toggles[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_SystemText = null;
            m_SystemImage = null;
            m_SelectToggle = null;
        }

        #endregion

        public void OnSelect(GameObject toggle, bool isSelected)
        {
            // Reacts only to this tab's own toggle, and only turning it on fires the event.
            if (toggle == m_SelectToggle.gameObject)
            {
                OnSelectToggle(isSelected);
            }
        }
    }
}
