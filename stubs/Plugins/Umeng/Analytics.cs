// Stand-in for the Umeng analytics SDK: there is no analytics service here, so every call is accepted and
// nothing is recorded or sent.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void SetLogEnabled(bool value)
        {
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
        }

        public static void onPause()
        {
        }

        public static void onResume()
        {
        }

        public static void onKillProcess()
        {
        }
    }
}
