/*
 * Pressed-state overlay for a menu button: a child named "pressed" is shown on pointer down and
 * hidden on pointer up or exit.
 */
using UnityEngine; 
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix]
public class MenuBtnPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        transform.Find("pressed").gameObject.SetActive(true);
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.Find("pressed").gameObject.SetActive(false);
    }

    /// <summary>
    /// Hiding on exit clears the overlay when the pointer is dragged off before release.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.Find("pressed").gameObject.SetActive(false);
    }
}
