// Stand-in for Mirror (the networking library): this process is host and client at once, with no sockets.
// [Command] and [ClientRpc] methods run in place; the host sets isLocalPlayer; StartClient adds its connection.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer;
    }

    public class SyncVarAttribute : Attribute
    {
    }

    public class CommandAttribute : Attribute
    {
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public static class NetworkServer
    {
        public static Dictionary<int, string> connections = new Dictionary<int, string>();
    }

    public static class NetworkTime
    {
        public static double rtt => 0;
    }

    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress = "localhost";

        public void StartClient()
        {
            NetworkServer.connections.Add(NetworkServer.connections.Count, networkAddress);
        }
    }
}
