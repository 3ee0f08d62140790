/*
 * Starts a match against AI in one of three slot types; each button sets isPVPAI before StartGame
 * and then closes the popup.
 */
using UnityEngine;

public class TrainingModePopup : Popup
{
	public void OnClickedFFA2()
	{
		GameStage.Inst.isPVPAI = true;

		PagePVP.Inst.StartGame(GameSlotType.SlotType.FFA2);
		ClosePopup();
	}

	public void OnClickedFFA4()
	{
		GameStage.Inst.isPVPAI = true;

		PagePVP.Inst.StartGame(GameSlotType.SlotType.FFA4);
		ClosePopup();
	}

	public void OnClickedTeam4()
	{
		GameStage.Inst.isPVPAI = true;

		PagePVP.Inst.StartGame(GameSlotType.SlotType.Team4);
		ClosePopup();
	}
}
