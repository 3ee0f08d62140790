using UnityEngine;
using System.Collections;

/// <summary>
/// The first stage. Shown by StageManager.Start behind the fade; it plays the logo sound, loads
/// the tables, the user data and the popups, creates the lobby and game stages hidden and then
/// changes to the lobby.
/// </summary>
public class LoginStage : MonoBehaviour
{
	/// <summary>
	/// How long the logo stays before loading starts; covers the first fade-in.
	/// </summary>
	public float m_logoDuration = 1.0f;

	void Start()
	{
		StartCoroutine("CoLogin");
	}

	IEnumerator CoLogin()
	{
		Debug.Log("[LoginStage] Start");
		SoundManager.Inst.PlaySfxLogo();

		yield return new WaitForSeconds(m_logoDuration);

		// Tables first: the user data and the popups read them.
		CSVManager.Inst.Load();
		Debug.Log("[LoginStage] Tables loaded");

		UserData.Inst.Load();
		yield return StartCoroutine(UserData.Inst.LoadFromServer());
		Debug.Log("[LoginStage] User data loaded");

		PopupManager.Inst.Load();

		StageManager.Inst.CreateLobbyStage(false);
		StageManager.Inst.CreateGameStage(false);
		Debug.Log("[LoginStage] Lobby and game stages created");

		StageManager.Inst.ChangeStage(StageManager.StageType.Lobby);
	}
}
