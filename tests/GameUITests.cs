/*
 * Checks HUD parts, game popups, and the exits and matches that talk to servers, all on a fully
 * started game. xUnit makes a new instance per test: the constructor resets the host, gives it a
 * unique prefs file, builds the scene and waits for the lobby to finish loading. Dispose resets
 * again, stops any server a test started and deletes that file. Helpers build parts under an
 * inactive holder, open popups through PopupManager, and find the one active object in a set.
 * Tests that need servers start them with Example.Program.StartServers into the fields that
 * Dispose stops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServerStub;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebServerStub;
using Xunit;

/// <summary>
/// In-game UI and the game's popups, on the started game: the HUD parts are
/// built by the example's scene builders, the popups opened through PopupManager.
/// </summary>
public class GameUITests : IDisposable
{
	/// <summary>
	/// A new GUID per instance keeps each test's prefs file apart and lets Dispose delete it.
	/// </summary>
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "gameui-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
	GameServer m_server;
	WebServer m_web;

	public GameUITests()
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = m_prefs;
		PlayerPrefs.DeleteAll();
		Application.isEditor = true;
		Example.Scene.Build();
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Lobby && LobbyStage.Inst.IsLoadingComplete(), 10f);
	}

	public void Dispose()
	{
		// xUnit calls Dispose even after a failed assert, so the servers and the prefs file never
		// outlive the test.
		EngineHost.Reset();
		if (m_server != null) m_server.Stop();
		if (m_web != null) m_web.Stop();
		UICamera.currentTouch = null;
		File.Delete(m_prefs);
	}

	static void RunUntil(Func<bool> done, float maxSeconds)
	{
		// Replies from the stand-in servers take real time, so the wait covers both clocks.
		System.Diagnostics.Stopwatch real = System.Diagnostics.Stopwatch.StartNew();
		// Unlike CoreTests.RunUntil, each frame also sleeps 1 ms so the server threads get real
		// time, and a timeout here reports no host errors.
		for (float t = 0; (t < maxSeconds || real.Elapsed.TotalSeconds < maxSeconds) && !done(); t += 1 / 30f)
		{
			EngineHost.Step(1 / 30f);
			Thread.Sleep(1);
		}
		Assert.True(done(), "condition not reached in " + maxSeconds + " s");
	}

	static void Run(float seconds) { EngineHost.Run(seconds); }

	/// <summary>Built under an inactive holder (as in a prefab), then woken.</summary>
	static T Build<T>(Func<GameObject, T> build) where T : Component
	{
		GameObject holder = new GameObject("Holder");
		holder.SetActive(false);
		T c = build(holder);
		holder.SetActive(true);
		return c;
	}

	static bool SfxPlaying(Const.SoundType type)
	{
		// Looks at every source under SoundManager, inactive ones included, for one playing the
		// clip that the sound table gives for this type.
		AudioClip clip = CSVManager.Inst.soundInfo[(int)type].clip;
		return SoundManager.Inst.GetComponentsInChildren<AudioSource>(true).Any(a => a.clip == clip && a.isPlaying);
	}

	static int Active(GameObject[] list)
	{
		// Returns the index of the only active object, or -1 when none is active; a second active
		// one fails the test at once.
		int idx = -1;
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].activeSelf)
			{
				Assert.Equal(-1, idx);
				idx = i;
			}
		}
		return idx;
	}

	static SkillData Skill(Const.SkillType type)
	{
		// First throws when no skill row has this type, where BoardTests.Skill returns null.
		CSVSkillInfo csv = CSVManager.Inst.skillInfo.Values.First(s => s.skillType == (int)type);
		SkillData sd = new SkillData();
		sd.Init(csv.key, 1, 1);
		return sd;
	}

	static bool PageSelected(LobbyStage.Page page)
	{
		// A page counts as selected when the enabled icon of its menu button is active.
		return LobbyStage.Inst.m_pageMenu.m_goButton[(int)page].m_goIconEnable.activeSelf;
	}

	/// <summary>The manager's popup of the type (GetPopup finds only popups opened before).</summary>
	static Popup PopupOf(PopupManager.PopupType type)
	{
		// Takes the child at the type's index, so the popup parent's children must be in PopupType
		// order.
		return PopupManager.Inst.m_parentPopup.transform.GetChild((int)type).GetComponent<Popup>();
	}

	static Popup Open(PopupParam param)
	{
		// Fails unless the popup that GetPopup finds after AddPopup is active.
		PopupManager.Inst.AddPopup(param);
		Popup p = PopupManager.Inst.GetPopup(param.popupType);
		Assert.True(p.gameObject.activeSelf);
		return p;
	}

	[Fact]
	public void HudShowsAttackedCountComboStateFrameTeamUserAndSkills()
	{
		GameSlotUIOther ui = Build(Example.Scene.BuildGameSlotUIOther);
		ui.Init(false, Const.EffectType.Empty, Const.EffectType.Empty);

		ui.SetAttackedBlockCount(3);
		Assert.Equal(3, ui.goAttackedBlockList.currCount);
		Assert.True(SfxPlaying(Const.SoundType.OffenseWaitingRoom));
		Assert.False(ui.m_goEffectAttackedByOther.enabled);     // +3: no shake
		ui.SetAttackedBlockCount(10);
		Assert.True(ui.m_goEffectAttackedByOther.enabled);      // +7: shake
		Assert.Equal("10", ui.goAttackedBlockList.m_goCount.text);

		ui.SetCombo(true, 12);
		Assert.Equal("12", ui.goComboUI.m_goImageLabel.text);
		ui.SetCombo(false);
		Assert.False(ui.goComboUI.gameObject.activeSelf);

		// SetState shows exactly one state object; Lose also closes the frame and sets the shutter
		// to Rank.
		ui.SetState(GameSlot.State.Play, 0);
		Assert.Equal((int)GameSlot.State.Play, Active(ui.m_goStateUI));
		Assert.True(ui.m_goFrameOpen.activeSelf);
		ui.SetState(GameSlot.State.Lose, 3);
		Assert.Equal((int)GameSlot.State.Lose, Active(ui.m_goStateUI));
		Assert.False(ui.m_goFrameOpen.activeSelf);
		Assert.Equal(GameCloseShutter.ShutterState.Rank, ui.GetShutterState());

		ui.InitGameFrame(GameSlotType.SlotType.Team4, false);
		ui.InitTeamIcon(GameSlotType.SlotType.Team4, false, 0);
		Assert.Equal(2, Active(ui.m_goGameFrame));              // TeamEnemy
		Assert.Equal(1, Active(ui.m_goGameTeam));               // Red
		ui.InitGameFrame(GameSlotType.SlotType.FFA4, false);
		ui.InitTeamIcon(GameSlotType.SlotType.FFA4, false, 0);
		Assert.Equal(0, Active(ui.m_goGameFrame));              // FFA
		Assert.Equal(3, Active(ui.m_goGameTeam));               // Violet

		ui.InitUserInfo("Bob", "kr");
		Assert.Equal("Bob", ui.m_goUserId.text);
		Assert.True(ui.m_goUserFlag.gameObject.activeSelf);
		// The name "Empty" hides both the name label and the flag.
		ui.InitUserInfo("Empty", "kr");
		Assert.False(ui.m_goUserId.gameObject.activeSelf);
		Assert.False(ui.m_goUserFlag.gameObject.activeSelf);

		// Two skills: each shows 0.5 s, then its used mark 0.5 s.
		SkillData a = Skill(Const.SkillType.Electric), b = Skill(Const.SkillType.Blade);
		ui.UseSkill(new List<SkillData> { a, b });
		// After a first 0.1 s step, the first skill shows; 0.5 s later its used mark appears,
		// after another 0.5 s the second skill shows, and 1.1 s on the button is hidden.
		EngineHost.Step(0.1f);
		SkillButton bt = ui.m_useSkillButton;
		Assert.True(bt.gameObject.activeSelf);
		Assert.Same(a, bt.skillData);
		Assert.Equal(a.csv.iconName, bt.m_goIcon.spriteName);
		Assert.False(bt.m_goUsed.activeSelf);
		Run(0.5f);
		Assert.True(bt.m_goUsed.activeSelf);
		Run(0.5f);
		Assert.Same(b, bt.skillData);
		Run(1.1f);
		Assert.False(bt.gameObject.activeSelf);
	}

	[Fact]
	public void SkillCardsFanFollowTheDragAndUseAboveTheLine()
	{
		// BlackOut is aimed at others: locked in a stage.
		Const.SkillType[] hand = { Const.SkillType.Electric, Const.SkillType.CopySkill, Const.SkillType.BlackOut };
		// The skills are bought and set in slots 0 to 2 before PlayStage1, so the game's skill
		// list is built from them.
		for (int i = 0; i < hand.Length; i++)
		{
			SkillData skill = Skill(hand[i]);
			UserData.Inst.PurchaseSkillByServer(skill.csv, 1);
			UserData.Inst.inven.SetSlotSkill(i, skill.skillId);
		}
		GameSlotMySelf slot = CoreTests.PlayStage1();
		GameSkillList list = slot.m_goGameSkillList;
		Assert.True(slot.IsEnableUseSkill());
		SkillData electric = list.m_goGameSkillSlot[0].currSkillData;
		GameObject card0 = list.m_goGameSkillSlot[0].gameObject, card1 = list.m_goGameSkillSlot[1].gameObject;
		Vector3 origin = list.transform.position;
		// The touch starts 1200 above the list, below the use line; the drag to 1500 later crosses
		// it.
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = origin + new Vector3(0, 1200, 0) };

		card0.SendMessage("OnPress", true);                          // first press opens the fan
		Assert.True(list.isGameSkillOn);
		Run(0.2f);
		card0.SendMessage("OnPress", false);
		Assert.Equal(1.3f, card0.transform.localScale.x, 3);
		Assert.Equal(9.5f, list.m_goGameSkillSlot[0].transform.localRotation.eulerAngles.z, 2);

		card0.SendMessage("OnPress", true);                          // picks the card
		Assert.True(list.m_goPressedMove.activeSelf);
		Assert.False(list.m_goGameSkillSlot[0].m_skillCard.gameObject.activeSelf);
		EngineHost.Step(1 / 30f);
		Assert.True(list.m_goPressedSkillCardUseDisable.activeSelf);  // below the line

		// The moving card follows the touch to y 1500 at once, and is shown as usable one frame
		// later.
		UICamera.currentTouch.pos = origin + new Vector3(0, 1500, 0);
		card0.SendMessage("OnDrag", Vector2.zero);
		Assert.Equal(1500f, list.m_goPressedSkillCardMovePos.transform.localPosition.y);
		EngineHost.Step(1 / 30f);
		Assert.True(list.m_goPressedSkillCardUseEnable.activeSelf);   // above the line

		// Releasing above the line uses electric. After 1 s the card is gone, the copy skill in
		// slot 1 has taken electric and shows its copy mark, and the fan is closed.
		card0.SendMessage("OnPress", false);
		Run(1f);
		Assert.False(card0.activeSelf);                               // used: its one use gone
		Assert.Same(electric, slot.lastUseSkillData);
		Assert.Same(electric, list.m_goGameSkillSlot[1].currSkillData);  // the copy skill took it
		Assert.True(list.m_goGameSkillSlot[1].m_skillCard.m_goCopySkill.activeSelf);
		Assert.False(list.isGameSkillOn);

		// A locked card in Stage mode: its tooltip, arrow at its place among the cards left.
		card1.SendMessage("OnPress", true);
		card1.SendMessage("OnPress", false);
		EngineHost.Step(1 / 30f);
		list.m_goGameSkillSlot[2].gameObject.SendMessage("OnPress", true);
		Assert.True(list.m_goTooltipDisableSkillSpecial.activeSelf);
		Assert.Equal(1, Active(list.m_goTooltipDisableSkillSpecialArrow));
		Run(2.1f);
		Assert.False(list.m_goTooltipDisableSkillSpecial.activeSelf);

		// Released below the line after a used card: the card goes back into the hand.
		UICamera.currentTouch.pos = origin + new Vector3(0, 1200, 0);
		card1.SendMessage("OnPress", true);
		EngineHost.Step(1 / 30f);
		card1.SendMessage("OnDrag", Vector2.zero);
		EngineHost.Step(1 / 30f);
		card1.SendMessage("OnPress", false);
		Assert.False(list.m_goPressedMove.activeSelf);
		Assert.True(list.m_goGameSkillSlot[1].m_skillCard.gameObject.activeSelf);
		Run(1f);
		Assert.True(card1.activeSelf);
		Assert.Equal(Vector3.zero, list.m_goGameSkillSlot[1].m_skillCard.transform.localPosition);
		Assert.Same(electric, slot.lastUseSkillData);
	}

	[Fact]
	public void LoseScreenAfterShutter_ExitPerGameMode()
	{
		GameSlotUIMySelf ui = Build(Example.Scene.BuildGameSlotUIMySelf);
		ui.Init(true, Const.EffectType.Empty, Const.EffectType.Empty);
		ui.InitGameFrame(GameSlotType.SlotType.FFA2, true);

		// For a rank-2 game over the shutter plays first, and the lose screen follows within 2 s
		// more.
		ui.ShowGameCloseShutterAndGameOver(2);
		Assert.True(ui.IsPlayingLoseUI());
		Run(0.5f);
		Assert.False(ui.m_goGameLoseUI.activeSelf);                  // the shutter first
		RunUntil(() => ui.m_goGameLoseUI.activeSelf, 2f);
		Assert.False(ui.IsPlayingLoseUI());

		// Stage: back to the lobby's stage page.
		LobbyStage.Inst.SetPage(LobbyStage.Page.Shop, false);
		// SetStageGame(1) puts the game in Stage mode, which is why Exit returns to the lobby's
		// stage page.
		GameStage.Inst.SetStageGame(1);
		ui.OnClickedExit();
		Assert.False(ui.m_goGameLoseUI.activeSelf);
		Run(1.5f);
		Assert.True(PageSelected(LobbyStage.Page.Stage));

		// PVPUser: the lose screen waits for the game server's exit result, then the result.
		Example.Program.StartServers(out m_server, out m_web);
		// The game server will report rank 2 for the exit, and the test checks that it reaches
		// gamePlayRankByServer.
		m_server.Player.Match = new MatchRecord { Rank = 2, EloChange = 10 };
		ui.SetShowGameOver(true, true);
		GameStage.Inst.SetPVPGame(Const.GameMode.PVPUser, GameSlotType.SlotType.FFA2, null);
		ui.OnClickedExit();
		Assert.True(ui.m_goGameLoseUI.activeSelf);
		Popup result = PopupOf(PopupManager.PopupType.PvpGameLose);
		RunUntil(() => result.gameObject.activeSelf, 5f);
		Assert.False(ui.m_goGameLoseUI.activeSelf);
		Assert.Equal(2, GameStage.Inst.gameSlotMySelf.gamePlayRankByServer);

		// The game server has gone: the failed exit result opens notice 179 → login.
		m_server.Stop();
		int loads = 0;
		// Loads of scene 0 are counted by a callback, so the notice's OK is seen to reload the
		// first scene exactly once.
		SceneManager.RegisterScene(0, () => loads++);
		ui.SetShowGameOver(true, true);
		ui.OnClickedExit();
		Notice notice = (Notice)PopupOf(PopupManager.PopupType.NoticeSimple);
		RunUntil(() => notice.gameObject.activeSelf, 5f);
		Assert.Equal("179", notice.m_goMessage.key);
		Assert.True(ui.m_goGameLoseUI.activeSelf);
		notice.OnClickedOk();
		EngineHost.Step(1 / 30f);
		Assert.Equal(1, loads);
	}

	[Fact]
	public void ShutterShowsRankOrWinLoseAndEnds_FrameClosedShowsRank()
	{
		GameObject prefab = Example.Scene.BuildGameCloseShutterPrefab();
		// The shutter is a prefab instance added under the inactive holder and woken with it.
		GameCloseShutter s = Build(h => NGUITools.AddChild(h, prefab).GetComponent<GameCloseShutter>());
		s.Init(false, false);
		Assert.False(s.m_goFrameFFAorMyTeam.activeSelf);
		Assert.True(s.m_goFrameTeamEnemy.activeSelf);

		s.SetState(GameCloseShutter.ShutterState.Rank, 3);
		Assert.True(s.isPlaying);
		Assert.Equal(ExLocalization.Instance.GetString(Const.StringKey(805)), s.m_goRankNum.spriteName);
		Assert.False(s.m_goRank.activeSelf);
		// The rank drops after 0.3 s with its sound. 0.3 s later the others' effect plays, not the
		// player's own, and it all ends within one more second.
		Run(0.4f);
		Assert.True(s.m_goRank.activeSelf);                           // dropped after 0.3 s
		Assert.True(SfxPlaying(Const.SoundType.GameEndShutter));
		Run(0.3f);
		Assert.True(s.m_goEffectOther.IsPlaying());
		Assert.False(s.m_goEffectMySelf.gameObject.activeSelf);
		RunUntil(() => !s.isPlaying, 1f);

		s.SetState(GameCloseShutter.ShutterState.Win);
		Assert.True(s.m_goWin.gameObject.activeSelf);
		Assert.False(s.m_goLose.gameObject.activeSelf);
		Assert.False(s.m_goRankNum.gameObject.activeSelf);

		GameFrameClosed f = Build(Example.Scene.BuildGameFrameClosed);
		// Rank 2 activates index 1, so the rank objects are ordered from rank 1; with true the
		// frame shows empty and no rank at all.
		f.Init(false, 2);
		Assert.False(f.m_goEmpty.activeSelf);
		Assert.Equal(1, Active(f.m_goRank));
		f.Init(true, 2);
		Assert.True(f.m_goEmpty.activeSelf);
		Assert.Equal(-1, Active(f.m_goRank));
		f.SetFrameTeam(false);
		Assert.True(f.m_goBgEnemy.activeSelf);
		Assert.False(f.m_goBg.activeSelf);
	}

	[Fact]
	public void StageWonAndLost_LabelsStarsReplayAndOneSave()
	{
		int ret = -1;
		// A win on stage 7 with 1234 points, 2 stars and 50 coins; the callback records the
		// popup's choice in ret.
		StageGameWinPopup win = (StageGameWinPopup)Open(new StageGameWinParam(PopupManager.PopupType.StageGameWin, 1, 7, 1234, 2, 50, r => ret = r));
		Assert.Equal("Stage 7", win.m_goStageNum.text);
		Assert.Equal("1234", win.m_goGamePoint.text);
		Assert.Equal("50", win.m_goRewardCoin.text);
		Assert.Equal("LobbyAni_win_popup", win.m_goAni.currentState);
		Run(1.3f);
		Assert.Equal(new[] { true, true, false }, win.m_goTweenStar.Select(t => t.gameObject.activeSelf));

		// Deleting User_Coin first shows that closing saves the user data; showing and hiding
		// again must not save a second time.
		PlayerPrefs.DeleteKey("User_Coin");
		win.OnClickedReplay();
		Assert.Equal(1, ret);
		Assert.True(PlayerPrefs.HasKey("User_Coin"));                // saved on close
		PlayerPrefs.DeleteKey("User_Coin");
		win.gameObject.SetActive(true);
		win.gameObject.SetActive(false);
		Assert.False(PlayerPrefs.HasKey("User_Coin"));               // once

		ret = -1;
		// The lose popup shows 0 points and no stars, and its replay also saves.
		StageGameLosePopup lose = (StageGameLosePopup)Open(new StageGameLoseParam(PopupManager.PopupType.StageGameLose, 1, 7, r => ret = r));
		Assert.Equal("Stage 7", lose.m_goStageNum.text);
		Assert.Equal("0", lose.m_goGamePoint.text);
		Assert.All(lose.m_goStar, g => Assert.False(g.activeSelf));
		lose.OnClickedReplay();
		Assert.Equal(1, ret);
		Assert.True(PlayerPrefs.HasKey("User_Coin"));
	}

	[Fact]
	public void StageInfo_CardsThenPlayStartsTheStage_SkillChangeOpensSkillPage()
	{
		UserInven inven = UserData.Inst.inven;
		// Electric goes in slot 0 and BlackOut in slot 1, with slot 2 left empty.
		int[] keys = { Skill(Const.SkillType.Electric).skillId, Skill(Const.SkillType.BlackOut).skillId };
		for (int i = 0; i < keys.Length; i++)
		{
			UserData.Inst.PurchaseSkillByServer(CSVManager.Inst.skillInfo[keys[i]], 1);
			inven.SetSlotSkill(i, keys[i]);
		}

		StageInfoPopup p = (StageInfoPopup)Open(new StageInfoParam(PopupManager.PopupType.StageInfo, 1, 1, 900, 2));
		Assert.Equal("900", p.m_goGamePoint.text);
		Assert.Equal(new[] { true, true, false }, p.m_goStar.Select(g => g.activeSelf));
		SkillCard[] cards = p.m_parentSkillCard.GetComponentsInChildren<SkillCard>(true);
		Assert.Equal(3, cards.Length);
		Assert.Equal(keys[0], cards[0].skillData.skillId);
		Assert.True(cards[0].isEnabled);
		Assert.False(cards[1].isEnabled);                              // locked in stage mode
		Assert.Equal(new[] { false, true, false }, p.m_goSkillLocked.Select(g => g.activeSelf));
		Assert.False(cards[2].gameObject.activeSelf);                  // empty slot

		// Skill change closes the popup, and after the lobby's transition the skill page is
		// selected.
		p.OnClickedSkillChange();
		Assert.False(p.gameObject.activeSelf);
		Run(LobbyStage.TransitionDuration);
		Assert.True(PageSelected(LobbyStage.Page.Skill));

		// isPVPAI is left true, as a training game would leave it; Play must clear it and set
		// Stage mode for stage 1.
		GameStage.Inst.isPVPAI = true;
		p = (StageInfoPopup)Open(new StageInfoParam(PopupManager.PopupType.StageInfo, 1, 1, 900, 2));
		p.OnClickedPlay();
		Assert.False(p.gameObject.activeSelf);
		Assert.False(GameStage.Inst.isPVPAI);
		Assert.Equal(Const.GameMode.Stage, GameStage.Inst.gameMode);
		Assert.Equal(1, GameStage.Inst.stageNum);
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game, 1f);
	}

	[Fact]
	public void TutorialPopups_BlockSkillAndAnimations()
	{
		// Any block row with a prefab name will do, since only placement is checked.
		CSVBlockInfo csv = CSVManager.Inst.blockInfo.Values.First(b => b.prefabName.Length > 0);
		Block block = new GameObject("Block").AddComponent<Block>();
		block.SetPosInBlockList(2, 1);
		BlockInfo info = new BlockInfo { block = block, csvBlockInfo = csv };
		TutorialGameNoticePopup n = (TutorialGameNoticePopup)Open(new TutorialGameNoticeParam(PopupManager.PopupType.TutorialGameNotice, 1001,
			TutorialGameNoticePopup.State.Block, info, null));
		Assert.Equal("1001", n.m_message.key);
		Assert.True(n.m_goBlockInfo.activeSelf);
		Assert.False(n.m_goSkill.activeSelf);
		Transform shown = n.m_parentBlock.transform.GetChild(0);
		// The block at column 2, row 1 is shown at (2 × 122, −1 × 122) = (244, −122), and the
		// block effect is moved to the same place.
		Assert.Equal(new Vector3(244, -122, 0), shown.localPosition);
		Assert.Equal(shown.localPosition, n.m_goBlockEffect.transform.localPosition);
		n.ClosePopup();

		SkillData[] skills = { Skill(Const.SkillType.Electric), Skill(Const.SkillType.Blade), Skill(Const.SkillType.UFO) };
		n = (TutorialGameNoticePopup)Open(new TutorialGameNoticeParam(PopupManager.PopupType.TutorialGameNotice, 1002,
			TutorialGameNoticePopup.State.Skill, info, skills));
		Assert.True(n.m_goSkill.activeSelf);
		Assert.False(n.m_goBlockInfo.activeSelf);
		GameSkillSlot[] slots = n.m_goGameSkillList.m_goGameSkillSlot;
		Assert.Equal(skills, slots.Select(s => s.currSkillData));
		// In the tutorial's skill list only the first slot is enabled.
		Assert.Equal(new[] { true, false, false }, slots.Select(s => s.isEnabled));
		Assert.Equal(skills[1].csv.iconName, slots[1].m_skillCard.m_goIcon.spriteName);
		n.ClosePopup();

		TutorialGameLosePopup lose = (TutorialGameLosePopup)Open(new PopupParam(PopupManager.PopupType.TutorialGameLose, null));
		Assert.Equal("Ani_popup_tutorial_gameover", lose.m_goAni.currentState);
		TutorialGamePlayPopup play = (TutorialGamePlayPopup)Open(new PopupParam(PopupManager.PopupType.TutorialGamePlay, null));
		Assert.Equal("Ani_popup_tutorial_shoot_01", play.m_goAnimation.currentState);
	}

	[Theory]
	[InlineData(GameSlotType.SlotType.FFA2)]
	[InlineData(GameSlotType.SlotType.FFA4)]
	[InlineData(GameSlotType.SlotType.Team4)]
	public void TrainingModeStartsAgainstTheComputer(GameSlotType.SlotType slotType)
	{
		TrainingModePopup p = (TrainingModePopup)Open(new PopupParam(PopupManager.PopupType.TrainingMode, null));
		// Calls OnClickedFFA2, OnClickedFFA4 or OnClickedTeam4 by name through reflection, picked
		// by the case's slot type.
		typeof(TrainingModePopup).GetMethod("OnClicked" + slotType).Invoke(p, null);

		Assert.False(p.gameObject.activeSelf);
		Assert.True(GameStage.Inst.isPVPAI);
		Assert.Equal(Const.GameMode.PVPAI, GameStage.Inst.gameMode);
		Assert.Equal(slotType, GameStage.Inst.slotType);
		Assert.NotNull(GameStage.Inst.aiLevelInfo);
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game, 1f);
	}

	[Fact]
	public void TeamMatch_RandomTeam4_OrFriendlyAfterFriendsAndConnectedUsers()
	{
		Example.Program.StartServers(out m_server, out m_web);
		// Member 77 gets friend 11 on the web server, changed under its lock, and 11 is listed as
		// connected on the game server.
		UserData.Inst.account.memberNo = 77;
		lock (m_web.Lock)
		{
			m_web.User(77).Friends.Add(new WebFriend { Nid = 11, EloNum = 1200, NickName = "alice" });
		}
		m_server.ConnectedUsers.Add("11");

		TeamMatchPopup p = (TeamMatchPopup)Open(new PopupParam(PopupManager.PopupType.TeamMatch, null));
		// A friendly match first loads friends from the web server and then the connected users
		// from the game server, and only then opens the friendly popup.
		p.OnClickedTeam4Friendly();
		Popup friendly = PopupOf(PopupManager.PopupType.FriendFrienlyMatch);
		RunUntil(() => friendly.gameObject.activeSelf, 5f);
		Assert.False(p.gameObject.activeSelf);
		Assert.True(UserData.Inst.friend.friendList.ContainsKey(11));
		Assert.Equal(new[] { "11" }, GameServerManager.Inst.connectedUserList);

		// The web server refuses: the popup stays, nothing more is asked.
		m_web.Stop();
		m_web = null;
		friendly.ClosePopup();
		p = (TeamMatchPopup)Open(new PopupParam(PopupManager.PopupType.TeamMatch, null));
		p.OnClickedTeam4Friendly();
		Run(2f);
		Assert.True(p.gameObject.activeSelf);
		Assert.False(friendly.gameObject.activeSelf);
		p.ClosePopup();

		GameStage.Inst.isPVPAI = true;                                // left by a training match
		p = (TeamMatchPopup)Open(new PopupParam(PopupManager.PopupType.TeamMatch, null));
		// A random Team4 match starts a PVPUser game at once, without waiting for any server.
		p.OnClickedTeam4();
		Assert.False(p.gameObject.activeSelf);
		Assert.Equal(Const.GameMode.PVPUser, GameStage.Inst.gameMode);
		Assert.Equal(GameSlotType.SlotType.Team4, GameStage.Inst.slotType);
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game, 1f);
	}
}
