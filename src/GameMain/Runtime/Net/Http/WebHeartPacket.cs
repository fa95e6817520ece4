/*
 * Sends a heartbeat POST and turns its JSON reply into events. Every top-level value that is a
 * JSON object is read as a packet with ErrorID, MessageID and Message. A success packet becomes an
 * HTTPMSG event and any other code an HTTPFatal event. HTTPRecvHeart fires after parsing.
 */
using System;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime.Net.Http
{
    public class WebHeartPacket : Framework.Runtime.Net.Web.Packet
    {
        public WebHeartPacket() : base()
        {
        }

        /// <summary>
        /// The address is the caller's; the message is posted as the form body with a TimeOut in
        /// seconds. A heartbeat finishes on its first answer, so it is never retried.
        /// </summary>
        public void Init(string webUrl, string sendMsg, object userData)
        {
            GameEntry.Logger.Debug(sendMsg);
            WebUrl = webUrl;
            Method = "POST";
            SendMsg = sendMsg;
            UserData = userData;
            TimeOut = 10;
            IsHerat = true;
        }

        public override void Finish(string data)
        {
            base.Finish(data);
            ParseData(data);

            // Fires even when the reply was empty or not JSON and no packet events were raised.
            GameEntry.Event.Fire(this, NetEvent.HTTPRecvHeart);
        }

        private void ParseData(string jsonStr)
        {
            if (string.IsNullOrEmpty(jsonStr))
                return;

            if (!Utility.Common.IsJson(jsonStr))
                return;

            Newtonsoft.Json.Linq.JObject jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jsonStr);
            if (jsonData == null || jsonData.Type != Newtonsoft.Json.Linq.JTokenType.Object)
                return;

            // Top-level values that are not JSON objects become null and are skipped in
            // ParsePacket.
            foreach (var item in jsonData)
            {
                ParsePacket(item.Value as Newtonsoft.Json.Linq.JObject);
            }
        }

        private void ParsePacket(Newtonsoft.Json.Linq.JObject jsonData)
        {
            if (jsonData == null)
                return;
            int code = jsonData.GetInt("ErrorID");
            if (code == (int)HttpErrorCode.Success)
            {
                EHttpMsgId eMsgId = jsonData.GetEnum<EHttpMsgId>("MessageID");
                var message = jsonData.GetValue("Message") as Newtonsoft.Json.Linq.JObject;
                GameEntry.Event.Fire(this, NetEvent.HTTPMSG, eMsgId, message);
            }
            else
            {
                // The failure event carries the ErrorID and the UserData passed to Init.
                GameEntry.Event.Fire(this, NetEvent.HTTPFatal, code, UserData);
            }
        }
    }
}
