/*
 * Shader kinds numbered from Standard at zero, and mask offset directions.
 */
namespace QFX.MFX
{
    public enum MfxShaderType
    {
        Standard = 0,
        StandardSpecular,
        StandardTransparent,
        Unlit
    }

    public enum MaskOffsetDirection
    {
        Forward,
        Backward
    }
}
