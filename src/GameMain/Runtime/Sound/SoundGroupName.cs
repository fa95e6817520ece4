/*
 * Group names shared by configuration and code; SoundGroupAgent compares against Music to find the
 * music group.
 */
namespace GameMain.Runtime.Sound
{
    public class SoundGroupName
    {
        public const string Music = "Music";
        public const string Sound = "Sound";
        public const string UISound = "UISound";
    }
}
