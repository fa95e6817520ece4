/*
 * Pixel tiers whose values equal the numbers in their names, plus quality levels and the Bloom
 * quality parameter.
 */
namespace GameMain.Runtime
{
    public enum EPixelType
    {
        None = 0,
        For_640P = 640,
        For_720P = 720,
        For_840P = 840,
        For_960P = 960,
        For_1080P = 1080,
    }
    
    public enum EQualityLevel
    {
        None,
        One,
        Two,
    }

    public enum EQualityParam
    {
        None,
        Bloom,
    }
}
