/*
 * Exercises login, reply dispatch and the heartbeat against a local GameServer that is started
 * once for the login action id. Each test adds a fresh NetworkMsgManager and destroys it in
 * Dispose. Record notes each reply's data, and whether it ran on the thread that built the test,
 * which is the thread the frames run on. Play.Until pumps frames, so replies queued from the
 * network are delivered while the test waits.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;
using Xunit;

public class NetTests : IDisposable
{
    private const int Login = (int)ResponseActionType.RESPONSE_USERLOGIN;
    /// <summary>
    /// This is static so the server starts only once, even though xUnit builds a new instance for
    /// each test.
    /// </summary>
    private static bool s_ServerStarted;
    private readonly NetworkMsgManager m_Net;
    private readonly List<string> m_Replies = new();
    /// <summary>
    /// The thread is captured at construction, and Play pumps the frames on it.
    /// </summary>
    private readonly int m_FrameThread = Environment.CurrentManagedThreadId;

    public NetTests()
    {
        Play.Boot();
        if (!s_ServerStarted)
        {
            s_ServerStarted = true;
            GameServer.Start(Login);
        }
        m_Net = new GameObject("Net").AddComponent<NetworkMsgManager>();
    }

    public void Dispose() => UnityEngine.Object.Destroy(m_Net.gameObject);

    // The test's own parser: notes each reply's data and whether it came on the frame.
    private void Record(ResponseMsgBase msg) => m_Replies.Add(((ResponseMsgUserLogin)msg).m_Data + (Environment.CurrentManagedThreadId == m_FrameThread ? " on the frame" : " off it"));

    /// <summary>
    /// Every request uses the login action id; only the type and the data vary between calls.
    /// </summary>
    private void Send(int type, string data) => m_Net.sendMsg(new RequestMsgBase(Login, type) { m_Data = data });

    [Fact]
    public void LoginConnectsToTheServerAndStaysUnconnectedWithNoServerThere()
    {
        string assets = Application.dataPath;
        // This net.json points at port 1 on the loopback address, where nothing listens, so no
        // connection may appear within 20 frames.
        Application.dataPath = Play.Folder("Resources/Config/net.json", "{ \"host\": \"127.0.0.1\", \"port\": 1, \"url\": \"\" }");
        LoginManager.Instance.startLogin();
        Assert.False(Play.Until(NetManager.Instance.IsConnected, 20));
        // ConnectTimeOut is called by hand rather than waited for, and then the real config folder
        // is restored.
        m_Net.ConnectTimeOut();
        Application.dataPath = assets;
        LoginManager.Instance.startLoginWeChat("code");
        Assert.True(Play.Until(NetManager.Instance.IsConnected));
        // After a disconnect, a second startLogin connects again.
        NetManager.Instance.OnDisConnect();
        LoginManager.Instance.startLogin();
        Assert.True(Play.Until(NetManager.Instance.IsConnected));
    }

    [Fact]
    public void RepliesReachTheRegisteredParserOnTheFrame()
    {
        LoginManager.Instance.startLogin();
        Assert.True(Play.Until(NetManager.Instance.IsConnected));
        m_Net.RegParseFun(Record, Login);
        Send(1, "socket");
        Assert.True(Play.Until(() => m_Replies.Count == 1));
        Send(0, "http");
        Assert.True(Play.Until(() => m_Replies.Count == 2));
        // Both the socket reply and the http reply must reach Record on the frame thread.
        Assert.Equal(new[] { "socket on the frame", "http on the frame" }, m_Replies);

        // Each block below sends a reply that must not reach Record. The count staying at 2 for 40
        // frames shows that none got through.
        LoginManager.Instance.RegParseFun();
        Send(0, "to HandleLogin");
        m_Net.RegParseFun(Record, 999);
        m_Net.recMsg(999, "unknown id");
        Assert.False(Play.Until(() => m_Replies.Count > 2, 40));

        m_Net.RegParseFun(Record, Login);
        LoginManager.Instance.DetachParseFun();
        Send(0, "to nobody");
        m_Net.RegParseFun(Record, 110);
        ResponseMsgUserLogin ignored = new ResponseMsgUserLogin();
        ignored.setActionId(110);
        m_Net.DistributedResponse(ignored);
        Assert.False(Play.Until(() => m_Replies.Count > 2, 40));
    }

    [Fact]
    public void HeartLoopBeatsAndReconnectsOnceWhenNoLivesAreLeft()
    {
        // With m_sceneInd set to 1, 55 frames give one beat counted and one sent. Ten more frames
        // raise the count to 2, while the send index stays at 1.
        m_Net.m_sceneInd = 1;
        Play.Frames(55);
        Assert.Equal(new long[] { 1, 1 }, new[] { m_Net.m_HeartCount, m_Net.m_HeartSendIndex });
        Play.Frames(10);
        Assert.Equal(new long[] { 2, 1 }, new[] { m_Net.m_HeartCount, m_Net.m_HeartSendIndex });

        LoginManager.Instance.startLogin();
        NetManager.Instance.OnDisConnect();
        // This request is sent after the disconnect, and no reply to it may reach Record.
        Send(1, "stale");
        m_Net.RegParseFun(Record, Login);
        // With no lives left and a reconnect limit of 2, ten frames set m_IsReconnect. The
        // reconnect then logs in again, which m_isBackLogin reports.
        m_Net.m_LiftNum = 0;
        m_Net.m_ReconnectTimeMax = 2;
        Play.Frames(10);
        Assert.True(m_Net.m_IsReconnect);
        Assert.True(Play.Until(NetManager.Instance.IsConnected));
        Assert.True(Play.Until(() => NetManager.Instance.m_isBackLogin, 40));
        Assert.Empty(m_Replies);

        // Reset restores 5 lives and zeroes the heart counters, the reconnect time and both flags.
        m_Net.Reset();
        Assert.Equal(new long[] { 5, 0, 0, 0 }, new long[] { m_Net.m_LiftNum, m_Net.m_HeartCount, m_Net.m_HeartSendIndex, m_Net.m_ReconnectTime });
        Assert.False(m_Net.m_IsReconnect || NetManager.Instance.m_isBackLogin);
        UnityEngine.Object.Destroy(m_Net.gameObject);
        // Destroying the manager leaves NetManager disconnected.
        Assert.False(NetManager.Instance.IsConnected());
    }
}
