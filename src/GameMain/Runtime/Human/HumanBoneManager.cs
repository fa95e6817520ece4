/*
 * Looks up bone transforms by GameObject name from a serialized list, building the name map once,
 * on Awake or on the first lookup if that comes earlier.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime.Human
{
    public class HumanBoneManager : MonoBehaviour
    {
        [SerializeField] private Transform m_BoneRoot;
        [SerializeField] private Transform[] m_BoneNodes;

        private Dictionary<string, Transform> m_BoneMap;

        private void Awake()
        {
            ParseBone();
        }

        public Transform GetBoneByName(string boneName)
        {
            if (null == m_BoneMap)
            {
                ParseBone();
            }

            Transform bone = null;
            m_BoneMap.TryGetValue(boneName, out bone);
            return bone;
        }

        public Transform[] GetBonesByNames(string[] boneNames)
        {
            // Null or empty input gives an empty array; a name with no bone leaves null at its
            // index.
            if (boneNames == null || boneNames.Length < 1)
            {
                return new Transform[0];
            }

            var bones = new Transform[boneNames.Length];
            for (int i = 0, len = boneNames.Length; i < len; i++)
            {
                bones[i] = GetBoneByName(boneNames[i]);
            }

            return bones;
        }

        private void ParseBone()
        {
            if (null != m_BoneMap)
            {
                return;
            }

            m_BoneMap = new Dictionary<string, Transform>();
            for (int i = 0, len = m_BoneNodes.Length; i < len; i++)
            {
                // Dictionary.Add throws if two listed bones share a name.
                m_BoneMap.Add(m_BoneNodes[i].name, m_BoneNodes[i]);
            }
        }
    }
}
