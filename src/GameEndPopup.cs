using UnityEngine;

/// <summary>
/// Base of the popups shown around a stage game (StageInfoPopup derives from it); it adds nothing to
/// Popup itself.
/// </summary>
public class GameEndPopup : Popup
{
}
