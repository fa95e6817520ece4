/*
 * Tests for the framework's HTTP download queue, image file cache, web packet manager and TCP
 * client, each run against a throwaway server on the loopback address. HTTP tests use HttpServer,
 * whose handler lambdas record requests and answer through Reply; TCP tests run a TcpListener on a
 * background thread that reads whole packets with ReadExactly and writes bytes back. The client
 * side is driven by RunFrames, which ticks GameEntry and the module under test until a condition
 * holds or a time limit passes. Assertions come after RunFrames returns, so a timeout shows up as
 * a failed assertion rather than a hang.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Framework.Runtime;
using Framework.Runtime.Files;
using Framework.Runtime.Net.Tcp;
using Framework.Runtime.Net.Web;
using GameMain.Runtime;
using GameMain.Runtime.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    /// <summary>
    /// The framework's download, file cache, web and TCP calls against servers the tests start on
    /// 127.0.0.1.
    /// </summary>
    public class NetworkTests : GameFixture
    {
        // A PNG header of a 3x2 picture: the signature and the IHDR chunk's size fields.
        private static readonly byte[] Png =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52,
            0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0,
        };

        [Fact]
        public void ADownloadSavesTheUrlToItsPathEachTimeItIsAsked()
        {
            byte[] body = Encoding.UTF8.GetBytes("downloaded");
            // Every request gets status 200 and the same body, whatever its URL, so each of the
            // three downloads writes identical bytes to the same path.
            using (var server = new HttpServer(c => Reply(c, 200, body)))
            {
                // The folder is created up front so the download has somewhere to write its file.
                Directory.CreateDirectory(Application.persistentDataPath);
                string path = Path.Combine(Application.persistentDataPath, "a.txt");
                var results = new List<string>();
                GameEntry.Download.AddDownload(server.Url + "a", path, "first", (ok, ud) => results.Add(ok + " " + ud));
                // Each wait ends once the matching callback has run, so the next request is only
                // queued after the previous download has finished.
                RunFrames(() => results.Count == 1);
                // The same URL again, once the first is done, is fetched again.
                GameEntry.Download.AddDownload(server.Url + "a", path, "second", (ok, ud) => results.Add(ok + " " + ud));
                RunFrames(() => results.Count == 2);
                // Dropped by Close while it waits, then asked again, it is fetched.
                GameEntry.Download.AddDownload(server.Url + "b", path, "closed", (ok, ud) => results.Add(ok + " " + ud));
                // Close drops the waiting "closed" request, so its callback never runs and results
                // ends up with exactly three entries.
                GameEntry.Download.Close();
                GameEntry.Download.AddDownload(server.Url + "b", path, "third", (ok, ud) => results.Add(ok + " " + ud));
                RunFrames(() => results.Count == 3);

                Assert.Equal(new[] { "True first", "True second", "True third" }, results);
                // The file on disk holds the body from the last completed download.
                Assert.Equal(body, File.ReadAllBytes(path));
            }
        }

        [Fact]
        public void AFailedDownloadCallsBackFalseAfterItsRetries()
        {
            int hits = 0;
            // Every request answers 404 with no body, and hits counts the attempts; Interlocked is
            // used because each request runs on its own server thread.
            using (var server = new HttpServer(c => { Interlocked.Increment(ref hits); Reply(c, 404, null); }))
            {
                string path = Path.Combine(Application.persistentDataPath, "missing.txt");
                bool? result = null;
                GameEntry.Download.AddDownload(server.Url + "missing", path, null, (ok, ud) => result = ok);
                RunFrames(() => result != null);

                Assert.False(result);
                // Three hits for one download means the download manager made three attempts
                // before calling back with false.
                Assert.Equal(3, hits);
                Assert.False(File.Exists(path));
            }
        }

        [Fact]
        public void AnImageIsFetchedOnAMissLoadedFromTheCacheAndDeleted()
        {
            using (var server = new HttpServer(c => Reply(c, 200, Png)))
            {
                string url = server.Url + "pic.png";
                // The cache stores a fetched image under ImageSavePath, named by the MD5 of its
                // URL.
                string local = FilePath.ImageSavePath + Utility.FileAPI.GetMD5WithString(url);
                GameEntry.File.Initialize();
                Texture2D fetched = null, cached = null;
                GameEntry.File.LoadFile(EFileType.Image, url, null, (asset, ud) => fetched = asset as Texture2D);
                RunFrames(() => fetched != null);
                // No frames run before the asserts, so this second load must call back at once
                // from memory; Assert.Same confirms it is the very same Texture2D.
                GameEntry.File.LoadFile(EFileType.Image, url, null, (asset, ud) => cached = asset as Texture2D);

                Assert.Equal(Png, File.ReadAllBytes(local));
                Assert.Equal(3, fetched.width);
                Assert.Equal(2, fetched.height);
                Assert.Same(fetched, cached);

                // Below its 50 MB limit the cache keeps an old file, however often it is cleared.
                using (var big = File.Create(local + "old"))
                {
                    // 30 MB stays under the 50 MB limit, so the six-day-old file is kept even
                    // after two ClearCacheFile calls.
                    big.SetLength(30 * FileCache.MByte);
                }
                File.SetLastWriteTime(local + "old", DateTime.Now.AddDays(-6));
                GameEntry.File.ClearCacheFile();
                GameEntry.File.ClearCacheFile();
                Assert.True(File.Exists(local + "old"));
                File.Delete(local + "old");

                // Two releases balance the two LoadFile calls; DeleteFile then removes the cached
                // file from disk.
                GameEntry.File.ReleaseFile(EFileType.Image, url);
                GameEntry.File.ReleaseFile(EFileType.Image, url);
                GameEntry.File.DeleteFile(EFileType.Image, url);
                Assert.False(File.Exists(local));
                // With its files gone, clearing the cache removes the folder.
                GameEntry.File.DeleteCacheFile();
                // Once its files are gone, DeleteCacheFile removes the image folder itself.
                Assert.False(Directory.Exists(FilePath.ImageSavePath));
            }
        }

        [Fact]
        public void AWebPacketIsRetriedAndCallsBackWithTheReply()
        {
            int flaky = 0;
            using (var server = new HttpServer(c =>
            {
                // Slower than a few milliseconds, well inside the packets' TimeOut of 5 seconds.
                Thread.Sleep(300);
                // The || short-circuits, so only requests to /flaky increment the counter. Those
                // get 1 and 2, both below 3, and fail with 500; the third gets 3 and succeeds.
                // Every /down request fails.
                bool fail = c.Request.Url.AbsolutePath == "/down" || Interlocked.Increment(ref flaky) < 3;
                Reply(c, fail ? 500 : 200, Encoding.UTF8.GetBytes("pong"));
            }))
            {
                var web = NewWebManager();
                var replies = new Dictionary<string, string>();
                // UserData is the packet's URL, so each reply is stored under its URL. /flaky is
                // allowed 3 attempts and /down only 2.
                web.Send(new TestPacket(server.Url + "flaky", 0, 3, (data, ud) => replies.Add((string)ud, data)));
                web.Send(new TestPacket(server.Url + "down", 0, 2, (data, ud) => replies.Add((string)ud, data)));
                RunFrames(() => replies.Count == 2, web);

                Assert.Equal("pong", replies[server.Url + "flaky"]);
                // After its two failed attempts the /down packet calls back with null data.
                Assert.Null(replies[server.Url + "down"]);
                // Exactly three /flaky requests arrived, so the third attempt's success ended the
                // retries.
                Assert.Equal(3, flaky);
            }
        }

        [Fact]
        public void AtMostFiveWebPacketsRunAtOnceHighestPriorityFirst()
        {
            // The gate holds every request open on the server, so the packets the manager has sent
            // stay in flight until gate.Set.
            var gate = new ManualResetEventSlim();
            var arrived = new List<string>();
            using (var server = new HttpServer(c =>
            {
                lock (arrived)
                {
                    arrived.Add(c.Request.Url.AbsolutePath.TrimStart('/'));
                }
                gate.Wait(5000);
                Reply(c, 200, Encoding.UTF8.GetBytes("ok"));
            }))
            {
                var web = NewWebManager();
                int answered = 0;
                // Seven packets are queued in mixed order. Only five may run at once, and the
                // highest priorities go first, so 600, 500, 400, 300 and 200 arrive while 100 and
                // 0 wait.
                foreach (int priority in new[] { 0, 300, 100, 600, 200, 500, 400 })
                {
                    web.Send(new TestPacket(server.Url + priority, priority, 1, (data, ud) => answered++));
                }
                RunFrames(() => arrived.Count >= 5, web);
                // A further 0.3 seconds of frames checks that no sixth request starts while the
                // first five are still held.
                RunFrames(() => false, web, 0.3f);

                lock (arrived)
                {
                    // The paths are all three digits long, so ordinal string order is numeric
                    // order here.
                    Assert.Equal(new[] { "200", "300", "400", "500", "600" }, arrived.OrderBy(p => p));
                    Assert.Equal(5, arrived.Count);
                }
                gate.Set();
                // Releasing the gate lets the five held requests finish, which frees slots for the
                // remaining two, so all seven callbacks run.
                RunFrames(() => answered == 7, web);
                Assert.Equal(7, answered);
            }
        }

        [Fact]
        public void TheHeartbeatReplyFiresItsMessagesAndFatalCodes()
        {
            string posted = null;
            using (var server = new HttpServer(c =>
            {
                // Each request records its method and body, so the test can check that both
                // packets POST their form data.
                posted = c.Request.HttpMethod + " " + new StreamReader(c.Request.InputStream).ReadToEnd();
                // For /heart, entry a carries ErrorID 0 with a message and entry b carries fatal
                // ErrorID 25; any other path gets a body that is not JSON.
                string reply = c.Request.Url.AbsolutePath == "/heart"
                    ? "{\"a\":{\"ErrorID\":0,\"MessageID\":7,\"Message\":{\"Coin\":5}},\"b\":{\"ErrorID\":25}}"
                    : "not json";
                Reply(c, 200, Encoding.UTF8.GetBytes(reply));
            }))
            {
                var fired = new List<string>();
                GameEntry.Event.Subscribe(NetEvent.HTTPMSG, (s, e) =>
                {
                    var args = (EventData<EHttpMsgId, JObject>)e;
                    // DataT is the message ID and DataK the JSON Message object, so entry a turns
                    // into "msg 7 5".
                    fired.Add("msg " + (int)args.DataT + " " + args.DataK["Coin"]);
                });
                GameEntry.Event.Subscribe(NetEvent.HTTPFatal, (s, e) =>
                {
                    var args = (EventData<int, object>)e;
                    fired.Add("fatal " + args.DataT + " " + args.DataK);
                });
                GameEntry.Event.Subscribe(NetEvent.HTTPRecvHeart, (s, e) => fired.Add("heart"));
                GameEntry.Event.Subscribe(NetEvent.HTTPError, (s, e) => fired.Add("error " + ((EventData<string>)e).Data));
                var web = NewWebManager();

                var heart = ReferencePool.Acquire<WebHeartPacket>();
                // The third argument comes back as DataK of the fatal event, which is why the
                // fatal entry reads "fatal 25 player".
                heart.Init(server.Url + "heart", "id=1", "player");
                web.Send(heart);
                RunFrames(() => fired.Contains("heart"), web);
                Assert.Equal("POST id=1", posted);
                // The expected order is entry a's message, then entry b's fatal code, then the
                // heartbeat-received event last.
                Assert.Equal(new[] { "msg 7 5", "fatal 25 player", "heart" }, fired);

                var packet = ReferencePool.Acquire<WebPacket>();
                packet.Init(server.Url + "data", "id=2", false, null);
                web.Send(packet);
                RunFrames(() => fired.Count == 4, web);
                Assert.Equal("POST id=2", posted);
                // A reply that does not parse as JSON raises HTTPError with a fixed message string
                // instead of a message or fatal event.
                Assert.Equal("error 消息包错误", fired[3]);

                // A packet that waits when the manager is closed takes its loading indicator away.
                var queued = ReferencePool.Acquire<WebPacket>();
                // With true as the third argument the packet shows a loading indicator. No frames
                // run before Close, so the packet is still waiting when it is dropped.
                queued.Init(server.Url + "data", "id=3", true, null);
                web.Send(queued);
                Assert.Equal(1, GameEntry.UI.LoadingCount);
                web.Close();
                Assert.Equal(0, GameEntry.UI.LoadingCount);
            }
        }

        [Fact]
        public void ATcpPacketGoesOutEncryptedAndItsReplyIsDecoded()
        {
            // LastExecuted is static and shared between tests, so it is reset before waiting on
            // it.
            EchoPacket.LastExecuted = null;
            // The factory lets the client turn an incoming packet with ID 101 into an EchoPacket.
            TcpConfig.g_PacketFactoryManager.AddFactory(new EchoFactory());
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            byte[] wire = null;
            var server = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    byte[] header = ReadExactly(stream, TcpConfig.PACKET_HEADER_SIZE);
                    // The header's bytes 4 to 7 hold the body length as an Int32, so the body can
                    // be read in full.
                    byte[] body = ReadExactly(stream, BitConverter.ToInt32(header, 4));
                    wire = body;
                    // The packet goes back as it came, so the client must decrypt it to read it.
                    stream.Write(header, 0, header.Length);
                    stream.Write(body, 0, body.Length);
                    // This read blocks until the client closes, which keeps the connection open
                    // while the client decodes the echo.
                    stream.ReadByte();
                }
            }) { IsBackground = true };
            server.Start();

            var owner = new TcpOwner();
            var tcp = ConnectTo(listener, owner);
            var sent = new EchoPacket { Number = 123456, Text = "hello", Value = 2.5f };
            tcp.SendPacket(sent);
            RunFrames(() => EchoPacket.LastExecuted != null, tcp);
            tcp.Close();
            server.Join(5000);
            listener.Stop();

            // The test writes the same packet into a fresh stream to get its plain body bytes; 64
            // bytes is enough for an int, "hello" and a float.
            var plain = new RingOutputStream();
            plain.Init(64);
            sent.Write(plain);
            byte[] plainBody = new byte[plain.ValidLength];
            plain.Read(plainBody, plainBody.Length);
            // The bytes on the wire are the same length as the plain body but not equal to it, so
            // the body was encrypted in place without changing its size.
            Assert.Equal(plainBody.Length, wire.Length);
            Assert.NotEqual(plainBody, wire);
            var reply = EchoPacket.LastExecuted;
            // The echoed reply arrives back with the original values, so the client decrypted and
            // decoded it.
            Assert.Equal((123456, "hello", 2.5f), (reply.Number, reply.Text, reply.Value));
            Assert.Equal(0, owner.Failures);
        }

        [Fact]
        public void ARefusedTcpConnectIsReportedOnce()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The test grabs a free port and then stops listening, so the connect attempt is
            // refused.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var tcp = new TCPManager();
            var owner = new TcpOwner();
            tcp.Initialize(owner);
            tcp.Connect("127.0.0.1", port);
            // Frames run for the full second so that any repeated failure report would be counted,
            // not just the first.
            RunFrames(() => false, tcp, 1f);

            Assert.Equal(1, owner.Failures);
        }

        [Fact]
        public void ClosingATcpClientIsNoFailure()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var owner = new TcpOwner();
            // The listener is started but never accepts; the connection still completes, so the
            // owner hears OnConnected.
            var tcp = ConnectTo(listener, owner);
            tcp.Close();
            // A full second of frames after a local Close must not produce any OnFailed call.
            RunFrames(() => false, tcp, 1f);
            listener.Stop();

            Assert.True(owner.Connected);
            Assert.Equal(0, owner.Failures);
        }

        [Fact]
        public void APacketSentWhileConnectingGoesOutAndTheServerClosingIsAFailure()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            byte[] header = null;
            var server = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    byte[] head = ReadExactly(client.GetStream(), TcpConfig.PACKET_HEADER_SIZE);
                    ReadExactly(client.GetStream(), BitConverter.ToInt32(head, 4));
                    // The header is only stored once the whole packet has been read, so a non-null
                    // header means the full packet arrived. The using block then closes the server
                    // side.
                    header = head;
                }
            }) { IsBackground = true };
            server.Start();

            var tcp = new TCPManager();
            var owner = new TcpOwner();
            tcp.Initialize(owner);
            tcp.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // The packet is sent before the connection is up; it is expected to go out once the
            // connect completes.
            tcp.SendPacket(new EchoPacket { Number = 1, Text = "early", Value = 1f });
            RunFrames(() => owner.Failures > 0, tcp);
            listener.Stop();

            // The first two header bytes hold the packet ID, and 101 is EchoPacket's.
            Assert.Equal(101, BitConverter.ToUInt16(header, 0));
            // The server closing the connection counts as exactly one failure.
            Assert.Equal(1, owner.Failures);
        }

        [Fact]
        public void AReplySplitAcrossTheReceiveRingsEndIsDecoded()
        {
            TcpConfig.g_PacketFactoryManager.AddFactory(new EchoFactory());
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    client.NoDelay = true;
                    var stream = client.GetStream();
                    var packets = new List<byte>();
                    for (int i = 0; i < 2; i++)
                    {
                        byte[] header = ReadExactly(stream, TcpConfig.PACKET_HEADER_SIZE);
                        packets.AddRange(header);
                        packets.AddRange(ReadExactly(stream, BitConverter.ToInt32(header, 4)));
                    }
                    // Back in three reads: the first packet and 200 bytes of the second, 400 more
                    // (past the 1400-byte ring's end), then the rest.
                    byte[] all = packets.ToArray();
                    // The two packets are 920 and 700 bytes, so all holds 1620 bytes and first is
                    // 920. The pieces are 0..1120, 1120..1520 and 1520..1620.
                    int first = all.Length - 700;
                    foreach (int[] piece in new[] { new[] { 0, first + 200 }, new[] { first + 200, 400 }, new[] { first + 600, 100 } })
                    {
                        stream.Write(all, piece[0], piece[1]);
                        // The pauses make each piece arrive in a separate read on the client;
                        // NoDelay keeps the socket from merging the writes.
                        Thread.Sleep(200);
                    }
                    stream.ReadByte();
                }
            }) { IsBackground = true };
            server.Start();

            var owner = new TcpOwner();
            var tcp = ConnectTo(listener, owner);
            // 920 bytes, then 700 bytes on the wire.
            tcp.SendPacket(new EchoPacket { Number = 1, Text = new string('a', 900), Value = 1f });
            tcp.SendPacket(new EchoPacket { Number = 2, Text = new string('b', 680), Value = 2f });
            // The wait is for packet 2 specifically, because packet 1 also sets LastExecuted.
            RunFrames(() => EchoPacket.LastExecuted?.Number == 2, tcp);
            tcp.Close();
            server.Join(5000);
            listener.Stop();

            var reply = EchoPacket.LastExecuted;
            Assert.Equal((2, new string('b', 680), 2f), (reply.Number, reply.Text, reply.Value));
        }

        /// <summary>
        /// A fresh WebManager with an owner that ignores module-data messages, so each web test
        /// starts with an empty queue.
        /// </summary>
        private static WebManager NewWebManager()
        {
            var web = new WebManager();
            web.Initialize(new TestWebOwner());
            return web;
        }

        /// <summary>
        /// Runs frames of the game and of the given module until done, or for at most the given
        /// seconds of real time.
        /// </summary>
        // A TCP client connected to the listener, its frames run until the owner hears of it.
        private static TCPManager ConnectTo(TcpListener listener, TcpOwner owner)
        {
            // The client connects to the listener's port, then frames run until OnConnected fires
            // or five seconds pass.
            var tcp = new TCPManager();
            tcp.Initialize(owner);
            tcp.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            RunFrames(() => owner.Connected, tcp);
            return tcp;
        }

        /// <summary>
        /// Each pass ticks the optional module first and then the game, both with 0.02 as their
        /// time arguments. The 5 ms sleep gives server and socket threads time to run. Reaching the
        /// time limit just returns; it does not throw.
        /// </summary>
        private static void RunFrames(Func<bool> done, GameModule module = null, float seconds = 5f)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                if (module != null)
                {
                    module.Update(0.02f, 0.02f);
                }
                GameEntry.Update(0.02f, 0.02f);
                Thread.Sleep(5);
            }
        }

        private static void Reply(HttpListenerContext context, int status, byte[] body)
        {
            // The status must be set before anything is written to the body.
            context.Response.StatusCode = status;
            if (body != null)
            {
                // The content length is set before the body is written; with a null body only the
                // status is sent.
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            // Stream.ReadExactly keeps reading until count bytes have arrived, and throws if the
            // stream ends first.
            stream.ReadExactly(buffer, 0, count);
            return buffer;
        }

        /// <summary>
        /// An HTTP server on a free port of 127.0.0.1; each request is answered on its own thread.
        /// </summary>
        private sealed class HttpServer : IDisposable
        {
            private readonly HttpListener m_Listener = new HttpListener();
            private readonly Action<HttpListenerContext> m_Handler;

            public HttpServer(Action<HttpListenerContext> handler)
            {
                // Port 0 makes the OS choose a free port, whose number is then used for the HTTP
                // prefix.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                m_Handler = handler;
                m_Listener.Prefixes.Add(Url);
                m_Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public string Url { get; }

            public void Dispose()
            {
                // Closing the listener makes the pending GetContext throw, which ends the Serve
                // loop.
                m_Listener.Close();
            }

            private void Serve()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = m_Listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // Each request gets its own thread so a slow handler, such as one sleeping or
                    // waiting on a gate, does not hold up the requests behind it.
                    new Thread(() => m_Handler(context)) { IsBackground = true }.Start();
                }
            }
        }

        private class TestPacket : Framework.Runtime.Net.Web.Packet
        {
            public TestPacket(string webUrl, int priority, int maxConnect, Action<string, object> callback)
            {
                WebUrl = webUrl;
                Method = "GET";
                Priority = priority;
                MaxConnect = maxConnect;
                TimeOut = 5;
                // UserData carries the URL back to the callback so tests can tell the replies
                // apart.
                UserData = webUrl;
                Callback = callback;
            }
        }

        private class TestWebOwner : IWebManager
        {
            public void SendModuleDataMsg(EModuleType moduleType, string dataType, bool showLoading)
            {
            }
        }

        private class TcpOwner : ITCPManager
        {
            /// <summary>
            /// Set in OnConnected and polled by RunFrames conditions; declared volatile.
            /// </summary>
            public volatile bool Connected;
            /// <summary>
            /// Counts OnFailed calls; the tests expect exactly zero or exactly one.
            /// </summary>
            public int Failures;

            public void OnConnected()
            {
                Connected = true;
            }

            public void OnFailed(int errorCode)
            {
                Failures++;
            }
        }

        private class EchoPacket : Framework.Runtime.Net.Tcp.Packet
        {
            /// <summary>
            /// Set by Execute on each decoded reply so tests can see the last packet the client
            /// handled.
            /// </summary>
            public static volatile EchoPacket LastExecuted;

            public int Number;
            public string Text;
            public float Value;

            /// <summary>
            /// Must match EchoFactory's ID, so the client builds an EchoPacket from a reply
            /// carrying this ID.
            /// </summary>
            public override ushort GetPacketID()
            {
                return 101;
            }

            public override bool Write(RingOutputStream oStream)
            {
                // Fields are written in the same order Read takes them back.
                oStream.AddInt32(Number);
                oStream.AddString(Text);
                oStream.AddFloat(Value);
                return true;
            }

            public override bool Read(RingInputStream iStream)
            {
                Number = iStream.GetInt32();
                Text = iStream.GetString();
                Value = iStream.GetFloat();
                return true;
            }

            public override int Execute()
            {
                LastExecuted = this;
                return 0;
            }
        }

        private class EchoFactory : PacketFactory
        {
            public override ushort GetPacketID()
            {
                // Same ID as EchoPacket, so this factory handles its replies.
                return 101;
            }

            public override Framework.Runtime.Net.Tcp.Packet CreatePacket()
            {
                return new EchoPacket();
            }
        }
    }
}
