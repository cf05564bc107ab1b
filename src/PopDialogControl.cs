/*
 * Loads a prefab from Resources by path, instantiates it at the origin and activates it.
 */
using UnityEngine;

public class PopDialogControl : ControlsBase<PopDialogControl>
{
    public void popSecPageDialog(string path)
    {
        GameObject dialog = (GameObject)Object.Instantiate(ResourcesLoad.Load(path), Vector3.zero, Quaternion.identity);
        dialog.SetActive(true);
    }
}
