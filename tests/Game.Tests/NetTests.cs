/*
 * Tests the networking layers. MyMsgMgr builds messages as a command followed by query-style
 * parameters. A MyServer and MyClient on a loopback port trade the handshake, heartbeats and
 * registered commands. XWTools' ajax calls run against a local AjaxServer, and logged errors are
 * uploaded to a local HTTP listener named by AIRLOG_HOST. Client callbacks arrive through a
 * main-thread queue, so tests pump MainThreadUpdate inside StepUntil while frames advance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using LitJson;
using MyNet;
using UnityEngine;
using UnityEngine.SceneManagement;
using static EngineRun;

public class NetTests
{
	static int FreePort()
	{
		// Port 0 makes the OS choose a free port. The listener is stopped before returning, so the
		// port is free for the test to use.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Steps frames (the main thread's Update) until cond holds or the real-time limit passes.
	static bool StepUntil(Func<bool> cond, double seconds, Action update = null)
	{
		var watch = Stopwatch.StartNew();
		while (!cond())
		{
			// Returns false once the stopwatch passes the limit. The limit is wall-clock time, not
			// game time.
			if (watch.Elapsed.TotalSeconds > seconds) return false;
			Engine.Step(1f / 30f);
			update?.Invoke();
			// The sleep gives the network threads real time between frames.
			Thread.Sleep(10);
		}
		return true;
	}

	[Fact]
	public void MessagesEncodeAndDecode()
	{
		var p = new Dictionary<string, string> { { "uid", "u1" }, { "v", "a=b" } };
		string msg = MyMsgMgr.makeMsg("client connect?uid=", p);
		// Parameters follow the prefix in insertion order, joined with '&', and values are not
		// escaped: "a=b" stays as it is.
		Assert.Equal("client connect?uid=u1&v=a=b", msg);
		Assert.Equal("client connect", MyMsgMgr.getMsgCmdStr(msg));
		// Decoding gives back the same dictionary, so the pair "v=a=b" is split at its first '='
		// only.
		Assert.Equal(p, MyMsgMgr.getMsgParams(msg));
		Assert.Equal("client heart", MyMsgMgr.makeMsg("client heart", new Dictionary<string, string>()));
		// A parameter with no '=' decodes to an empty value.
		Assert.Equal("", MyMsgMgr.getMsgParams("x?flag")["flag"]);
		Assert.True(MyMsgMgr.isHeartMsg("server heart"));
		// Only the bare "server heart" counts as a heartbeat. With any parameters it is an
		// ordinary message.
		Assert.False(MyMsgMgr.isHeartMsg("server heart?ret=0"));
	}

	[Fact]
	public void ClientAndServerShakeHandsBeatAndTalkBothWaysThenPart()
	{
		NewEngine();
		string port = FreePort().ToString();
		var server = new MyServer();
		var serverGot = new ConcurrentQueue<string>();
		var parted = new ManualResetEventSlim();
		// The third callback fires when a client parts, and the fourth receives each raw message,
		// which the test collects.
		Assert.True(server.Start(port, null, ip => parted.Set(), (ip, s) => serverGot.Enqueue(s)));
		string pingUid = null;
		MyMsgMgr.Reg("net ping", (MyServer sv, string ip, string uid, Dictionary<string, string> ps) =>
		{
			pingUid = uid;
			// Replies with n + 1 as the return code: 41 in, 42 back.
			MyMsgMgr.send_server_common(sv, uid, "net pong", int.Parse(ps["n"]) + 1);
		});
		int pongRet = 0;
		MyMsgMgr.Reg("net pong", (MyClient c, int ret, Dictionary<string, string> ps) => pongRet = ret);

		// Nothing listens there: the failed callback, through the main-thread queue.
		var lost = new MyClient();
		lost.SetMainThread(true);
		bool lostFailed = false;
		// A second FreePort call gives a port nothing listens on, so the connection attempt must
		// fail.
		lost.Connect("127.0.0.1", FreePort().ToString(), "player8", null, () => lostFailed = true, null, null);
		Assert.True(StepUntil(() => lostFailed, 5, lost.MainThreadUpdate));
		Assert.False(lost.is_connect());

		var client = new MyClient();
		client.SetMainThread(true);
		bool connected = false, failed = false;
		var clientGot = new List<string>();
		client.Connect("127.0.0.1", port, "player7", () => connected = true, () => failed = true, null, s =>
		{
			clientGot.Add(s);
			// Each message is recorded, then passed to onRec, which dispatches to registered
			// handlers such as "net pong".
			MyMsgMgr.onRec(client, s);
		});
		Assert.True(StepUntil(() => connected || failed, 5, client.MainThreadUpdate));
		Assert.True(connected);
		Assert.True(StepUntil(() => serverGot.Contains("client connect?uid=player7"), 5, client.MainThreadUpdate));

		client.Send(MyMsgMgr.makeMsg("net ping", new Dictionary<string, string> { { "n", "41" } }));
		Assert.True(StepUntil(() => pongRet != 0, 5, client.MainThreadUpdate));
		Assert.Equal(42, pongRet);
		Assert.Equal("player7", pingUid);

		// The client beats every two seconds and the server answers each beat.
		Assert.True(StepUntil(() => clientGot.Contains("server heart"), 5, client.MainThreadUpdate));
		Assert.Contains("client heart", serverGot);

		client.Disconnect();
		Assert.False(client.is_connect());
		// The server notices the part on its own thread, so the test waits up to five seconds for
		// the callback.
		Assert.True(parted.Wait(5000));
		server.Stop();
	}

	[Fact]
	public void AjaxRepliesReachSuccessAndRefusalsReachError()
	{
		NewEngine();
		using var server = new AjaxServer("user/info");
		XWTools.setAjaxServerUrl(server.url);
		JsonData ok = null, okParam = null;
		int refusedRet = 0;
		var sent = new JsonData();
		sent["name"] = "a b&c";
		XWTools.myAjax("user/info", sent, (r, p) => { ok = r; okParam = p; }, (ret, p) => refusedRet = -99);
		// The local server serves only user/info. The other path must reach the error callback,
		// which is expected to get 1, and never the success callback.
		XWTools.myAjax("user/none", null, (r, p) => refusedRet = -99, (ret, p) => refusedRet = ret);
		Assert.True(StepUntil(() => ok != null && refusedRet != 0, 5));
		Assert.Equal("a b&c", (string)ok["name"]);
		// The parameter given to myAjax comes back to the success callback as the same object.
		Assert.Same(sent, okParam);
		Assert.Equal(1, refusedRet);
	}

	[Fact]
	public void AGameErrorIsUploadedOnceToTheLogServerTheSettingNames()
	{
		NewEngine();
		// The log server answers 500: a failed upload must not be reported (and uploaded) again.
		var uploads = new ConcurrentQueue<string>();
		int port = FreePort();
		using var logServer = new HttpListener();
		logServer.Prefixes.Add("http://127.0.0.1:" + port + "/");
		logServer.Start();
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					var ctx = logServer.GetContext();
					uploads.Enqueue(WebUtility.UrlDecode(ctx.Request.RawUrl));
					// Every upload is answered with 500, so a failed upload that got reported
					// again would show up as an extra entry.
					ctx.Response.StatusCode = 500;
					ctx.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("AIRLOG_HOST", "127.0.0.1:" + port);
		try
		{
			SceneManager.LoadScene("Boot");
			Engine.Step(1f / 30f);
			// A request to a server that is not there: XWHttpRequest logs the error.
			XWTools.setAjaxServerUrl("http://127.0.0.1:" + FreePort() + "/");
			int failedRet = 0;
			XWTools.myAjax("user/info", null, null, (ret, p) => failedRet = ret);
			Assert.True(StepUntil(() => failedRet != 0 && uploads.Count > 0, 5));
			Assert.Equal(-1, failedRet);
			// A further 1.5 s of frames gives any repeated upload time to arrive before Single
			// counts the uploads.
			StepUntil(() => false, 1.5);
			string upload = Assert.Single(uploads);
			Assert.StartsWith("/applog/index.php/order/err?game=&err=", upload);
			Assert.Contains("onPostIOError : user/info", upload);
			// The upload carries the player id, so the report can be matched to a player.
			Assert.Contains("pid = " + XPlayer.id + " ", upload);
			// A second error is uploaded alone, without the first report again.
			UnityEngine.Debug.LogError("second fault");
			Assert.True(StepUntil(() => uploads.Count == 2, 5));
			Assert.Contains("second fault", uploads.Last());
			Assert.DoesNotContain("onPostIOError", uploads.Last());
		}
		finally { Environment.SetEnvironmentVariable("AIRLOG_HOST", null); }
	}
}
