/*
 * Describes one device entry whose fields are filled by Unity serialization. The fields are
 * exposed only through read-only properties, so other code cannot change them at runtime.
 */
using System;
using UnityEngine;

namespace GameMain.Runtime;

[Serializable]
public class DeviceModel
{
    [SerializeField]
    private string m_DeviceName;

    [SerializeField]
    private string m_GPUName;

    [SerializeField]
    private string m_CPUName;

    [SerializeField]
    private EPixelType m_PixelType;

    [SerializeField]
    private bool m_IsBloom;

    public string DeviceName => m_DeviceName;

    public string CPUName => m_CPUName;

    public string GPUName => m_GPUName;

    public EPixelType PixelType => m_PixelType;

    public bool IsBloom => m_IsBloom;
}
