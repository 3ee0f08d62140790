/*
 * Drives the example scene from a clean start through login, lobby and game stages, and checks the
 * system manager and resource loading. StartGame and PlayStage1 are public and static so other
 * test classes reuse them. Both lean on engine singletons such as StageManager.Inst and
 * PopupManager.Inst, which only EngineHost.Reset clears, so StartGame must come before PlayStage1.
 * RunUntil steps 1/30 s frames until a condition holds or both game time and real time pass the
 * limit, then fails with the host's collected errors.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Start, stages, system and resources, through the example's scene.
/// </summary>
public class CoreTests
{
	/// <summary>
	/// Clean engine and prefs, the example's scene, then frames until the lobby has faded in.
	/// </summary>
	public static void StartGame()
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "core-tests-prefs.txt");
		// The prefs are cleared after being pointed at this class's file, so user data saved by an
		// earlier test does not carry over.
		PlayerPrefs.DeleteAll();
		Application.isEditor = true;
		Example.Scene.Build();
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Lobby && FadeCleared(), 10f);
	}

	public static void RunUntil(System.Func<bool> done, float maxSeconds)
	{
		// The login waits for the web server's reply, which takes real time.
		System.Diagnostics.Stopwatch real = System.Diagnostics.Stopwatch.StartNew();
		// The loop stops on time only when both clocks have passed maxSeconds. With 10 s, 300
		// frames of game time are not enough while under 10 s of real time has passed, so a slow
		// reply still gets the full limit.
		for (float t = 0; (t < maxSeconds || real.Elapsed.TotalSeconds < maxSeconds) && !done(); t += 1 / 30f)
		{
			EngineHost.Step(1 / 30f);
		}
		// done is checked once more, so a timeout fails here with the host's errors joined by " |
		// ".
		Assert.True(done(), "condition not reached in " + maxSeconds + " s; errors: " + string.Join(" | ", EngineHost.Errors));
	}

	/// <summary>
	/// Stage 1 from its info popup's Play, then frames until the player's board waits for its shot.
	/// </summary>
	public static GameSlotMySelf PlayStage1()
	{
		// Stage 1's info popup is opened and its Play handler called directly, without a touch.
		PopupManager.Inst.AddPopup(new StageInfoParam(PopupManager.PopupType.StageInfo, 1, 1, 0, 0));
		PopupManager.Inst.GetComponentInChildren<StageInfoPopup>().OnClickedPlay();
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game && GameStage.Inst.gameSlotMySelf.IsEnableShot(), 10f);
		// The main camera becomes the UI camera, so touch input sent later by the caller has a
		// camera.
		UICamera.currentCamera = Camera.main;
		return GameStage.Inst.gameSlotMySelf;
	}

	static bool FadeCleared()
	{
		// The fade is over once its object is inactive, not when its alpha reaches zero.
		return !FadeInOutManager.Inst.m_goFade.activeSelf;
	}

	[Fact]
	public void StartShowsLoginThenLobby()
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "core-tests-prefs.txt");
		PlayerPrefs.DeleteAll();
		Application.isEditor = true;
		Example.Scene.Build();

		// Login shows within 2 s while the lobby stage is not yet built.
		RunUntil(() => StageManager.Inst.loginStage.gameObject.activeSelf, 2f);
		Assert.Equal(StageManager.StageType.Login, StageManager.Inst.currStage);
		Assert.Null(StageManager.Inst.lobbyStage);

		// The lobby is current but still loading: the screen stays black until it completes.
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Lobby, 10f);
		Assert.False(StageManager.Inst.lobbyStage.IsLoadingComplete());
		EngineHost.Run(0.5f);
		Assert.Equal(1f, FadeInOutManager.Inst.m_panelFade.alpha);

		RunUntil(() => FadeCleared(), 3f);
		Assert.True(CSVManager.Inst.soundInfo.Count > 0);
		Assert.True(StageManager.Inst.lobbyStage.gameObject.activeSelf);
		Assert.True(StageManager.Inst.lobbyStage.IsLoadingComplete());
		Assert.False(StageManager.Inst.loginStage.gameObject.activeSelf);
		Assert.False(StageManager.Inst.gameStage.gameObject.activeSelf);
		Assert.Equal(0f, FadeInOutManager.Inst.m_panelFade.alpha);
		// true also searches inactive children, so this only checks that the notice popup exists.
		Assert.NotNull(PopupManager.Inst.GetComponentInChildren<Notice>(true));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LobbyToGameAndBackRebuildsGameStage()
	{
		StartGame();
		GameStage first = StageManager.Inst.gameStage;

		// Takes whichever stage key the table yields first, not a fixed stage.
		int stageNum = new System.Collections.Generic.List<int>(CSVManager.Inst.stageTable.Keys)[0];
		PopupManager.Inst.AddPopup(new StageInfoParam(PopupManager.PopupType.StageInfo, stageNum, 1, 0, 0));
		StageInfoPopup info = PopupManager.Inst.GetComponentInChildren<StageInfoPopup>();
		info.OnClickedPlay();
		Assert.False(info.gameObject.activeSelf);
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game && FadeCleared(), 5f);
		Assert.True(first.gameObject.activeSelf && first.isLoaded);
		Assert.Equal(Const.GameMode.Stage, first.gameMode);
		Assert.Equal(stageNum, first.stageNum);
		Assert.False(LobbyStage.Inst.gameObject.activeSelf);

		// Going back destroys the first GameStage, which then compares equal to null as destroyed
		// Unity objects do, and leaves a fresh inactive one.
		StageManager.Inst.ChangeStage(StageManager.StageType.Lobby);
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Lobby && FadeCleared(), 5f);
		Assert.True(first == null);
		Assert.False(StageManager.Inst.gameStage.gameObject.activeSelf);
		AudioSource bgm = GameObject.Find("AudioBgm").GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying && bgm.loop);
		Assert.Same(CSVManager.Inst.soundInfo[(int)Const.SoundType.BgmLobbyMain].clip, bgm.clip);
	}

	[Fact]
	public void ResetAndGotoLoginSavesClearedDataAndReloads()
	{
		StartGame();
		StageManager old = StageManager.Inst;
		// A non-zero value is saved first, so the later Load shows that the reset both cleared the
		// data and saved it.
		UserData.Inst.dynamic.cardPackCoinLeftCount = 5;
		UserData.Inst.Save();

		old.CallbackResetAndGotoLogin(0);
		// One frame lets the destroy happen before the old manager is compared with null.
		EngineHost.Step(1 / 30f);
		Assert.True(old == null);
		RunUntil(() => StageManager.Inst.loginStage.gameObject.activeSelf, 2f);
		Assert.Equal(StageManager.StageType.Login, StageManager.Inst.currStage);

		UserData.Inst.Load();
		Assert.Equal(0, UserData.Inst.dynamic.cardPackCoinLeftCount);
	}

	[Fact]
	public void NoSleepScheduleAndLongFocusLossReturnsToLogin()
	{
		StartGame();
		SystemManager sys = SystemManager.Inst;
		sys.SetNoSleep(false);
		// The sleep timeout is still the system setting after 1.5 s and is NeverSleep by 2.5 s.
		sys.SetTimeNoSleep(true, 2f);
		EngineHost.Run(1.5f);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		EngineHost.Run(1f);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		sys.gameObject.SendMessage("OnApplicationPause", true);
		Assert.True(sys.isPauseApplication);

		// Under 600 s away: the scene stays.
		sys.gameObject.SendMessage("OnApplicationFocus", false);
		EngineHost.Step(590f);
		sys.gameObject.SendMessage("OnApplicationFocus", true);
		EngineHost.Step(1 / 30f);
		Assert.True(sys != null);

		sys.gameObject.SendMessage("OnApplicationFocus", false);
		// 601 s passes the 600 s limit, so regaining focus destroys the system manager and the
		// game returns to login.
		EngineHost.Step(601f);
		sys.gameObject.SendMessage("OnApplicationFocus", true);
		EngineHost.Step(1 / 30f);
		Assert.True(sys == null);
		RunUntil(() => StageManager.Inst.loginStage.gameObject.activeSelf, 2f);
	}

	[Fact]
	public void LoadResourceFromBundleOrResources()
	{
		EngineHost.Reset();
		ResourceManager rm = ResourceManager.Instance;
		TextAsset res = rm.LoadResource("Settings/ServerSettings", typeof(TextAsset)) as TextAsset;
		Assert.Contains("<Settings>", res.text);

		// A registered bundle wins over Resources for its path.
		AssetBundle bundle = AssetBundle.LoadFromMemory(new byte[0]);
		TextAsset inBundle = new TextAsset("bundle");
		bundle.Add("main", inBundle);
		AssetBundle iconBundle = AssetBundle.LoadFromMemory(new byte[0]);
		Sprite icon = new Sprite();
		iconBundle.Add("icon", icon);
		rm.AddAssetBundleList("Settings/ServerSettings", "http://bundle/a", 1, bundle);
		// ProfileDefault loads the Atlases/Friend/iconDefault path, so registering a bundle there
		// makes it return the bundle's sprite.
		rm.AddAssetBundleList("Atlases/Friend/iconDefault", "http://bundle/b", 1, iconBundle);
		try
		{
			Assert.Same(inBundle, rm.LoadResource("Settings/ServerSettings", typeof(TextAsset)));
			Assert.Same(icon, rm.ProfileDefault);
			Assert.Equal(2, rm.GetAssetBundleListCount());
		}
		finally
		{
			// Unloading sits in finally because ResourceManager.Instance is shared, and a failed
			// assert would otherwise leave the bundles for later tests.
			rm.UnloadAssetBundles();
		}
		Assert.Equal(0, rm.GetAssetBundleListCount());
		Assert.IsType<TextAsset>(rm.LoadResource("Settings/ServerSettings", typeof(TextAsset)));
	}
}
