/// <summary>
/// Rating prompt: Yes opens the market URL when set, Yes and Ignore both set and save the ignore
/// flag, and No only closes. The checkmark mirrors the flag every frame.
/// </summary>
public class RatingPopup : Popup
{
	public UnityEngine.GameObject m_goChecked;

	void LateUpdate()
	{
		m_goChecked.SetActive(UserData.Inst.userStuff.showRatingIgnore);
	}

	public void OnClickedYes()
	{
		if (NetworkManager.Inst.MarketURL != string.Empty)
		{
			UnityEngine.Application.OpenURL(NetworkManager.Inst.MarketURL);			
		}

		UserData.Inst.userStuff.showRatingIgnore = true;
		UserData.Inst.Save();
		ClosePopup();
	}

	public void OnClickedNo()
	{
		ClosePopup();
	}

	public void OnClickedIgnore()
	{
		UserData.Inst.userStuff.showRatingIgnore = true;
		UserData.Inst.Save();
		ClosePopup();
	}
}
