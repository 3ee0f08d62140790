using UnityEngine;

/// <summary>
/// The waiting popup of a friendly PVP match; PVPFriendlyMatchingParam says at which step it opens.
/// </summary>
public class PVPFriendlyMatchingPopup : Popup
{
	public enum Step
	{
	}
}
