/*
 * Checks the wire format, the client socket and the session against real loopback connections.
 * RoundTrip and Bytes serialize a protocol object through MDPacket, and RoundTrip also feeds the
 * bytes back into a fresh object. The socket tests open a TCP peer or an in-process Server, then
 * turn engine frames with FrameUntil until a callback has fired. NewWorld gives each engine-driven
 * test its own persistent-data folder and a reset engine, and FreeListener supplies the port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests that drive it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetworkTests
{
	/// <summary>
	/// Writes sent into an empty packet. Then it wraps only the first packet.Size bytes of that
	/// buffer in a new MDPacket and hands them to a fresh T through the same ProcessPacket call, so
	/// the result holds exactly what the bytes carried.
	/// </summary>
	private static T RoundTrip<T>(T sent) where T : XProtocol, new()
	{
		MDPacket packet = new MDPacket();
		sent.ProcessPacket(packet);
		T read = new T();
		read.ProcessPacket(new MDPacket(packet.GetBuffer(), 0, packet.Size));
		return read;
	}

	private static byte[] Bytes(XProtocol protocol)
	{
		MDPacket packet = new MDPacket();
		protocol.ProcessPacket(packet);
		// The buffer can be longer than the packet, so only packet.Size bytes are kept;
		// PacketStartsWithItsLengthAndCommand relies on the array length being the packet length.
		return packet.GetBuffer().Take(packet.Size).ToArray();
	}

	private static void FrameUntil(Func<bool> done)
	{
		// Polls the condition between fixed engine steps, at most 300 of them, so a reply that
		// never comes fails the assertion below instead of hanging the test.
		for (int i = 0; i < 300 && !done(); i++)
			EngineHost.Run(EngineHost.FixedStep, true);
		Assert.True(done());
	}

	/// <summary>A free port the client can name: its port setting is a short.</summary>
	private static TcpListener FreeListener()
	{
		// Starts at a random port from 20000 to 29999 and counts up past each port whose Start
		// throws. Starting below 30000 keeps the port under 32767 unless thousands of ports are
		// taken, so the cast to short stays positive.
		for (int port = 20000 + new System.Random().Next(10000); ; port++)
		{
			try
			{
				TcpListener listener = new TcpListener(IPAddress.Loopback, port);
				listener.Start();
				return listener;
			}
			catch (SocketException) { }
		}
	}

	private static void NewWorld()
	{
		// The folder is named by a new GUID on every call, so prefs or files saved by one test are
		// never seen by the next.
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "net-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
	}

	[Fact]
	public void EachFieldTypeRoundTrips()
	{
		// Each field holds an edge of its type: 255 and 65535 fill byte and ushort, -128 and 127
		// bound sbyte, and 0xFFFFFFF0 sets the top bits of a uint. int.MinValue, long.MinValue and
		// 1L << 40 test sign and width.
		rq_pvp_spot_cmd cmd = RoundTrip(new rq_pvp_spot_cmd { matchid = -7, slot = 255, cmd = 3, turncount = 65535, currentcharindex = -128, targetcharindex = 127, flags = 0xFFFFFFF0, criticalRatio = -1.25f, itemindex = int.MinValue });
		Assert.Equal((-7, (byte)255, (ushort)65535, (sbyte)-128, (sbyte)127, 0xFFFFFFF0u, -1.25f, int.MinValue),
			(cmd.matchid, cmd.slot, cmd.turncount, cmd.currentcharindex, cmd.targetcharindex, cmd.flags, cmd.criticalRatio, cmd.itemindex));
		rs_rb_mystatus status = RoundTrip(new rs_rb_mystatus { playcount = -2, wincount = short.MaxValue });
		Assert.Equal((-2, short.MaxValue), (status.playcount, status.wincount));
		rs_monster_kill kill = RoundTrip(new rs_monster_kill { rewardExp = long.MinValue, rewardGold = 1L << 40, rewardItemID = new List<int> { -1, 0, int.MaxValue } });
		Assert.Equal((long.MinValue, 1L << 40), (kill.rewardExp, kill.rewardGold));
		Assert.Equal(new[] { -1, 0, int.MaxValue }, kill.rewardItemID);
		Assert.Equal(new ushort[] { 0, 65535 }, RoundTrip(new rs_handshake { key = new List<ushort> { 0, 65535 } }).key);
		Assert.Equal(new byte[] { 0, 200 }, RoundTrip(new rs_pvp_battle_matched { charoders = new List<byte> { 0, 200 } }).charoders);
		Assert.Equal(new sbyte[] { -1, 5 }, RoundTrip(new rs_regist_account { publicId = new List<sbyte> { -1, 5 } }).publicId);
		Assert.Equal(new[] { long.MaxValue }, RoundTrip(new rs_buff_list { buffSerial = new List<long> { long.MaxValue } }).buffSerial);
		// Non-ASCII text and an empty string check that strings keep their characters and that an
		// empty entry comes back as an entry rather than being dropped.
		Assert.Equal(new[] { "한글 text", "" }, RoundTrip(new rs_notice_data { text = new List<string> { "한글 text", "" } }).text);
		Assert.Equal("만료 expired", RoundTrip(new rs_error { message = "만료 expired" }).message);
	}

	[Fact]
	public void NullListsAndStringsGoOutEmptyAndComeBackAsEmpty()
	{
		// itemID and itemCreateTime are left null when sent and must come back as empty lists; a
		// null message must come back as an empty string.
		rs_view_load read = RoundTrip(new rs_view_load { view = 3 });
		Assert.Equal(3, read.view);
		Assert.Empty(read.itemID);
		Assert.Empty(read.itemCreateTime);
		Assert.Equal(string.Empty, RoundTrip(new rs_error()).message);
	}

	[Fact]
	public void PacketStartsWithItsLengthAndCommand()
	{
		byte[] bytes = Bytes(new rs_error { cmd = 1, param = 2, message = "ab" });
		// The first two bytes hold the total length, low byte first: with 16 bytes they read 16 |
		// 0 << 8.
		Assert.Equal(bytes.Length, bytes[0] | bytes[1] << 8);
		Assert.Equal(EProtocol.RS_ERROR, new MDProtocol(bytes).Cmd);
		// The expected 16 bytes are a four-byte head with length and command, the four-byte cmd
		// and param fields, then a two-byte string length and the two bytes of "ab".
		Assert.Equal(4 + 4 + 4 + 2 + 2, bytes.Length);
	}

	/// <summary>
	/// Records the last connection state the socket reports, so FrameUntil can poll it: Connected
	/// stores the reported value and Disconnected clears it.
	/// </summary>
	private sealed class Manager : NetworkSocketManager
	{
		public bool connected;
		public void Connected(bool connected) { this.connected = connected; }
		public void Disconnected() { connected = false; }
	}

	[Fact]
	public void ClientSocketDeliversJoinedAndSplitPackets()
	{
		NewWorld();
		TcpListener listener = FreeListener();
		ClientSocket socket = new GameObject("socket").AddComponent<ClientSocket>();
		List<string> received = new List<string>();
		socket.PacketHandler.AddFunction(EProtocol.RS_ERROR, packet => { rs_error e = new rs_error(); e.ProcessPacket(packet); received.Add(e.message); });
		Manager manager = new Manager();
		socket.Connect(manager, "127.0.0.1", (short)((IPEndPoint)listener.LocalEndpoint).Port);
		// AcceptTcpClient blocks until the client's connection arrives, which is why Connect is
		// called first; the manager hears of the connection only once frames run.
		using (TcpClient peer = listener.AcceptTcpClient())
		{
			FrameUntil(() => manager.connected);
			NetworkStream stream = peer.GetStream();
			// Both packets go out in one write, so the client must cut one read into two packets
			// by their length prefixes.
			stream.Write(Bytes(new rs_error { message = "one" }).Concat(Bytes(new rs_error { message = "two" })).ToArray());
			FrameUntil(() => received.Count == 2);
			byte[] third = Bytes(new rs_error { message = "three" });
			// Only the first five bytes of the third packet are sent. After 0.2 seconds of frames
			// nothing new may have been delivered, and the remaining bytes then complete the
			// packet.
			stream.Write(third, 0, 5);
			EngineHost.Run(0.2f, true);
			Assert.Equal(2, received.Count);
			stream.Write(third, 5, third.Length - 5);
			FrameUntil(() => received.Count == 3);
		}
		// The peer's close is reported.
		FrameUntil(() => !manager.connected);
		listener.Stop();
		Assert.Equal(new[] { "one", "two", "three" }, received);
	}

	[Fact]
	public void HandshakeAndLoginReachTheServerStandInAndComeBackThroughTheSession()
	{
		NewWorld();
		TcpListener free = FreeListener();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		// The listener only finds a free number; it is stopped so that the Server can bind that
		// port.
		free.Stop();
		Server server = new Server(new World());
		server.Start(port);
		// The session takes its server port from this setting, so it must be set before
		// ConnectNormalMode.
		ScriptSingleton<PlayerSetting>.Instant.SetInt("ServerPort", server.Port);
		BattleSword.InitializeAssetFiles();
		MonoSingleton<GuiFrame>.Instant.Initialize();
		NetworkSession session = MonoSingleton<NetworkSession>.Instant;
		session.Initialize(false, false);
		rs_handshake handshake = null;
		rs_regist_account regist = null;
		rs_login login = null;
		session.Event.rs_handshake_event += p => handshake = p;
		session.Event.rs_regist_account_event += p => regist = p;
		session.Event.rs_login_event += p => login = p;
		// The handshake request goes out from the connection event, so it is sent only once the
		// socket is up; the key it returns is set before registering.
		session.Handler.EventConnected += connected => { if (connected) session.On_rq_handshake(); };

		session.ConnectNormalMode();
		FrameUntil(() => handshake != null);
		session.Data.SetKey(handshake.key);
		session.On_rq_regist_account();
		FrameUntil(() => regist != null);
		// A result of 1 is what this test takes as success, both for registration and for login.
		Assert.Equal(1, regist.result);
		// The ids from the registration reply become the session's credentials, which the uid
		// login sends back.
		session.Data.SetID(regist.publicId);
		session.Data.SetPW(regist.privateId);
		session.On_rq_uid_login(session.Data.GetID(), session.Data.GetPW());
		FrameUntil(() => login != null);
		// Stopped once the login reply is in; the checks below only read values already received.
		server.Stop();

		Assert.Equal(1, login.result);
		Assert.True(session.IsLogin);
		Assert.Equal(login.userSerial, session.Data.Account.UserSerial);
		Assert.Equal(World.StartGold, session.Data.Account.Gold);
	}
}
