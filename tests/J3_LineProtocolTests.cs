/*
 * Tests the ProtocolScript line client against a LineServer on port 7000. StartScript resets the
 * player, adds the script and runs one frame, during which the script tries to connect, with the
 * console sent to the given log. RoundTrip writes one line, waits 300 ms and parses whatever
 * replies have arrived. With no server, the connect error is logged and the later calls give empty
 * results.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Xunit;

// One class: both tests use the port the script has, 7000, so they must not overlap.
public class J3_LineProtocolTests {
	static ProtocolScript StartScript(StringWriter log) {
		UnityEngine.Player.Reset();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		try {
			ProtocolScript ps = new UnityEngine.GameObject("protocol").AddComponent<ProtocolScript>();
			UnityEngine.Player.Frames(1);
			return ps;
		} finally {
			Console.SetOut(stdout);
		}
	}

	static ArrayList RoundTrip(ProtocolScript ps, string line) {
		ps.writeSocket(line);
		// A fixed wait: a reply that arrives later than 300 ms is not in this read.
		Thread.Sleep(300);
		return ps.readJSON();
	}

	[Fact]
	public void JsonLinesComeBackFromTheServer() {
		LineServer server = new LineServer();
		server.Start(7000);
		try {
			Assert.True(Host.Commands.Run("lineserver 7000")); // the port in use is logged and the commands go on
			ProtocolScript ps = StartScript(new StringWriter());
			Assert.True(ps.isReady());
			ArrayList got = RoundTrip(ps, "{\"a\":[1,\"x\\\"y\"],\"b\":null}");
			Assert.Equal("{\"a\":[1,\"x\\\"y\"],\"b\":null}", Assert.Single(got).ToString());
			// A reply that is not JSON gives null rather than an empty list.
			Assert.Null(RoundTrip(ps, "not json"));
			Assert.Equal("[true]", Assert.Single(RoundTrip(ps, "[true]")).ToString());
			// The reply to [1] is left unread, so the next round trip parses two lines and returns
			// a count of 2.
			ps.writeSocket("[1]");
			Assert.Equal(2, RoundTrip(ps, "[2]").Count);
			Assert.Equal("{\"method\":\"hogemethod\",\"params\":[1,2,\"hoge\"]}", ps.jsonFromCS().ToString());
			ps.closeSocket();
			Assert.False(ps.isReady());
		} finally {
			server.Stop();
		}
	}

	[Fact]
	public void WithNoServerStartLogsTheErrorAndCallsDoNothing() {
		StringWriter log = new StringWriter();
		ProtocolScript ps = StartScript(log);
		Assert.Contains("Socket error: ", log.ToString());
		Assert.False(ps.isReady());
		// With no connection, writeSocket does nothing, readSocket gives an empty string and
		// readJSON gives null.
		ps.writeSocket("{}");
		Assert.Equal("", ps.readSocket());
		Assert.Null(ps.readJSON());
		ps.closeSocket();
	}
}
