// Stand-in for the Unity engine: the video player (no video: its clip is a blank placeholder of length 0).
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        // The clip, of length 0, is at its end in the frame after the one it started in.
        public void Play()
        {
            new ClipEnd { Player = this, StartFrame = Time.frameCount }.Queue();
        }

        sealed class ClipEnd : AsyncOperation
        {
            public VideoPlayer Player;
            public int StartFrame;

            internal override bool Poll()
            {
                if (Time.frameCount <= StartFrame)
                {
                    return false;
                }
                if (Player.loopPointReached != null)
                {
                    Player.loopPointReached(Player);
                }
                return true;
            }
        }
    }
}
