using UnityEngine;

/// <summary>
/// Panel that shows the player's own friend invite code.
/// </summary>
public class FriendCodePanelManager : MonoBehaviour
{
    public UILabel userCodeLabel;
}
