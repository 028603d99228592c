// Stand-in for Unity's engine (not Unity's code): the legacy Network API, plain, over TCP. A server passes RPCs on
// between its clients; an RPC runs the method of that name on the scene's objects that have a NetworkView.
// Messages arrive in the frame loop, and wait while a level load is pending.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum RPCMode { Server, Others, All }
	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed }
	public enum NetworkDisconnection { LostConnection, Disconnected }

	public struct NetworkPlayer
	{
		internal int id;
		public string ipAddress;
		public int port;
		internal NetworkPlayer (int id, string ipAddress, int port) { this.id = id; this.ipAddress = ipAddress; this.port = port; }
		public static bool operator == (NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
		public static bool operator != (NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
		public override bool Equals (object o) { return o is NetworkPlayer && ((NetworkPlayer)o).id == id; }
		public override int GetHashCode () { return id; }
		public override string ToString () { return id.ToString (); }
	}

	public class NetworkView : Component
	{
		internal int owner;
		public bool isMine { get { return owner == Network.player.id; } }
		public void RPC (string name, RPCMode mode, params object[] args) { Network.Send (name, mode, args); }
	}

	public static class Network
	{
		class Peer
		{
			public TcpClient tcp;
			public StreamWriter writer;
			public NetworkPlayer player;
			public bool closed;
		}

		public static bool useNat;
		public static bool isMessageQueueRunning = true;
		public static NetworkPeerType peerType;
		public static NetworkPlayer player;
		static TcpListener listener;
		static List<Peer> peers = new List<Peer> ();
		static ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action> ();
		static int lastId;

		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer[] connections { get { lock (peers) return peers.Select (p => p.player).ToArray (); } }

		public static NetworkConnectionError InitializeServer (int connections, int listenPort)
		{
			try {
				listener = new TcpListener (IPAddress.Any, listenPort);
				listener.Start ();
			} catch (SocketException e) {
				Debug.Log ("Server can't listen on port " + listenPort + ": " + e.Message);
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			TcpListener l = listener;
			lastId = 0;
			player = new NetworkPlayer (0, LocalAddress (), listenPort);
			peerType = NetworkPeerType.Server;
			new Thread (() => Accept (l)) { IsBackground = true }.Start ();
			inbox.Enqueue (() => Engine.Broadcast ("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		static string LocalAddress ()
		{
			foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces ())
				foreach (UnicastIPAddressInformation a in n.GetIPProperties ().UnicastAddresses)
					if (a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback (a.Address))
						return a.Address.ToString ();
			return IPAddress.Loopback.ToString ();
		}

		static string Address (IPEndPoint end) { return end.Address.MapToIPv4 ().ToString (); }

		static void Accept (TcpListener l)
		{
			try {
				while (true) {
					TcpClient tcp = l.AcceptTcpClient ();
					IPEndPoint remote = (IPEndPoint)tcp.Client.RemoteEndPoint;
					Peer p = new Peer { tcp = tcp, writer = new StreamWriter (tcp.GetStream ()) { AutoFlush = true } };
					p.player = new NetworkPlayer (Interlocked.Increment (ref lastId), Address (remote), remote.Port);
					Write (p, "welcome\t" + p.player.id);
					inbox.Enqueue (() => {
						lock (peers)
							peers.Add (p);
						Engine.Broadcast ("OnPlayerConnected", p.player);
					});
					new Thread (() => Read (p)) { IsBackground = true }.Start ();
				}
			} catch (Exception) {
				// the listener closed
			}
		}

		public static NetworkConnectionError Connect (string IP, int remotePort)
		{
			peerType = NetworkPeerType.Connecting;
			new Thread (() => {
				Peer p = new Peer { tcp = new TcpClient () };
				try {
					p.tcp.Connect (IP, remotePort);
					p.writer = new StreamWriter (p.tcp.GetStream ()) { AutoFlush = true };
					p.player = new NetworkPlayer (0, Address ((IPEndPoint)p.tcp.Client.RemoteEndPoint), remotePort);
				} catch (Exception e) {
					inbox.Enqueue (() => {
						peerType = NetworkPeerType.Disconnected;
						Debug.Log ("Connect to " + IP + ":" + remotePort + " failed: " + e.Message);
						Engine.Broadcast ("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
					});
					return;
				}
				lock (peers)
					peers.Add (p);
				Read (p);
			}) { IsBackground = true }.Start ();
			return NetworkConnectionError.NoError;
		}

		static void Read (Peer p)
		{
			try {
				StreamReader reader = new StreamReader (p.tcp.GetStream ());
				string line;
				while ((line = reader.ReadLine ()) != null) {
					string text = line;
					string[] f = line.Split ('\t');
					if (f [0] == "welcome")
						inbox.Enqueue (() => {
							IPEndPoint local = (IPEndPoint)p.tcp.Client.LocalEndPoint;
							player = new NetworkPlayer (int.Parse (f [1]), Address (local), local.Port);
							peerType = NetworkPeerType.Client;
							Engine.Broadcast ("OnConnectedToServer");
						});
					else
						inbox.Enqueue (() => Receive (p, text, f));
				}
			} catch (Exception) {
				// the connection broke
			}
			inbox.Enqueue (() => Drop (p, NetworkDisconnection.LostConnection));
		}

		static void Drop (Peer p, NetworkDisconnection how)
		{
			lock (peers)
				if (p.closed || !peers.Remove (p))
					return;
			p.closed = true;
			p.tcp.Close ();
			if (isServer)
				Engine.Broadcast ("OnPlayerDisconnected", p.player);
			else {
				peerType = NetworkPeerType.Disconnected;
				Engine.Broadcast ("OnDisconnectedFromServer", how);
			}
		}

		public static void Disconnect ()
		{
			if (peerType == NetworkPeerType.Disconnected)
				return;
			if (listener != null)
				listener.Stop ();
			listener = null;
			Peer[] all;
			lock (peers) {
				all = peers.ToArray ();
				peers.Clear ();
			}
			foreach (Peer p in all) {
				p.closed = true;
				p.tcp.Close ();
			}
			peerType = NetworkPeerType.Disconnected;
			player = new NetworkPlayer ();
			Engine.Broadcast ("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static void CloseConnection (NetworkPlayer target, bool sendDisconnectionNotification)
		{
			Peer p;
			lock (peers)
				p = peers.FirstOrDefault (x => x.player == target);
			if (p != null)
				inbox.Enqueue (() => Drop (p, NetworkDisconnection.Disconnected));
		}

		internal static void Poll ()
		{
			Action a;
			while (Engine.nextLevel == null && isMessageQueueRunning && inbox.TryDequeue (out a))
				a ();
		}

		// the RPC runs here where the mode includes this peer, and goes to the peers it names
		internal static void Send (string name, RPCMode mode, object[] args)
		{
			string line = "rpc\t" + name + "\t" + mode + string.Concat (args.Select (a => "\t" + Encode (a)));
			if (isServer) {
				if (mode != RPCMode.Others)
					Run (name, args);
				if (mode != RPCMode.Server)
					foreach (Peer p in Peers ())
						Write (p, line);
			} else if (isClient) {
				if (mode == RPCMode.All)
					Run (name, args);
				foreach (Peer p in Peers ())
					Write (p, line);
			} else
				Debug.Log ("RPC " + name + " not sent: not connected");
		}

		static void Receive (Peer from, string line, string[] f)
		{
			if (f [0] != "rpc" || from.closed)
				return;
			object[] args = f.Skip (3).Select (Decode).ToArray ();
			if (isServer && f [2] != RPCMode.Server.ToString ())
				foreach (Peer p in Peers ().Where (p => p != from))
					Write (p, line);
			Run (f [1], args);
		}

		static void Run (string name, object[] args)
		{
			foreach (MonoBehaviour b in Engine.Behaviours ())
				if (b.go.live && b.networkView != null)
					Engine.Send (b, name, args);
		}

		static Peer[] Peers () { lock (peers) return peers.ToArray (); }

		static void Write (Peer p, string line)
		{
			try {
				p.writer.WriteLine (line);
			} catch (Exception) {
				// the reader sees the broken connection
			}
		}

		static string Encode (object a)
		{
			if (a is NetworkPlayer) {
				NetworkPlayer n = (NetworkPlayer)a;
				return "p" + n.id + "," + n.ipAddress + "," + n.port;
			}
			if (a is bool)
				return "b" + a;
			if (a is int)
				return "i" + a;
			if (a is float)
				return "f" + ((float)a).ToString ("R", CultureInfo.InvariantCulture);
			return "s" + Convert.ToBase64String (Encoding.UTF8.GetBytes (a.ToString ()));
		}

		static object Decode (string s)
		{
			string v = s.Substring (1);
			switch (s [0]) {
			case 'p':
				string[] n = v.Split (',');
				return new NetworkPlayer (int.Parse (n [0]), n [1], int.Parse (n [2]));
			case 'b':
				return bool.Parse (v);
			case 'i':
				return int.Parse (v);
			case 'f':
				return float.Parse (v, CultureInfo.InvariantCulture);
			default:
				return Encoding.UTF8.GetString (Convert.FromBase64String (v));
			}
		}

		public static UnityEngine.Object Instantiate (UnityEngine.Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate (prefab, position, rotation);
			foreach (NetworkView v in go.GetComponentsInChildren (typeof(NetworkView)))
				v.owner = player.id;
			return go;
		}

		// no RPC is buffered and no object is made on other peers here: nothing to remove for these
		public static void RemoveRPCs (NetworkPlayer target) { }
		public static void RemoveRPCsInGroup (int group) { }
		public static void DestroyPlayerObjects (NetworkPlayer target) { }
		public static void SetSendingEnabled (int group, bool enabled) { }
		public static void SetLevelPrefix (int prefix) { }
	}
}
