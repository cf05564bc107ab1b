/*
 * Message types of the network layer. A request carries an action id, a transport type and data to
 * send. Response subclasses receive reply data through setData, which the base class ignores.
 */
namespace Net;

public enum ResponseActionType { RESPONSE_USERLOGIN = 1001 }

public enum RmSceneType { START_SCENE = 0 }

public class RequestMsgBase
{
    private int m_ActionId;
    // 0: sent over HTTP; any other: over the socket.
    private int m_Type;
    public object m_Data;

    public RequestMsgBase(int actionId, int type)
    {
        m_ActionId = actionId;
        m_Type = type;
    }

    public int getActionId() => m_ActionId;

    public int getType() => m_Type;
}

public class ResponseMsgBase
{
    private int m_ActionId;

    public int getActionId() => m_ActionId;

    public void setActionId(int actionId) => m_ActionId = actionId;

    public virtual void setData(object data)
    {
    }
}

public class ResponseMsgUserLogin : ResponseMsgBase
{
    public object m_Data;

    public override void setData(object data) => m_Data = data;
}
