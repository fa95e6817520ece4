/*
 * At Start, merges every SkinnedMeshRenderer under this object into one SkinnedMeshRenderer on
 * this object. Each submesh of each source becomes a CombineInstance, and each source's bones are
 * appended in the same renderer order. The result gets a copy of the first renderer's shared
 * material. Source renderers on child objects are deactivated so that only the combined mesh
 * draws, and the time taken is logged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime.Human
{
    public class HumanCombineMesher : MonoBehaviour
    {
        void Start() {
            Combine(transform);
        }



        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        /// <summary>
        /// Merges objects and their children that have SkinnedMeshRenderer components into one object.
        /// </summary>
        /// <param name="root">The topmost parent of the objects to be merged</param>
        /// <returns>The root that was passed in</returns>
        Transform Combine(Transform root) {
            float startTime = Time.realtimeSinceStartup;
            Material newMaterial = null;
            List<Transform> newBones = new List<Transform>();
            List<Texture2D> textures = new List<Texture2D>();
            List<CombineInstance> combineInstances = new List<CombineInstance>();
            Transform[] children = root.GetComponentsInChildren<Transform>();
            int totalTextureWidth = 0;
            int totalTextureHeight = 0;
            int totalUVLength = 0;
            List<Vector2[]> allUV = new List<Vector2[]>();
            SkinnedMeshRenderer[] meshes = root.GetComponentsInChildren<SkinnedMeshRenderer>();
            // GetComponentsInChildren includes the root itself, so a renderer already on this
            // object is merged too but is not deactivated.
            foreach (SkinnedMeshRenderer smr in meshes) {
                if (newMaterial == null) {
                    // Instantiate makes a copy, so later changes to the combined material leave
                    // the source material unchanged.
                    newMaterial = GameObject.Instantiate(smr.sharedMaterial);
                }
                for (int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++) {
                    CombineInstance ci;
                    ci = new CombineInstance();
                    ci.mesh = smr.sharedMesh;
                    ci.subMeshIndex = sub;
                    ci.transform = smr.transform.localToWorldMatrix;
                    combineInstances.Add(ci);
                }
                allUV.Add(smr.sharedMesh.uv);
                totalUVLength += smr.sharedMesh.uv.Length;

                if (smr.material.mainTexture != null) {
                    Renderer renderer = smr.GetComponent<Renderer>();
                    textures.Add(renderer.material.mainTexture as Texture2D);
                    totalTextureWidth += renderer.material.mainTexture.width;
                    totalTextureHeight += renderer.material.mainTexture.height;
                }
                foreach (Transform bone in smr.bones) {
                    newBones.Add(bone);
                }
                // The root stays active because it receives the combined renderer.
                if (smr.gameObject != root.gameObject) {
                    smr.gameObject.SetActive(false);
                }
            }

            // 3.Combine Mesh
            GameObject go = transform.gameObject;
            SkinnedMeshRenderer combinedRenderer = go.GetComponent<SkinnedMeshRenderer>();
            if (combinedRenderer == null) {
                combinedRenderer = go.AddComponent<SkinnedMeshRenderer>();
            }
            combinedRenderer.sharedMesh = new Mesh();
            // mergeSubMeshes true yields a single submesh for the single material, and useMatrices
            // false means the matrices set on each instance are ignored, so vertices keep their
            // own mesh space.
            combinedRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, false);
            // Bones are listed in renderer order, so each source's bones follow those of the
            // renderers before it.
            combinedRenderer.bones = newBones.ToArray();

            combinedRenderer.material = newMaterial;
            
            Debug.Log("combine mesh takes : " + ((Time.realtimeSinceStartup - startTime) * 1000) + "ms");
            return root;
        }

        /// <summary>
        /// Returns the smallest power of two above value, capped at 1024: 300 gives 512, and 2000
        /// gives 1024.
        /// </summary>
        public int Get2Pow(int value) {
            int power = 1;
            // Doubling at most ten times is what caps the result at 1024.
            for (int i = 0; i < 10; i++) {
                power *= 2;
                if (power > value) {
                    break;
                }
            }
            return power;
        }
    }
}
