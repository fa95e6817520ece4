using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.Human
{
    /// <summary>
    /// Loads the current robot's model (Role table ModelPath under AssetDefine.GundamPath) when
    /// the login procedure asks for it, puts a HumanAnimatorController on it, and reports back
    /// with EventID.LoadHumanMeshFinish.
    /// </summary>
    public class HumanMeshLoader : MonoBehaviour
    {
        private GameObject m_Human;
        private string m_AssetPath;

        private void OnEnable()
        {
            GameEntry.Event.Subscribe(EventID.LoadHumanMesh, OnLoadHumanMesh);
        }

        private void OnDisable()
        {
            GameEntry.Event.Unsubscribe(EventID.LoadHumanMesh, OnLoadHumanMesh);
        }

        private void OnLoadHumanMesh(object sender, GameEventArgs eventArgs)
        {
            var role = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            var roleTable = role != null ? GameEntry.Table.Role[role.Id] : null;
            if (roleTable == null)
            {
                GameEntry.Logger.Error("当前角色模型不存在");
                return;
            }

            var assetPath = string.Format(AssetDefine.GundamPath, roleTable.ModelPath);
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

            if (m_Human != null)
            {
                Destroy(m_Human);
                GameEntry.Resource.UnloadAsset(m_AssetPath);
            }

            int roleId = (int)userData;
            m_Human = Instantiate(prefab, transform);
            m_AssetPath = string.Format(AssetDefine.GundamPath, GameEntry.Table.Role[roleId].ModelPath);
            m_Human.GetOrAddComponent<HumanAnimatorController>().Init(roleId, 1);
            GameEntry.Event.Fire(this, EventID.LoadHumanMeshFinish);
        }
    }
}
