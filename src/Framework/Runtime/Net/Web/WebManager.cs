/*
 * Queues outgoing HTTP packets by priority and runs at most five requests at a time, driven once
 * per frame by Update. Send opens the loading indicator if the packet asks for it, then inserts
 * the packet into workLinked. Each Update first collects finished requests in ExecuteFinish, then
 * ExecutePacket starts at most one new pooled WebRequest from the head of the queue. A failed
 * request puts its packet back in the queue until the packet's failure count reaches its
 * MaxConnect; after that the packet is logged and finished anyway. CloseLoading is where a packet
 * goes back to the reference pool. Callbacks are stored per message id through Register and
 * Remove.
 */
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using Utility;

namespace Framework.Runtime.Net.Web {
    /// <summary>
    /// 网络后台
    /// </summary>
    public class WebManager : GameModule {
        /// <summary>
        /// 回调函数
        /// </summary>
        public delegate void Callback(int errorId, int msgId, JObject jsonData, object userData);

        /// <summary>
        /// ExecutePacket refuses to start another request while webPackets already holds this many.
        /// </summary>
        private const int MAX = 5;
        private IWebManager m_WebManager;

        /// <summary>
        /// Pending packets, ordered from highest priority at the head; packets with equal priority
        /// keep their arrival order.
        /// </summary>
        private LinkedList<Packet> workLinked = new LinkedList<Packet>();
        /// <summary>
        /// Requests that have been started but not yet collected by ExecuteFinish.
        /// </summary>
        private LinkedList<WebRequest> webPackets = new LinkedList<WebRequest>();

        private Dictionary<int, Callback> protoMap = new Dictionary<int, Callback>();

        public void Initialize(IWebManager manager) {
            m_WebManager = manager;
            // Raises the process-wide limit on concurrent connections per host, so that parallel
            // requests are not held back by the HTTP stack.
            ServicePointManager.DefaultConnectionLimit = 100;
        }

        public override void Update(float elapseSeconds, float realElapseSeconds) {
            base.Update(elapseSeconds, realElapseSeconds);
            // Finished requests are collected first, so a slot freed this frame can be filled by
            // ExecutePacket in the same Update, and a retried packet is back in the queue before
            // the next one is chosen.
            ExecuteFinish();
            ExecutePacket();
        }

        public override void Shutdown() {
            base.Shutdown();
            // Packets and requests are returned to the pool here without closing their loading
            // indicators.
            foreach (var packet in workLinked) {
                ReferencePool.Release(packet);
            }

            foreach (var packet in webPackets) {
                ReferencePool.Release(packet);
            }

            workLinked.Clear();
            webPackets.Clear();
        }

        public void Send(Packet packet) {
            OpenLoading(packet);
            AddWork(packet);
        }

        /// <summary>
        /// Pending packets are dropped at once, their loading closed; in-flight requests are only
        /// flagged, and ExecuteFinish later closes their loading and releases them.
        /// </summary>
        public void Close() {
            foreach (Packet item in workLinked) {
                CloseLoading(item);
            }

            workLinked.Clear();
            foreach (var webPacket in webPackets) {
                webPacket.Close();
            }
        }

        /// <summary>
        /// Each message id keeps only one callback; registering again replaces the earlier one.
        /// </summary>
        public void Register(int msgId, Callback callback) {
            if (protoMap.ContainsKey(msgId)) {
                protoMap[msgId] = callback;
            }
            else {
                protoMap.Add(msgId, callback);
            }
        }

        public void Remove(int msgId) {
            if (protoMap.ContainsKey(msgId)) {
                protoMap.Remove(msgId);
            }
        }

        /// <summary>
        /// Requests whose StatusCode compares below Success are treated as still running and
        /// skipped; every other code counts as done.
        /// </summary>
        private void ExecuteFinish() {
            var packetNode = webPackets.First;
            while (packetNode != null) {
                if (packetNode.Value.StatusCode < EErrorCode.Success) {
                    packetNode = packetNode.Next;
                    continue;
                }

                // The next node is saved before this one is removed from the list.
                var tempNode = packetNode.Next;
                // A request closed while in flight only closes and releases its packet; Finish is
                // not called.
                if (packetNode.Value.IsClose) {
                    CloseLoading(packetNode.Value.Packet);
                }
                else {
                    // Heartbeat packets (IsHerat) are finished even when they fail, so they never
                    // enter the retry path.
                    if (packetNode.Value.StatusCode == EErrorCode.Success ||
                        packetNode.Value.Packet.IsHerat) {
                        packetNode.Value.Packet.Finish(packetNode.Value.RecvData);
                        CloseLoading(packetNode.Value.Packet);
                    }
                    else {
                        // Each failure calls AddFailed. Once Current reaches MaxConnect, the error
                        // is logged and the packet is finished with whatever RecvData holds.
                        // Otherwise AddWork puts the packet back into its priority slot, and its
                        // loading indicator stays open.
                        packetNode.Value.Packet.AddFailed();
                        if (packetNode.Value.Packet.Current >= packetNode.Value.Packet.MaxConnect) {
                            GameEntry.Logger.Error("[HTTP Error]:{0}\n{1}",
                                packetNode.Value.Message, packetNode.Value.StackTrace);
                            packetNode.Value.Packet.Finish(packetNode.Value.RecvData);
                            CloseLoading(packetNode.Value.Packet);
                        }
                        else {
                            AddWork(packetNode.Value.Packet);
                        }
                    }
                }

                // By this point the packet has either been released through CloseLoading or
                // requeued, so only the request itself goes back to the pool.
                ReferencePool.Release(packetNode.Value);
                webPackets.Remove(packetNode.Value);
                packetNode = tempNode;
            }
        }

        /// <summary>
        /// At most one request starts per call, so the queue drains at one packet per frame.
        /// </summary>
        private void ExecutePacket() {
            if (workLinked.Count <= 0) {
                return;
            }

            if (webPackets.Count >= MAX) {
                return;
            }

            Packet packet = workLinked.First.Value;
            workLinked.RemoveFirst();

            var webPacket = ReferencePool.Acquire<WebRequest>();
            webPackets.AddLast(webPacket);
            webPacket.Send(packet);
        }

        /// <summary>
        /// Scans from the tail for the first node whose priority is at least the new one and
        /// inserts after it. Example with priorities [5,3,3]: a new 3 lands after the last 3, a new
        /// 4 lands after the 5, and a new 6 reaches the head.
        /// </summary>
        private void AddWork(Packet packet) {
            var node = workLinked.Last;
            while (node != null) {
                if (node.Value.Priority >= packet.Priority) {
                    workLinked.AddAfter(node, packet);
                    return;
                }

                node = node.Previous;
            }

            workLinked.AddFirst(packet);
        }

        private void OpenLoading(Packet packet) {
            if (!packet.ShowLoading) {
                return;
            }

            GameEntry.UI.OpenLoading();
        }

        /// <summary>
        /// Also releases the packet to the pool, so callers must not touch it afterwards; a null
        /// packet is ignored.
        /// </summary>
        private void CloseLoading(Packet packet) {
            if (packet == null) {
                return;
            }

            if (packet.ShowLoading) {
                GameEntry.UI.CloseLoading();
            }

            ReferencePool.Release(packet);
        }

        /// <summary>
        /// Forwards to the IWebManager given to Initialize, and does nothing before Initialize has
        /// run.
        /// </summary>
        public void SendModuleDataMsg(EModuleType moduleType, string dataType, bool showLoading) {
            if(m_WebManager != null) {
                m_WebManager.SendModuleDataMsg(moduleType, dataType, showLoading);
            }
        }
    }
}
