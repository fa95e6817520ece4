/*
 * Inspector-filled list of shaders kept referenced by a scene object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime.Base.Component
{
    public class ShaderComponent : MonoBehaviour
    {
        public List<Shader> ShaderList = new List<Shader>();
    }
}
