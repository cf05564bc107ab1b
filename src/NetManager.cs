/*
 * Client side of the game's network link. Init reads host, port and url from Resources/Config/net,
 * and it must come before SendConnect or SendMessage. SendConnect starts a background read loop on
 * a TCP socket, and SendMessage writes requests to that socket or posts them over HTTP. Replies
 * from both paths complete asynchronously and land in one concurrent queue. OnUpdate drains that
 * queue on its caller's thread and hands each reply to NetworkMsgManager.recMsg by action id.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;
using Util;

namespace Net;

// Socket frames: 4-byte big-endian length, then UTF-8 JSON {"actionId", "data"}; type 0 requests
// are an HTTP POST of the same JSON. Replies wait in a queue until OnUpdate, on the frame.
public class NetManager : Singleton<NetManager>
{
    private static readonly HttpClient m_Http = new HttpClient();
    private readonly ConcurrentQueue<JsonData> m_RecQueue = new();
    public bool m_isBackLogin = false;
    private JsonData m_Config;
    private TcpClient m_Client;

    public new void Init()
    {
        m_Config = JsonMapper.ToObject(((TextAsset)Resources.Load("Config/net")).text);
    }

    public void SendConnect()
    {
        m_Client = new TcpClient();
        // This call is not awaited, so SendConnect returns before the connection exists, and
        // IsConnected stays false until ConnectAsync completes.
        _ = ReadLoop(m_Client);
    }

    private async Task ReadLoop(TcpClient client)
    {
        try
        {
            await client.ConnectAsync((string)m_Config["host"], (int)m_Config["port"]);
            byte[] head = new byte[4];
            while (true)
            {
                await client.GetStream().ReadExactlyAsync(head);
                // The 4-byte head is reused for every frame; for example, head bytes 00 00 00 2A
                // give a 42-byte body.
                byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
                await client.GetStream().ReadExactlyAsync(body);
                m_RecQueue.Enqueue(JsonMapper.ToObject(Encoding.UTF8.GetString(body)));
            }
        }
        catch (Exception)
        {
            // No server there, or the connection was closed.
        }
    }

    private async Task Post(string json)
    {
        try
        {
            HttpResponseMessage reply = await m_Http.PostAsync((string)m_Config["url"], new StringContent(json));
            m_RecQueue.Enqueue(JsonMapper.ToObject(await reply.Content.ReadAsStringAsync()));
        }
        catch (Exception e)
        {
            Debug.LogError("http: " + e.Message);
        }
    }

    public bool IsConnected()
    {
        return m_Client != null && m_Client.Connected;
    }

    public void SendMessage(RequestMsgBase msg)
    {
        string json = JsonMapper.ToJson(new { actionId = msg.getActionId(), data = msg.m_Data });
        // Type 0 returns before touching the socket, so it needs no SendConnect.
        if (msg.getType() == 0)
        {
            _ = Post(json);
            return;
        }
        byte[] body = Encoding.UTF8.GetBytes(json);
        byte[] head = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(head, body.Length);
        // The write is synchronous on the caller's thread; if SendConnect was never called,
        // m_Client is null and this throws.
        m_Client.GetStream().Write(head);
        m_Client.GetStream().Write(body);
    }

    public void OnUpdate()
    {
        while (m_RecQueue.TryDequeue(out JsonData msg))
        {
            NetworkMsgManager.Instance.recMsg((int)msg["actionId"], msg["data"]);
        }
    }

    public void OnDisConnect()
    {
        if (m_Client != null)
        {
            m_Client.Close();
            m_Client = null;
        }
    }

    public void OnRemove()
    {
        OnDisConnect();
    }

    public void ReConnect()
    {
        OnDisConnect();
        SendConnect();
    }
}
