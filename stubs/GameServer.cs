// Stand-in for the game's server: on the host and ports of Resources/Config/net.json it answers
// every request, framed on the socket (4-byte big-endian length, UTF-8 JSON) or POSTed over HTTP,
// with {"actionId": the id it was started with, "data": the request's data}.
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

public static class GameServer
{
    public static void Start(int responseId)
    {
        JsonNode config = JsonNode.Parse(((TextAsset)Resources.Load("Config/net")).text);
        TcpListener socket = new TcpListener(IPAddress.Parse((string)config["host"]), (int)config["port"]);
        socket.Start();
        HttpListener http = new HttpListener();
        http.Prefixes.Add((string)config["url"]);
        http.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                _ = Serve((await socket.AcceptTcpClientAsync()).GetStream(), responseId);
            }
        });
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await http.GetContextAsync();
                await context.Response.OutputStream.WriteAsync(Answer(await new StreamReader(context.Request.InputStream).ReadToEndAsync(), responseId));
                context.Response.Close();
            }
        });
    }

    // Until the client closes the connection.
    private static async Task Serve(Stream stream, int responseId)
    {
        byte[] head = new byte[4];
        while (await stream.ReadAtLeastAsync(head, 4, false) == 4)
        {
            byte[] request = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
            await stream.ReadExactlyAsync(request);
            byte[] answer = Answer(Encoding.UTF8.GetString(request), responseId);
            BinaryPrimitives.WriteInt32BigEndian(head, answer.Length);
            await stream.WriteAsync(head);
            await stream.WriteAsync(answer);
        }
    }

    private static byte[] Answer(string request, int responseId) => Encoding.UTF8.GetBytes(new JsonObject { ["actionId"] = responseId, ["data"] = JsonNode.Parse(request)["data"]?.DeepClone() }.ToJsonString());
}
