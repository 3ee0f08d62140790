/*
 * Starts a four-player team match, either random against users or friendly. The friendly path is a
 * chain of calls: fetch the friend list, then on success ask the game server for the
 * connected-user list. After that it opens the friendly-match popup for Team4 and closes this one.
 */
using UnityEngine;

public class TeamMatchPopup : Popup
{
	public void OnClickedTeam4()
	{
		// A random match is against users, whatever the training mode set before.
		GameStage.Inst.isPVPAI = false;
		PagePVP.Inst.StartGame(GameSlotType.SlotType.Team4);
		ClosePopup();
	}

	public void OnClickedTeam4Friendly()
	{
		StartCoroutine(ProtocolManager.Inst.GetUserFriend(CallbackGetUserFriendForFriendlyMatch));
	}

	public void CallbackGetUserFriendForFriendlyMatch(int ret, ProtocolError error, int errorCode)
	{
		switch ((ProtocolState)ret)
		{
			case ProtocolState.Ok:
				GameServerManager.Inst.OnReqConnectedUserList(CallbackRequestConnectedUserListForFriendlyMatch);
				break;

			case ProtocolState.Error:
				// On an error nothing happens here, and this popup stays open.
				break;

			default:
				Debug.LogError("[CallbackGetUserFriend] Invalid Ret : " + ret);
				break;
		}
	}

	public void CallbackRequestConnectedUserListForFriendlyMatch(bool success)
	{
		PopupManager.Inst.AddPopup(new FriendFriendlyMatchParam(PopupManager.PopupType.FriendFrienlyMatch, GameSlotType.SlotType.Team4));
		ClosePopup();
	}
}
