// The start: plays Unity's part for the SeekTheme hall. It starts the server stand-in, builds the
// objects the scene would hold, runs frames and prints what the hall shows.
using System;
using System.Threading;
using Net;
using UnityEngine;
using UnityEngine.UI;

// Every reply this server sends carries this action id, so each one reaches the client as a login
// response; it is started before anything tries to connect.
GameServer.Start((int)ResponseActionType.RESPONSE_USERLOGIN);
GameObject app = new GameObject("App");
app.AddComponent<StartLua>();
app.AddComponent<NetworkMsgManager>();
PurchaseManager store = app.AddComponent<PurchaseManager>();
HallViews hall = new GameObject("Hall").AddComponent<HallViews>();
// Awake has already run, but Start, which fills this Text, waits for the first RunFrame, so the
// Text only has to be set before then.
hall.m_KeyNum = NewText();
ThemeViews theme = new GameObject("ThemePanel").AddComponent<ThemeViews>();
theme.m_HealthNum = NewText();
theme.m_FindNum = NewText();
theme.m_IceNum = NewText();
hall.m_QuickMenuAdRemove = new GameObject("QuickMenuAdRemove");
Button quickMenu = hall.m_QuickMenuAdRemove.AddComponent<Button>();
hall.m_QuickMenuAdRemove.AddComponent<QuickStartgame>();

UpdateManager.Instance.CheckRes();
LoginManager.Instance.startLogin();
RunFrames(() => NetManager.Instance.IsConnected());
NetworkMsgManager.Instance.sendMsg(new RequestMsgBase((int)ResponseActionType.RESPONSE_USERLOGIN, 1) { m_Data = "guest" });
store.OnPurchaseClicked("adremove");
quickMenu.onClick.Invoke();
// A test that never holds runs all 20 frames, which is about half a second of sleeping and another
// 2.0 of Time.time.
RunFrames(() => false);

Console.WriteLine("keys: " + hall.m_KeyNum.text);
Console.WriteLine("health: " + theme.m_HealthNum.text + ", find: " + theme.m_FindNum.text + ", ice: " + theme.m_IceNum.text);
Console.WriteLine("ad-remove button shown: " + hall.m_QuickMenuAdRemove.activeSelf);
Console.WriteLine("store initialized: " + (PurchaseControl.Instance.getController() != null));
Console.WriteLine("connected: " + NetManager.Instance.IsConnected());

static Text NewText() => new GameObject("Text").AddComponent<Text>();

static void RunFrames(Func<bool> done)
{
    // The first frame always runs, and after that the loop stops once done returns true or after
    // 20 frames. For example, a connection made during frame 3 ends the loop before a fourth
    // frame.
    for (int i = 0; i < 20 && (i == 0 || !done()); i++)
    {
        MonoBehaviour.RunFrame();
        Thread.Sleep(25);
    }
}
