// Stand-in for Unity 4's legacy networking (Network, NetworkView, NetworkPlayer, NetworkViewID, NetworkMessageInfo,
// NetworkPeerType, RPCMode) (engine stand-in: plain, called members only).
// Always offline: this machine is never a server or a client, so an RPC reaches no one.

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
    public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }

    public static class Network
    {
        static int s_LastViewID;

        public static NetworkPeerType peerType { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        // Unconnected, this machine has no player index yet (-1), so it never equals a default NetworkPlayer.
        public static NetworkPlayer player { get { return new NetworkPlayer(-1, "127.0.0.1"); } }
        public static int maxConnections { get; set; }
        public static bool isMessageQueueRunning { get; set; } = true;

        internal static void Reset() { peerType = NetworkPeerType.Disconnected; s_LastViewID = 0; maxConnections = 0; isMessageQueueRunning = true; }

        public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }
        public static NetworkViewID AllocateViewID() { return new NetworkViewID(++s_LastViewID); }
        public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
    }

    public struct NetworkPlayer
    {
        readonly int m_Index;
        readonly string m_Ip;
        internal NetworkPlayer(int index, string ip) { m_Index = index; m_Ip = ip; }
        public string ipAddress { get { return m_Ip ?? ""; } }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.m_Index == b.m_Index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.m_Index != b.m_Index; }
        public override bool Equals(object o) { return o is NetworkPlayer p && p == this; }
        public override int GetHashCode() { return m_Index; }
        public override string ToString() { return m_Index.ToString(); }
    }

    public struct NetworkViewID
    {
        readonly int m_Id;
        internal NetworkViewID(int id) { m_Id = id; }
        public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.m_Id == b.m_Id; }
        public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.m_Id != b.m_Id; }
        public override bool Equals(object o) { return o is NetworkViewID v && v == this; }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return "AllocatedID: " + m_Id; }
    }

    public struct NetworkMessageInfo { }

    public sealed class NetworkView : Behaviour
    {
        public NetworkViewID viewID { get; set; }
        public NetworkPlayer owner { get { return Network.player; } }

        // Offline, an RPC reaches no one (not even this machine).
        public void RPC(string name, RPCMode mode, params object[] args) { }
        public void RPC(string name, NetworkPlayer target, params object[] args) { }
    }
}
