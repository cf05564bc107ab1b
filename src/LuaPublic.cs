/*
 * Test hook marked for xLua hotfix; its one method only logs a message.
 */
using UnityEngine; 

[XLua.Hotfix]
public class LuaPublic : MonoBehaviour {

    
    /// <summary>
    /// 测试lua函数
    /// </summary>
    public void test()
    {
        Debug.Log("why why why???");
    }
}
