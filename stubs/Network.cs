// Stand-in for Unity's legacy networking (Network, NetworkView.RPC, MasterServer, HostData) and its master server:
// real TCP over the loopback address between two host processes; the master server's room list is a file in the
// system's temp folder, and a room's guid is its loopback address and port.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkConnectionError { NoError = 0, CreateSocketOrThreadFailure = -2, ConnectionFailed = 15 }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
	public enum ConnectionTesterStatus
	{
		Error = -2, Undetermined = -1, PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4,
		NATpunchthroughFullCone = 5, NATpunchthroughAddressRestrictedCone = 6, LimitedNATPunchthroughPortRestricted = 7, LimitedNATPunchthroughSymmetric = 8
	}
	public struct NetworkPlayer { public int index; }

	public class HostData
	{
		public string gameType, gameName, guid;
	}

	public static class Network
	{
		public static string natFacilitatorIP = "";
		public static string loopback = "127.0.0.1";		// 接続先はこのマシン
		internal static int listenPort;
		static TcpListener listener;
		static TcpClient peer;
		static StreamWriter writer;
		static ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
		static List<string> outgoing = new List<string>();
		static int generation;

		public static bool isServer { get; private set; }
		public static bool isClient { get; private set; }
		/// <summary>
		/// Always reports a connectable public address in this stub; Unity actually tests the
		/// connection and returns Undetermined until the test ends.
		/// </summary>
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.PublicIPIsConnectable; }
		public static ConnectionTesterStatus TestConnectionNAT() { return ConnectionTesterStatus.PublicIPIsConnectable; }
		/// <summary>
		/// Empty in this stub; Unity removes the player's buffered RPCs and destroys its
		/// network-instantiated objects.
		/// </summary>
		public static void RemoveRPCs(NetworkPlayer player) { }
		public static void DestroyPlayerObjects(NetworkPlayer player) { }

		// 受信したものはフレームの初めに処理する
		internal static void Pump()
		{
			while (events.TryDequeue(out Action a)) a();
		}

		static void Hook()
		{
			Engine.beforeFrame -= Pump; Engine.beforeFrame += Pump;
			Engine.afterFrame -= Flush; Engine.afterFrame += Flush;
		}

		/// <summary>
		/// connections and useNat are ignored in this stub, and the listener stops after the first
		/// client, where Unity accepts up to connections clients.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			Hook();
			try { listener = new TcpListener(IPAddress.Parse(loopback), listenPort); listener.Start(); }
			catch (SocketException) { listener = new TcpListener(IPAddress.Parse(loopback), 0); listener.Start(); }
			Network.listenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			isServer = true;
			int gen = generation;
			TcpListener l = listener;
			new Thread(() =>
			{
				try
				{
					TcpClient c = l.AcceptTcpClient();
					l.Stop();
					Attach(c, gen);
					events.Enqueue(() => { if (gen == generation) Engine.Broadcast("OnPlayerConnected", new NetworkPlayer { index = 1 }); });
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			events.Enqueue(() => Engine.Broadcast("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		/// <summary>
		/// The ip is ignored in this stub and every connection goes to the loopback address, where
		/// Unity connects to the given host.
		/// </summary>
		public static NetworkConnectionError Connect(string ip, int port) { return Connect(ip + ":" + port); }
		public static NetworkConnectionError Connect(string guid)
		{
			Hook();
			string[] parts = guid.Split(':');
			int gen = generation;
			new Thread(() =>
			{
				try
				{
					TcpClient c = new TcpClient();
					c.Connect(loopback, int.Parse(parts[1]));
					Attach(c, gen);
					events.Enqueue(() => { if (gen != generation) return; isClient = true; Engine.Broadcast("OnConnectedToServer"); });
				}
				catch (Exception) { events.Enqueue(() => Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed)); }
			}) { IsBackground = true }.Start();
			return NetworkConnectionError.NoError;
		}

		static void Attach(TcpClient c, int gen)
		{
			peer = c;
			writer = new StreamWriter(c.GetStream()) { AutoFlush = true };
			StreamReader reader = new StreamReader(c.GetStream());
			new Thread(() =>
			{
				try
				{
					// 1 フレーム分ずつ（空行で区切る）まとめて渡す
					List<string> batch = new List<string>();
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Length > 0) { batch.Add(line); continue; }
						List<string> msgs = batch;
						batch = new List<string>();
						events.Enqueue(() => { foreach (string msg in msgs) if (gen == generation) NetworkView.Receive(msg); });
					}
				}
				catch (Exception) { }
				events.Enqueue(() => Lost(gen));
			}) { IsBackground = true }.Start();
		}

		// 相手が切断した
		static void Lost(int gen)
		{
			if (gen != generation) return;
			bool server = isServer;
			Close();
			if (server) Engine.Broadcast("OnPlayerDisconnected", new NetworkPlayer { index = 1 });
			else Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
		}

		public static void Disconnect() { Close(); }
		static void Close()
		{
			Flush();
			generation++;
			listener?.Stop();
			peer?.Close();
			listener = null; peer = null; writer = null;
			isServer = isClient = false;
		}

		// 送信はフレームの終わりにまとめて行う
		internal static void Send(string line) { outgoing.Add(line); }
		static void Flush()
		{
			if (outgoing.Count == 0) return;
			try { writer?.Write(string.Join("\n", outgoing) + "\n\n"); }
			catch (Exception) { }
			outgoing.Clear();
		}
	}

	public class NetworkView : Behaviour
	{
		/// <summary>
		/// Buffered modes are never replayed to later joiners in this stub, and only int arguments
		/// keep their type, the others arriving as strings; Unity buffers RPCs and sends its
		/// supported argument types as they are.
		/// </summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode != RPCMode.Server || Network.isServer) Invoke(gameObject, name, args);
			if ((mode != RPCMode.Server || !Network.isServer) && (Network.isServer || Network.isClient))
				Network.Send(string.Join("\t", new[] { Uri.EscapeDataString(name) }.Concat(args.Select(a => (a is int ? "i" : "s") + Uri.EscapeDataString(a.ToString())))));
		}
		static void Invoke(GameObject go, string name, object[] args)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				Engine.Send(mb, name, args);
		}
		internal static void Receive(string line)
		{
			string[] parts = line.Split('\t');
			object[] args = parts.Skip(1).Select(p => p[0] == 'i' ? (object)int.Parse(p.Substring(1)) : Uri.UnescapeDataString(p.Substring(1))).ToArray();
			NetworkView view = Object.FindObjectOfType<NetworkView>();
			if (view != null) Invoke(view.gameObject, Uri.UnescapeDataString(parts[0]), args);
		}
	}

	// ルーム一覧：一時フォルダのファイルで共有する
	public static class MasterServer
	{
		public static string ipAddress = "";
		public static string listFile = Path.Combine(Path.GetTempPath(), "cardbattle-rooms.txt");
		static List<HostData> hosts = new List<HostData>();
		static string registered;

		static List<string[]> Rooms()
		{
			List<string[]> rooms = new List<string[]>();
			if (!File.Exists(listFile)) return rooms;
			foreach (string line in File.ReadAllLines(listFile))
			{
				string[] f = line.Split('\t');
				if (f.Length == 4 && Alive(int.Parse(f[3]))) rooms.Add(f);
			}
			return rooms;
		}
		static bool Alive(int pid)
		{
			try { return !Process.GetProcessById(pid).HasExited; }
			catch (ArgumentException) { return false; }
		}
		static void Write(List<string[]> rooms)
		{
			File.WriteAllLines(listFile, rooms.Select(r => string.Join("\t", r)));
		}

		public static void RegisterHost(string gameType, string gameName)
		{
			registered = Network.loopback + ":" + Network.listenPort;
			List<string[]> rooms = Rooms().Where(r => r[2] != registered).ToList();
			rooms.Add(new[] { gameType, gameName.Replace("\t", " "), registered, Environment.ProcessId.ToString() });
			Write(rooms);
		}
		public static void UnregisterHost()
		{
			if (registered == null) return;
			Write(Rooms().Where(r => r[2] != registered).ToList());
			registered = null;
		}
		public static void ClearHostList() { hosts.Clear(); }
		public static void RequestHostList(string gameType)
		{
			hosts = Rooms().Where(r => r[0] == gameType && r[2] != registered).Select(r => new HostData { gameType = r[0], gameName = r[1], guid = r[2] }).ToList();
		}
		public static HostData[] PollHostList() { return hosts.ToArray(); }
	}
}
