using UnityEngine.EventSystems;

public class UtilTools
{
    /// <summary>
    /// The pointer is over a UI object.
    /// </summary>
    public static bool ClickUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
