/*
 * Wraps Resources.Load; a missing path gives null.
 */
using UnityEngine;

public class ResourcesLoad
{
    public static Object Load(string path)
    {
        return Resources.Load(path);
    }
}
