// Stand-in for Unity's Resources, Social, Security, SystemInfo and WWW (engine stand-in: plain, called members only).
using System;
using System.IO;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class Resources
    {
        // No assets are packed: a folder gives 256 blank placeholders (a 16x16 sliced sheet) named path_0, path_1, ...
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var all = new Object[256];
            for (int i = 0; i < all.Length; i++)
            {
                all[i] = (Object)Activator.CreateInstance(systemTypeInstance, true);
                all[i].name = path + "_" + i;
            }
            return all;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        }
    }

    // Sign-in service stand-in: nobody is signed in, so every report fails.
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Social.ReportScore " + score + " to " + board + ": not signed in");
            if (callback != null) callback(false);
        }
    }

    public static class Security
    {
        // True when a TCP connection to ip:port opens within timeout ms.
        public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout)
        {
            using (var client = new TcpClient())
            {
                try { return client.ConnectAsync(ip, atPort).Wait(timeout) && client.Connected; }
                catch (Exception) { return false; }
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
    }

    // Reads a local file (file:// or a plain path) at once; any other address, or a missing file, gives no bytes.
    public sealed class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring(7) : url;
            bool local = !url.Contains("://") || url.StartsWith("file://", StringComparison.Ordinal);
            bytes = local && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }
        public byte[] bytes { get; }
        public void Dispose() { }
    }
}
