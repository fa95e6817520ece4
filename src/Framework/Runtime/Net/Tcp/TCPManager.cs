/*
 * Wraps one SocketClient for the game module loop. Connect creates and initialises the client on
 * first use and clears and reuses it later, and Update pumps it every frame. Connection results
 * are forwarded to the ITCPManager given to Initialize. SendPacket, Close and Clear do nothing
 * until Connect has created the client.
 */
namespace Framework.Runtime.Net.Tcp
{
    public class TCPManager : GameModule
    {
        SocketClient Client;
        ITCPManager Manager;


		public TCPManager()
        {
        }

        public void Initialize(ITCPManager instance)
        {
            Manager = instance;
        }

        public override void Update(float deltaTime, float unscaledDeltaTime)
        {
            base.Update(deltaTime, unscaledDeltaTime);

			if(Client != null)
			{
				Client.Update ();
			}

		}

        public void Connect(string hostIP, int port)
        {
            // Init wires the callbacks once. A reconnect calls Clear instead of building a new
            // client, so the same callbacks stay attached.
            if(Client == null)
            {
                Client = new SocketClient();
                Client.Init(OnConnected, OnFailed);
            }else
            {
                Client.Clear();
            }

            
            Client.Connect(hostIP, port);
        }

        public void SendPacket(Packet packet)
        {
            if(Client != null)
            {
                Client.SendPacket(packet);
            }
        }

        public void Close()
        {
            if(Client != null)
            {
                Client.Close();
            }
        }

        public void Clear()
        {
            if(Client != null)
            {
                Client.Clear();
            }
        }
        
        void OnConnected()
        {
            // Manager is null until Initialize runs, so results that arrive earlier are dropped.
            if(Manager != null)
            {
                Manager.OnConnected();
            }
        }
        void OnFailed(int errorCode)
        {
            if(Manager != null)
            {
                Manager.OnFailed(errorCode);
            }
        }

    }
}
