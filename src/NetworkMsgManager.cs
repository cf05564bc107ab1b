/*
 * Queues network traffic and drains it in Update on even frames. recMsg turns incoming login data
 * into response objects and queues them, and Update passes each queued response to the handler
 * registered for its action id through RegParseFun. sendMsg sorts outgoing requests by type into
 * an HTTP queue and a connection queue. The connection queue is drained only while NetManager
 * reports a connection, and both queues go out through NetManager.SendMessage. A repeating
 * HeartLoop, active only when m_sceneInd is 1, counts heartbeats and reconnect time and calls
 * ReConnect once m_LiftNum has run out; clear() empties every queue on reconnect and on login.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;
public class NetworkMsgManager : MonoBehaviour
{

    /// <summary>
    /// One handler per action id; RegParseFun replaces an existing entry and DetachParseFun removes
    /// it.
    /// </summary>
    private Dictionary<int, ParseCommand> m_parser = new Dictionary<int, ParseCommand>();
    [HideInInspector]
    public delegate void ParseCommand(ResponseMsgBase msgBase);
    private List<RequestMsgBase> m_listSendMsg = new List<RequestMsgBase>();
    private List<RequestMsgBase> m_listHttpSendMsg = new List<RequestMsgBase>();
    private List<ResponseMsgBase> m_listRecMsg = new List<ResponseMsgBase>();

    /// <summary>
    /// HeartRec raises m_LiftNum by one for each matching reply, capped at m_LiftNumMax, and
    /// HeartLoop reconnects once it reaches zero or less.
    /// </summary>
    public int m_LiftNumMax = 5;
    public int m_LiftNum = 5;
    public int m_sceneInd = 0;
    public bool m_isLogout = false;
    public long m_HeartCount = 0;
    /// <summary>
    /// Number of HeartLoop ticks a reconnect may run before m_isBackLogin is set.
    /// </summary>
    public long m_ReconnectTimeMax = 20;
    public bool m_IsReconnect;
    public long m_ReconnectTime = 0;
    public int m_HeartLoopDis = 1;

    public long m_HeartSendIndex;

    private void Awake()
    {
        // The interval is read once here, so changing m_HeartLoopDis later does not change the
        // rate. The first tick comes after 5 seconds.
        InvokeRepeating("HeartLoop", 5f, m_HeartLoopDis);
    }

    private void checkInit()
	{
        NetManager.Instance.Init();

        NetManager.Instance.SendConnect();
	}


    void Start()
    {
    }

    void OnDisable()
    {
        Debug.LogError("NetworkMsgManager OnDisable:");
    }

    void OnEnable()
    {
        Debug.LogError("NetworkMsgManager OnEnabled:");
    }

    void OnDestroy()
    {
        NetManager.Instance.OnRemove();
        // Clearing the cache makes the next Instance access search the scene again instead of
        // returning a destroyed object.
        myInstance = null;
        
    }


   
    // Update is called once per frame
    void Update()
    {
        NetManager.Instance.OnUpdate();

        // Queues are drained only on even frame counts, so each queue is processed every other
        // frame.
        if (Time.frameCount % 2 != 0)
        {
            return;
        }

        int count = 0;
        while (m_listRecMsg.Count > 0)
        {
            count++;
            // count rises before this check, so the 20th pass breaks. At most 19 messages per
            // queue are handled in one frame, and the rest wait for a later frame.
            if (count >= 20)
            {
                break;
            }
            try
            {
                if (m_listRecMsg[0] != null)
                {
                    DistributedResponse(m_listRecMsg[0]);
                }
                else
                {
                    Debug.LogError("DistributedResponse null");
                }
            }
            catch (Exception)
            {
                // The message is still removed below after an error, so one failing message cannot
                // block the queue.
                Debug.LogError("DistributedResponse error" + m_listRecMsg[0].getActionId());
            }

            m_listRecMsg.RemoveAt(0);
        }
        count = 0;
        // While disconnected, requests stay in the connection queue. The HTTP queue below drains
        // either way.
        if (NetManager.Instance.IsConnected())
        {
            while (m_listSendMsg.Count > 0)
            {
                count++;
                if (count >= 20)
                {
                    break;
                }
                try
                {
                    if (m_listSendMsg[0] != null)
                    {
                        ParseRequest(m_listSendMsg[0]);
                    }
                    else
                    {
                        Debug.LogError("ParseRequest null");
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("ParseRequest error" + m_listSendMsg[0].getActionId());
                }

                m_listSendMsg.RemoveAt(0);
            }
        }
        count = 0;
        {
            while (m_listHttpSendMsg.Count > 0)
            {
                count++;
                if (count >= 20)
                {
                    break;
                }
                try
                {
                    if (m_listHttpSendMsg[0] != null)
                    {
                        ParseRequest(m_listHttpSendMsg[0]);
                    }
                    else
                    {
                        Debug.LogError("ParseRequest null");
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("ParseRequest error" + m_listHttpSendMsg[0].getActionId());
                }

                m_listHttpSendMsg.RemoveAt(0);
            }

        }


    }
	
	public void clear()
	{
        m_listRecMsg.Clear();
        m_listSendMsg.Clear();
        m_listHttpSendMsg.Clear();
    }

    private static NetworkMsgManager myInstance;

    public static NetworkMsgManager Instance
    {
        get
        {
            if (myInstance == null)
            {
                // Returns null when the scene has no NetworkMsgManager; a found instance is
                // cached.
                myInstance = FindObjectOfType(typeof(NetworkMsgManager)) as NetworkMsgManager;
            }

            return myInstance;
        }
    }

    public void DistributedResponse(ResponseMsgBase msgBase)
    {
        int actionId = msgBase.getActionId();
        // Action 110 is dropped before any handler lookup.
        if(actionId ==110)
        {
            return;
        }
        if (m_parser.ContainsKey(actionId))
        {
            ParseCommand cmd = m_parser[actionId];
            if (cmd != null)
            {
                cmd(msgBase);
            }
        }
    }

    public void ParseRequest(RequestMsgBase msgBase)
    {
        if (msgBase != null)
        {
            NetManager.Instance.SendMessage(msgBase);
        }
    }

    /*
     *数据下行(Server -> Client)   ####################################################
*/
    public void recMsg(int actionId, object proto)
    {
        Debug.LogError("recMsg:" + actionId);
        ResponseMsgBase responseMsgBase = null;
        // Only the user-login action becomes a response; for any other id the method returns here
        // and the data is discarded.
        switch (actionId) 
        {
            case (int)ResponseActionType.RESPONSE_USERLOGIN:
                responseMsgBase = new ResponseMsgUserLogin();
                responseMsgBase.setData(proto);
                break;
           
            default:
                return;
        }
        responseMsgBase.setActionId(actionId);
        // The response is queued rather than dispatched here, so its handler runs in a later
        // even-frame Update.
        m_listRecMsg.Add(responseMsgBase);
    }

    /*
     *数据上行(Client -> Server)   ####################################################
*/
    public void sendMsg(RequestMsgBase requestBase)
    {
        Debug.LogError("sendMsg:" + requestBase.getActionId());
        // Requests of type 0 go to the HTTP queue; any other type goes to the connection queue.
        if (requestBase.getType() == 0)
        {
            m_listHttpSendMsg.Add(requestBase);
        }
        else
        {
            m_listSendMsg.Add(requestBase);
        }
    }

    public bool RegParseFun(ParseCommand parse_fun, int actionId)
    {
        if (m_parser.ContainsKey(actionId))
        {
            m_parser.Remove(actionId);
        }
        // Always returns true.
        m_parser[actionId] = parse_fun;
        return true;
    }

    public void DetachParseFun(int actionId)
    {
        if (m_parser.ContainsKey(actionId))
        {
            m_parser[actionId] = null;
            m_parser.Remove(actionId);
        }
    }
    private bool canReconnect()
    {
        bool result = false;
        // Reconnecting is allowed only outside the start scene and only while not logged out.
        if (m_sceneInd != (int)RmSceneType.START_SCENE   && m_isLogout == false)
        {
            result = true;
        }
        return result;
    }

    public void ReConnect()
    {
        if (!canReconnect())
        {
            return;
        }
        // m_IsReconnect stays true until Reset, so repeated calls during one reconnect are
        // ignored.
        if (m_IsReconnect)
        {
            return;
        }
        // All pending sends and unhandled responses are discarded before reconnecting.
        clear();
        NetManager.Instance. ReConnect();
        m_IsReconnect = true;
    }

    public void Reset()
    {
        NetManager.Instance.m_isBackLogin = false;
        m_LiftNum = 5;
        m_HeartCount = 0;
        m_HeartSendIndex = 0;
        m_IsReconnect = false;
        m_ReconnectTime = 0;
    }

    /// <summary>
    /// 连接超时
    /// </summary>
    public void ConnectTimeOut()
    {

        try
        {
            // If the connection check itself throws, the connection is treated as lost too.
            if (!NetManager.Instance.IsConnected())
            {
                NetManager.Instance.OnDisConnect();
            }
        }
        catch (Exception)
        {
            NetManager.Instance.OnDisConnect();
        }
    }

	public void startLogin()
	{
        // Clearing first drops messages left from an earlier session; the WeChat path below keeps
        // them.
        clear();
        checkInit();
    }
	
	public void startLoginWeChat(string code)
	{
        checkInit();
    }
    /// <summary>
    /// 发送心跳包
    /// </summary>
    private void sendHeart()
    {
        // HeartRec credits only a reply whose index equals this latest value.
        m_HeartSendIndex++;
    }

    private void HeartLoop()
    {
        // In any other scene index a tick does nothing, not even counting.
        if (m_sceneInd == 1)
        {
            if (m_IsReconnect)
            {
                m_ReconnectTime += 1;
                // With the default maximum of 20 and a 1-second interval, the 20th tick of a
                // reconnect caps the count at 20 and sets m_isBackLogin. After that, HeartLoop no
                // longer calls ReConnect.
                if (m_ReconnectTime >= m_ReconnectTimeMax)
                {
                    m_ReconnectTime = m_ReconnectTimeMax;
                    NetManager.Instance.m_isBackLogin = true;
                }
            }

            // A heartbeat goes out on even counts only, so on every second tick: every 2 seconds
            // with the default interval.
            if (m_HeartCount % 2 == 0)
            {
                sendHeart();
            }

            m_HeartCount += 1;

            if (m_LiftNum <= 0 && NetManager.Instance.m_isBackLogin == false && m_IsReconnect == false)
            {
                ReConnect();
            }


        }
    }

    void HeartRec(long index)
    {
        // A reply to an older heartbeat is ignored.
        if (m_HeartSendIndex == index)
        {
            m_LiftNum += 1;
            if (m_LiftNum > m_LiftNumMax)
            {
                m_LiftNum = m_LiftNumMax;
            }
        }
    }

}
