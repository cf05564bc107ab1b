/*
 * Passes a message on to Unity's Debug.Log.
 */
using UnityEngine;

public class MyDebug
{
    public static void Log(object msg)
    {
        Debug.Log(msg);
    }
}
