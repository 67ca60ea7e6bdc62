/*
 * Holds an outgoing message with its id, send status, error text and creation time. It also
 * defines the three status codes and helpers to create a message and change its status.
 */
using System;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace Rain
{
    //消息发送队列
    public class MessageOut
    {
        public int MsgID;
        public object Msg;
        public int Status;
        public string ErrMsg;
        public DateTime TimeStamp;

        public MessageOut(object cmd,int id)
        {
            this.MsgID = id;
            this.Msg = cmd;
            this.Status = MessageStatus.MSG_UNSEND;
            this.TimeStamp = DateTime.Now;
            this.ErrMsg = null;
        }
    }

    public static class MessageStatus
    {
        public const int MSG_UNSEND = 0;
        public const int MSG_SENDED = 1;
        public const int MSG_ERR = 2;

        public static MessageOut CreateMessage(object msg,int id)
        {
            return new MessageOut(msg,id);
        }

        public static void ChangeStatus(MessageOut ms, int status, string errMsg = null)
        {
            // Only codes 0 to 2 are accepted, so a status of 3 or -1 leaves the message unchanged;
            // an empty errMsg keeps any earlier error text.
            if(status>-1&& status<3)
            {
                ms.Status = status;
                if (!string.IsNullOrEmpty(errMsg))
                    ms.ErrMsg = errMsg;
            } 
        }
    }
}
