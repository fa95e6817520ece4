/*
 * Runs one TCP client connection as a state machine driven by the caller's Update calls. Connect
 * sets DNSQuery, and Update then starts the DNS lookup, the connect and the receive loop in turn.
 * Each async callback moves the state forward on whatever thread it runs on. Received bytes are
 * framed, decrypted and made into packets in the receive callback, then executed in Update.
 * Outgoing packets queue in SendPacket and go out as batches built with
 * RingOutputStream.WritePacket, one batch in flight at a time. Callbacks report failure through
 * m_ErrorCode, which Update turns into closing the socket and calling the failed callback.
 */
using Framework.Runtime;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Framework.Runtime.Net.Tcp
{
    public class SocketClient
    {
        string m_HostIP;
        int m_HostPort;
        Socket m_Socket;
        IPEndPoint m_RemoteEP;
        /// <summary>
        /// This array holds one send batch; BeginSend replaces it with a larger array when a batch
        /// outgrows it.
        /// </summary>
        byte[] m_SendBuffer = new byte[TcpConfig.PACKET_MAX_LENGTH];
        byte[] m_RecvBuffer = new byte[TcpConfig.RECV_BUFFER_SIZE];
        byte[] m_HeadBuffer = new byte [TcpConfig.PACKET_HEADER_SIZE];
        int m_CurConnect;
        int m_MaxConnect;

        /// <summary>
        /// m_RecvStream keeps received bytes until a whole frame is present; m_ParseStream holds
        /// one decrypted body while its packet reads it.
        /// </summary>
        RingInputStream m_RecvStream = new RingInputStream();
        RingInputStream m_ParseStream = new RingInputStream();
        RingOutputStream m_SendStream = new RingOutputStream();

        /// <summary>
        /// Packets parsed in the receive callback collect here, so the lock on m_RecvPacket is
        /// taken once per receive rather than once per packet.
        /// </summary>
        List<Packet> m_RecvCache = new List<Packet>();
        Queue<Packet> m_RecvPacket = new Queue<Packet>();
        Queue<Packet> m_SendPackets = new Queue<Packet>();

        NetStatus m_Status;
        ErrorCode m_ErrorCode;
        /// <summary>
        /// This flag is true while a send is in flight, so BeginSend never runs twice over
        /// m_SendStream and m_SendBuffer.
        /// </summary>
        bool IsSendPacket;

        Action SuccessCallback;
        Action<int> FailedCallback;

        public SocketClient()
        { 
        }

        public void Init(Action success, Action<int> failed)
        {
            SuccessCallback = success;
            FailedCallback = failed;

            m_MaxConnect = 3;
            // These are starting capacities; each stream grows in 1024-byte steps when a write
            // would fill it.
            m_SendStream.Init(1400);
            m_RecvStream.Init(1400);
            m_ParseStream.Init(1400);
        }

        public void Connect(string hostIP, int port)
        {
            m_HostIP = hostIP;
            m_HostPort = port;
            // Only the state is set here; the lookup starts on the next Update.
            m_Status = NetStatus.DNSQuery;
            m_ErrorCode = ErrorCode.None;
            // Each connection starts the packet cipher afresh.
            Crypt.initData();
        }

        public void SendPacket(Packet packet)
        {
            lock (m_SendPackets)
            {
                m_SendPackets.Enqueue(packet);
            }

            // Before the connection is up the packet waits in the queue; OnNetwork sends it.
            if (!IsSendPacket && m_Status == NetStatus.Network)
            {
                BeginSend();
            }
        }

        public void Update()
        {
            switch (m_Status)
            {
                // The Wait, None and Close states match no case, so while an async step is pending
                // Update only drains packets and reports errors.
                case NetStatus.DNSQuery:
                    BeginGetHostAddress();
                    break;
                case NetStatus.Connect:
                    BeginConnect();
                    break;
                case NetStatus.Connected:
                    OnConnected();
                    break;
                case NetStatus.Network:
                    OnNetwork();
                    break;
            }

            // Received packets run on the caller's thread, in the order they arrived.
            lock (m_RecvPacket)
            {
                while (m_RecvPacket.Count > 0)
                {
                    m_RecvPacket.Dequeue().Execute();
                }
            }

            ReportError();
        }

        public void Close()
        {
            // Setting Close directly makes SetNetStatus ignore every later change, so callbacks
            // that finish afterwards cannot restart the connection; only Clear and Connect set the
            // state again.
            m_Status = NetStatus.Close;
            CloseSocket();
        }

        public void Clear()
        {
            // Unsent and unexecuted packets are dropped, but the callbacks from Init are kept.
            m_HostIP = null;
            m_HostPort = 0;

            CloseSocket();
            m_RemoteEP = null;

            m_CurConnect = 0;
            m_Status = NetStatus.None;

            m_RecvStream.Clear();
            m_ParseStream.Clear();
            m_SendStream.Clear();
            m_SendPackets.Clear();
            m_RecvCache.Clear();
            m_RecvPacket.Clear();

            IsSendPacket = false;
        }

        void BeginGetHostAddress()
        {
            // Wait is set before the async call so later Updates do not start a second lookup; the
            // callback moves the state on to Connect.
            SetNetStatus(NetStatus.Wait);
            GameEntry.Logger.Debug("查询与主机名相关联的IP {0}!", m_HostIP);
            try
            {
                Dns.BeginGetHostAddresses(m_HostIP, new AsyncCallback(EndGetHostAddress), null);
            }catch(Exception ex)
            {
                m_ErrorCode = ErrorCode.BeginGetHostAddressError;
                GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
            }            
        }

        void EndGetHostAddress(System.IAsyncResult asyncResult)
        {
            IPAddress[] adds = null;
            
            try
            {
                adds = Dns.EndGetHostAddresses(asyncResult);
            }catch(Exception ex)
            {
                m_ErrorCode = ErrorCode.EndGetHostAddressesError;
                GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
                return;
            }

            // Only the first address returned is used.
            if (AddressFamily.InterNetworkV6 == adds[0].AddressFamily)
                GameEntry.Logger.Debug("Connect InterNetworkV6");
            else
                GameEntry.Logger.Debug("Connect InterNetworkV4");

            m_CurConnect = 0;
            m_RemoteEP = new IPEndPoint(adds[0], m_HostPort);
            SetNetStatus(NetStatus.Connect);
        }

        void BeginConnect()
        {
            SetNetStatus(NetStatus.Wait);
            GameEntry.Logger.Debug("连接游戏服务器!");

            // The socket takes the resolved address's family, so an IPv6 result gets an IPv6
            // socket. NoDelay turns off Nagle batching, so small packets go out at once.
            m_Socket = new Socket(m_RemoteEP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            m_Socket.NoDelay = true;

            try
            {
                m_Socket.BeginConnect(m_RemoteEP, new AsyncCallback(EndConnect), null);
            }catch(Exception ex)
            {
                m_ErrorCode = ErrorCode.BeginConnectError;
                GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
            }
        }
        
        void EndConnect(IAsyncResult asyncResult)
        {
            try
            {
                m_Socket.EndConnect(asyncResult);
            }catch(Exception ex)
            {
                m_ErrorCode = ErrorCode.EndConnectError;
                GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
                return;
            }

            m_CurConnect = 0;
            // Connected is handled in Update, so SuccessCallback runs on the caller's thread, not
            // on this callback's thread.
            SetNetStatus(NetStatus.Connected);
        }

        void OnConnected()
        {
            m_CurConnect = 0;
            SetNetStatus(NetStatus.Network);
            if (SuccessCallback != null)
            {
                SuccessCallback();
            }
            // This starts the receive loop: each EndRecevice re-arms it until the socket fails or
            // closes.
            BeginRecevice();
        }

        void BeginRecevice()
        {           
            try
            {
                m_Socket.BeginReceive(m_RecvBuffer, 0, m_RecvBuffer.Length, SocketFlags.None, new AsyncCallback(EndRecevice), null);
            }catch(Exception ex)
            {
                m_ErrorCode = ErrorCode.BeginReceiveError;
                GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
            }
        }
        
        void EndRecevice(IAsyncResult asyncResult)
        {
            int readLength = 0;
            // After Close the socket is gone, which ends the receive loop quietly.
            if (m_Status == NetStatus.Close)
                return;
           
            try
            {
                readLength = m_Socket.EndReceive(asyncResult);
            }catch(Exception ex)
            {
                // A failed receive on a socket that is still connected is retried; otherwise the
                // error is left for ReportError.
                if (m_Socket != null && m_Socket.Connected)
                {
                    BeginRecevice();
                }
                else {
                    m_ErrorCode = ErrorCode.EndReceiveError;
                    GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
                }

                return;
            }

            if (readLength <= 0)
            {
                // Connected still reads true after the server closes the connection; a socket that
                // polls readable with nothing to read is closed.
                if (m_Socket.Connected && !(m_Socket.Poll(0, SelectMode.SelectRead) && m_Socket.Available == 0))
                {
                    BeginRecevice();
                }
                else {
                    m_ErrorCode = ErrorCode.RecvMsgLengthZero;
                    GameEntry.Logger.ThreadError("接收到的消息包长度为0", "");
                }
                return;
            }

            try
            {
                // A parse failure is only logged and receiving continues; bytes left in
                // m_RecvStream wait for the next receive.
                ParseData(readLength);
            }catch(Exception ex)
            {
                GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
            }
            BeginRecevice();
        }

        void OnNetwork()
        {
            // This picks up packets queued before the connection was up, and retries after a send
            // that failed on a connected socket.
            if (IsSendPacket || m_SendPackets.Count < 1)
                return;

            BeginSend();
        }

        void BeginSend()
        {
            IsSendPacket = true;

            // AddData refills m_SendStream only when it is empty, so after a failed send the same
            // bytes are sent again.
            AddData();

            if(m_SendStream.ValidLength > m_SendBuffer.Length)
            {
                m_SendBuffer = new byte[m_SendStream.ValidLength];
            }

            // Read copies without consuming; the bytes leave m_SendStream only in EndSend, after
            // the send completes.
            m_SendStream.Read(m_SendBuffer, m_SendStream.ValidLength);

            try
            {
                m_Socket.BeginSend(m_SendBuffer, 0, m_SendStream.ValidLength, SocketFlags.None, new AsyncCallback(EndSend), null);
            }catch(Exception ex)
            {
                if (m_Socket.Connected)
                {
                    IsSendPacket = false;
                }
                else {
                    m_ErrorCode = ErrorCode.BeginSendError;
                    GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
                }
            }
        }

        void EndSend(IAsyncResult asyncResult)
        {
            int sentLength = 0;

            try
            {
                sentLength = m_Socket.EndSend(asyncResult);
            }
            catch (Exception ex)
            {
                if (m_Socket.Connected)
                {
                    IsSendPacket = false;
                }
                else
                {
                    m_ErrorCode = ErrorCode.EndSendError;
                    GameEntry.Logger.ThreadError(ex.Message, ex.StackTrace);
                }

                return;
            }

            // The whole batch is dropped at once, then the next batch starts if packets were
            // queued in the meantime.
            m_SendStream.Delete(m_SendStream.ValidLength);

            if (m_SendPackets.Count > 0)
            {
                BeginSend();
            }
            else {
                IsSendPacket = false;
            }
        }

        void AddData()
        {
            // A leftover batch is sent as it is before any new packet is added.
            if(m_SendStream.ValidLength > 0)
                return;

            // The game thread enqueues while a send callback may be here.
            lock (m_SendPackets)
            {
                while (m_SendPackets.Count > 0)
                {
                    Packet p = m_SendPackets.Dequeue();
                    m_SendStream.WritePacket(p);

                    // The packet that crosses PACKET_MAX_LENGTH stays in the batch, so a batch can
                    // exceed the limit. The remaining packets wait for the BeginSend started from
                    // EndSend.
                    if (m_SendStream.ValidLength >= TcpConfig.PACKET_MAX_LENGTH)
                        break;
                }
            }
        }

        void ParseData(int recvSize)
        {
            Packet p = null;
            m_RecvStream.AddData(m_RecvBuffer, recvSize);

            while (m_RecvStream.ValidLength >= TcpConfig.PACKET_HEADER_SIZE)
            {
                // The header is peeked without Delete, so with an incomplete body it stays in
                // place and is read again after the next receive.
                m_RecvStream.Read(m_HeadBuffer, TcpConfig.PACKET_HEADER_SIZE);

                // 协议ID
                ushort nPacketID = System.BitConverter.ToUInt16(m_HeadBuffer, 0);

                // 协议索引
                ushort wIndex = System.BitConverter.ToUInt16(m_HeadBuffer, 2);
                
                // 协议长度
                int nSize = System.BitConverter.ToInt32(m_HeadBuffer, 4);

                // A negative length cannot be framed, so all buffered bytes are discarded.
                if (nSize < 0)
                {
                    m_RecvStream.Clear();
                    break;
                }

                // Example: a body size of 100 with only 60 body bytes buffered stops the loop
                // until more data arrives.
                if (nSize > m_RecvStream.ValidLength - TcpConfig.PACKET_HEADER_SIZE)
                    break;

                m_RecvStream.Delete(TcpConfig.PACKET_HEADER_SIZE);
                byte[] packetData = new byte[nSize];
                m_RecvStream.Read(packetData, nSize);
                m_RecvStream.Delete(nSize);
                // The same call as in WritePacket, with the frame's index and false instead of
                // true.
                Crypt.crypt_make(ref packetData, nSize, wIndex, false);

                p = TcpConfig.g_PacketFactoryManager.CreatePacket(nPacketID);
                // When the factory returns null for an ID, the packet is skipped; its bytes are
                // already consumed, so framing continues with the next frame.
                if (p == null)
                    continue;

                m_ParseStream.AddData(packetData, packetData.Length);

                p.Read(m_ParseStream);

                // Deleting the body's length clears whatever the packet left unread, so the next
                // body starts at an empty stream.
                m_ParseStream.Delete(packetData.Length);

                m_RecvCache.Add(p);
            }

            lock (m_RecvPacket)
            {
                foreach (var item in m_RecvCache)
                {
                    m_RecvPacket.Enqueue(item);
                }

                m_RecvCache.Clear();
            }
        }

        void CloseSocket()
        {
            if (m_Socket == null)
                return;

            // Shutdown is tried only on a connected socket, and close failures are ignored. The
            // field is then nulled, so a second call does nothing.
            if (m_Socket.Connected)
            {
                try
                {
                    m_Socket.Shutdown(SocketShutdown.Both);
                }catch(Exception)
                {

                }
            }

            try
            {
                m_Socket.Close();
            }
            catch (Exception)
            {
               
            }
            
            m_Socket = null;
        }

        void OnFailed()
        {
            if (FailedCallback != null)
            {
                FailedCallback((int)m_ErrorCode);
            }
        }

        void ReportError()
        {
            // Any code above None counts as an error. It is reported once per Update and then
            // reset, and m_Status is left as it was.
            if(m_ErrorCode <= ErrorCode.None)
            {
                return;
            }

            CloseSocket();
            OnFailed();
            m_ErrorCode = ErrorCode.None;
        }

        void SetNetStatus(NetStatus status)
        {
            // Once Close is set, state changes from late callbacks are dropped.
            if(m_Status == NetStatus.Close)
            {
                return;
            }
            m_Status = status;
        }
    }
}
