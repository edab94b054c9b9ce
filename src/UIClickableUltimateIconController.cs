using UnibusEvent;
using UnityEngine;

/// <summary>
/// The ultimate icon: its button asks the current shape for its ultimate.
/// </summary>
public class UIClickableUltimateIconController : MonoBehaviour
{
    public static string Identifier => "UIClickableUltimateIcon";

    public enum Event
    {
        DO_ULTIMATE
    }

    public void DoUltimate()
    {
        Unibus.DispatchTag(Identifier + Event.DO_ULTIMATE);
    }
}
