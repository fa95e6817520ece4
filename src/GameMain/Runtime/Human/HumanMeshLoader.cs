/*
 * Keeps one spawned robot model as a child and replaces it when a load completes. All three
 * subscribed events lead to OnLoadHumanMesh, which starts an asynchronous load tagged with the
 * role id. LoadHumanFinish swaps the old instance for the new one and unloads the old asset.
 * m_Human, m_AssetPath and m_RoleId together describe the model currently shown.
 */
using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.Human
{
    /// <summary>
    /// Loads the current robot's model (Role table ModelPath under AssetDefine.GundamPath) when
    /// the login procedure asks for it, and again when the player switches or unlocks a robot;
    /// puts a HumanAnimatorController on it, and reports back with EventID.LoadHumanMeshFinish.
    /// </summary>
    public class HumanMeshLoader : MonoBehaviour
    {
        private GameObject m_Human;
        private string m_AssetPath;
        /// <summary>
        /// Starts at 0 and is set only once a model has been spawned.
        /// </summary>
        private int m_RoleId;

        private void OnEnable()
        {
            GameEntry.Event.Subscribe(EventID.LoadHumanMesh, OnLoadHumanMesh);
            GameEntry.Event.Subscribe(UIEvent.RefreshRole, OnCurrentRoleChange);
            GameEntry.Event.Subscribe(UIEvent.RoleUnlockSuccess, OnCurrentRoleChange);
        }

        private void OnDisable()
        {
            GameEntry.Event.Unsubscribe(EventID.LoadHumanMesh, OnLoadHumanMesh);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshRole, OnCurrentRoleChange);
            GameEntry.Event.Unsubscribe(UIEvent.RoleUnlockSuccess, OnCurrentRoleChange);
        }

        private void OnCurrentRoleChange(object sender, GameEventArgs eventArgs)
        {
            var role = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            // Role change events reload only when the current role differs from the one shown, so
            // reselecting the same robot loads nothing.
            if (role != null && role.Id != m_RoleId)
            {
                OnLoadHumanMesh(sender, eventArgs);
            }
        }

        private void OnLoadHumanMesh(object sender, GameEventArgs eventArgs)
        {
            var role = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            // A missing current role and a missing Role table row both end in the same error log,
            // with no load started.
            var roleTable = role != null ? GameEntry.Table.Role[role.Id] : null;
            if (roleTable == null)
            {
                GameEntry.Logger.Error("当前角色模型不存在");
                return;
            }

            var assetPath = string.Format(AssetDefine.GundamPath, roleTable.ModelPath);
            // The role id travels as userData, so the finish callback builds the model for the
            // role that was asked for, even if the current role has changed since.
            GameEntry.Resource.LoadAsset(assetPath, role.Id, LoadHumanFinish);
        }

        private void LoadHumanFinish(object asset, object userData)
        {
            var prefab = asset as GameObject;
            if (prefab == null)
            {
                GameEntry.Logger.Error("角色模型加载失败");
                return;
            }

            // The old model is torn down only after the new prefab has arrived, so a failed load
            // leaves the previous robot in place.
            if (m_Human != null)
            {
                Destroy(m_Human);
                GameEntry.Resource.UnloadAsset(m_AssetPath);
            }

            // Unboxes the id set in OnLoadHumanMesh. m_AssetPath is rebuilt from that id with the
            // same format, so the next swap unloads the path that was actually loaded.
            int roleId = (int)userData;
            m_RoleId = roleId;
            m_Human = Instantiate(prefab, transform);
            m_AssetPath = string.Format(AssetDefine.GundamPath, GameEntry.Table.Role[roleId].ModelPath);
            // GetOrAddComponent reuses a controller the prefab already carries instead of adding a
            // second one.
            m_Human.GetOrAddComponent<HumanAnimatorController>().Init(roleId, 1);
            GameEntry.Event.Fire(this, EventID.LoadHumanMeshFinish);
        }
    }
}
