using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component is added to the icons for player hearts. The component just sets the icon inactive when it is lost.
/// </summary>
public class HeartIcon : MonoBehaviour
{
    public void Disable()
    {
        // Deactivates the whole object, hiding the icon and its children.
        gameObject.SetActive(false);
    }
}
