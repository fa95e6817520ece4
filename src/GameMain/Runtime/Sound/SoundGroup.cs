using System;

namespace GameMain.Runtime.Sound
{
    /// <summary>
    /// One sound group set on SoundComponent: its name (see SoundGroupName), how many sounds it
    /// plays at once, and its volume and mute.
    /// </summary>
    [Serializable]
    public class SoundGroup
    {
        public string Name;
        public int AgentHelperCount = 1;
        public float Volume = 1f;
        public bool Mute;
    }
}
