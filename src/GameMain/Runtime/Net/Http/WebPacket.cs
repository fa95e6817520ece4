using GameMain.Runtime.Net.Http;

namespace GameMain.Runtime.Net.Http
{
    public class WebPacket : Framework.Runtime.Net.Web.Packet
    {
        public WebPacket() : base()
        {
        }

        /// <summary>
        /// The address is the caller's; the message is posted as the form body and tried up to
        /// three times, each with a TimeOut in seconds.
        /// </summary>
        public void Init(string webUrl, string sendMsg, bool showLoading, object userData)
        { 
            GameEntry.Logger.Debug(sendMsg);
            WebUrl = webUrl;
            Method = "POST";
            SendMsg = sendMsg;
            ShowLoading = showLoading;
            UserData = userData;
            TimeOut = 10;
            MaxConnect = 3;
        }

        public override void Finish(string data)
        {
            base.Finish(data);
            ParseData(data);
        }

        /// <summary>
        /// Only checks that the reply is non-empty JSON and reports an error event otherwise. A
        /// valid body fires no event here.
        /// </summary>
        private void ParseData(string jsonStr)
        {
            if (string.IsNullOrEmpty(jsonStr))
            {
                GameEntry.Event.Fire(this, NetEvent.HTTPError, "消息包发送失败");
                return;
            }

            if (!Utility.Common.IsJson(jsonStr))
            {
                GameEntry.Event.Fire(this, NetEvent.HTTPError, "消息包错误");
                return;
            }
        }

        private void ParsePacket(Newtonsoft.Json.Linq.JObject jsonData)
        {
        }

    }
}
