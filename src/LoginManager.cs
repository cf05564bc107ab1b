/*
 * Connects login actions to NetworkMsgManager. Init registers HandleLogin for the user-login
 * response id, and the start methods forward to NetworkMsgManager's connect paths.
 */
using UnityEngine;
using Util;
using LitJson;
using System.Security.Cryptography;
using Net;

public class LoginManager : Singleton <LoginManager>
{
    public bool m_IsUserLogout = false;

    protected override void Init()
    {
        RegParseFun();
        test();
    }

    public void RegParseFun()
    {
        // Registering again replaces the previous handler, because NetworkMsgManager keeps one
        // handler per action id.
        NetworkMsgManager.Instance.RegParseFun(HandleLogin, (int)ResponseActionType.RESPONSE_USERLOGIN);
    }

    public void DetachParseFun()
    {
        NetworkMsgManager.Instance.DetachParseFun((int)ResponseActionType.RESPONSE_USERLOGIN);
    }
    public void HandleLogin(ResponseMsgBase msgBase)
    {
        int actionId = msgBase.getActionId();
    }
    
	public void startLogin()
	{
        NetworkMsgManager.Instance.startLogin();
    }
	
	public void startLoginWeChat(string code)
	{
        NetworkMsgManager.Instance.startLoginWeChat(code);
    }
	
	public void Send_GetHallInfo()
	{
        
    }

    private void test()
    {
        //测试用代码
    }
}
