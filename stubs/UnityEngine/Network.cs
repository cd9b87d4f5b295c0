// Stand-in for Unity 4's legacy networking (Network, NetworkView, NetworkPlayer, NetworkViewID, NetworkMessageInfo,
// NetworkPeerType, RPCMode, NetworkConnectionError) (engine stand-in: plain, called members only).
// Offline by default; the host may start a server with no clients, where RPCs to All/AllBuffered/Server run here.
using System;
using System.Reflection;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
    public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
    public enum NetworkConnectionError { NoError = 0 }

    public static class Network
    {
        static int s_LastViewID;

        public static NetworkPeerType peerType { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        // Unconnected, this machine has no player index yet (-1), so it never equals a default NetworkPlayer; a server is 0.
        public static NetworkPlayer player { get { return new NetworkPlayer(isServer ? 0 : -1, "127.0.0.1"); } }
        public static int maxConnections { get; set; }
        public static bool isMessageQueueRunning { get; set; } = true;

        internal static void Reset() { peerType = NetworkPeerType.Disconnected; s_LastViewID = 0; maxConnections = 0; isMessageQueueRunning = true; }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            maxConnections = connections;
            peerType = NetworkPeerType.Server;
            return NetworkConnectionError.NoError;
        }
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

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (Network.isServer && (mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server)) CallHere(name, args);
        }
        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (Network.isServer && target == Network.player) CallHere(name, args);
        }

        // Every script on this object with an [RPC] method of that name; a trailing NetworkMessageInfo is filled in.
        void CallHere(string name, object[] args)
        {
            foreach (Component c in gameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.GetCustomAttribute<RPC>() == null) continue;
                    object[] a = args;
                    if (m.GetParameters().Length == args.Length + 1) { a = new object[args.Length + 1]; args.CopyTo(a, 0); a[args.Length] = new NetworkMessageInfo(); }
                    try { m.Invoke(c, a); }
                    catch (TargetInvocationException ex) { Player.LogException(ex.InnerException); }
                    break;
                }
            }
        }
    }
}
