using System.Collections.Generic;
using UnityEngine;

public class BackButtonControls
{
    // The second-level pages open now, which the back button closes.
    public static List<GameObject> m_SecondType = new();
}
