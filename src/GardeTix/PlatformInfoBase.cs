/*
 * Base message object for requests sent to the platform layer. It holds a channel, a numeric
 * message ID and a method name, plus a string dictionary of extra fields. Subclasses fix the
 * message ID in their constructors and add fields. ToJsonString folds the three header values into
 * the dictionary and serialises it with JsonUtils.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class PlatformInfoBase
    {
        private int msg_channel;
        /// <summary>
        /// -1 marks a message whose ID was never set; derived constructors overwrite it.
        /// </summary>
        private int msg_id = -1;
        private string msg_method = string.Empty;
        protected Dictionary<string, string> m_message = new Dictionary<string, string>();

        public PlatformInfoBase() { }


        public void SetMsgChannel(EPlatformChannel chan)
        {
            msg_channel = (int)chan;
        }

        public EPlatformChannel GetMsgChannel()
        {
            return (EPlatformChannel)msg_channel;
        }

        public void SetMsgID(EPlatformMsgID msgId)
        {
            msg_id = (int)msgId;
        }

        public EPlatformMsgID GetMsgID() {
            return (EPlatformMsgID)msg_id;
        }

        public void SetMsgMethod(string method)
        {
            msg_method = method;
        }

        public string GetMsgMethod() {
            return msg_method;
        }

        public virtual void AddMessage(string key, string value)
        {
            if (m_message.ContainsKey(key))
            {
                // The three header keys are rewritten on every ToJsonString, so repeats of them
                // are expected and not logged; any other duplicate is logged but still overwritten
                // with the new value.
                if (!key.Equals("msg_channel") && !key.Equals("msg_id") && !key.Equals("msg_method"))
                {
                    Debug.LogError("repeat key:" + key);
                }
                m_message[key] = value;
            }
            else
            {
                m_message.Add(key, value);
            }
        }

        /// <summary>
        /// Also removes the header keys, but ToJsonString adds them back before serialising.
        /// </summary>
        public virtual void ClearMessage()
        {
            m_message.Clear();
        }

        public virtual string ToJsonString()
        {
            // Writes into m_message itself, so the header stays in the dictionary after
            // serialising. For example, after SetMsgID with an ID whose integer value is 3, the
            // output holds "msg_id":"3".
            AddMessage("msg_channel", msg_channel.ToString());
            AddMessage("msg_id", msg_id.ToString());
            AddMessage("msg_method", msg_method);
            return JsonUtils.ToJson(m_message);
        }
    }
}
