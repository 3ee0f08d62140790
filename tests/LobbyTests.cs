/*
 * Exercises lobby popups, the page menu and the flying energy effect inside a game started by
 * CoreTests.StartGame, advancing the engine clock by hand through EngineHost.Step and
 * EngineHost.Run. Each test opens a popup through Open, which adds it to PopupManager and fetches
 * it back by its popup type. The test then calls the popup's click handlers directly and checks
 * the widgets they switch. Tests that need network replies start the game and web servers first
 * and stop them in a finally block, and Pump interleaves engine frames with short sleeps so those
 * replies get processed. Saved flags are checked by loading a fresh UserStuff, so the save must
 * come before that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServerStub;
using UnityEngine;
using WebServerStub;
using Xunit;

/// <summary>
/// Lobby popups and menu in the started game (CoreTests.StartGame): each popup
/// opens through PopupManager.AddPopup on the example's prefab; buttons are the click handlers.
/// </summary>
public class LobbyTests
{
	/// <summary>
	/// Both properties read the singletons on every access, so each test sees the instances its own
	/// StartGame set up.
	/// </summary>
	static PopupManager PM { get { return PopupManager.Inst; } }
	static UserData User { get { return UserData.Inst; } }

	/// <summary>
	/// GetPopup is expected to hand back the popup registered for param.popupType; the cast throws
	/// if T is not that popup's component type.
	/// </summary>
	static T Open<T>(PopupParam param) where T : Popup
	{
		PM.AddPopup(param);
		return (T)PM.GetPopup(param.popupType);
	}

	/// <summary>
	/// Steps the engine at 30 frames per second until done holds, then fails with every logged
	/// error joined by " | " if it never did.
	/// </summary>
	static void Pump(Func<bool> done)
	{
		// The stand-in servers answer in real time, so the wait covers both clocks.
		System.Diagnostics.Stopwatch real = System.Diagnostics.Stopwatch.StartNew();
		// The loop keeps going while either limit is unspent and stops at the first frame where
		// done is true, so it gives up only after at least 500 frames (about 16.7 s of engine
		// time) and at least 10 real seconds.
		for (int i = 0; (i < 500 || real.Elapsed.TotalSeconds < 10) && !done(); i++)
		{
			EngineHost.Step(1 / 30f);
			// The short sleep lets the server threads deliver replies between frames.
			Thread.Sleep(2);
		}
		Assert.True(done(), "timed out; errors: " + string.Join(" | ", EngineHost.Errors));
	}

	/// <summary>
	/// Fails if anything was logged through EngineHost during the test, so it is called last, after
	/// every step has run.
	/// </summary>
	static void AssertNoErrors()
	{
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Claims quest 0 through both servers, checks the rows, the UTC countdown and the reload after
	/// login, then forces a day change while the popup is open.
	/// </summary>
	[Fact]
	public void QuestPopup_RewardClaimedThroughWebAndGameServer_DayRolls()
	{
		// A new user logs in with both servers running on the settings' ports.
		GameServer game;
		WebServer web;
		Example.Program.StartServers(out game, out web);
		try
		{
			CoreTests.StartGame();
			// Quest 0 gets progress equal to its target count, which makes its reward claimable;
			// the coin balance is kept for comparison after the claim.
			QuestData quest = User.userEvent.GetQuest(0);
			CSVQuestInfo csv = quest.csvQuestInfo;
			User.AddQuest((Const.QuestType)csv.questType, csv.count, 0, 0);
			int coin = User.coin;

			QuestPopup popup = Open<QuestPopup>(new PopupParam(PopupManager.PopupType.Quest, null));
			QuestItem[] rows = popup.m_parent.GetComponentsInChildren<QuestItem>();
			// The popup lists exactly six rows, in the same order as the user's quests.
			Assert.Equal(6, rows.Length);
			for (int i = 0; i < 6; i++)
			{
				CSVQuestInfo row = User.userEvent.GetQuest(i).csvQuestInfo;
				Assert.Equal(row.textKey.ToString(), rows[i].m_goMission.key);
				// Only coin and cash rewards have their icons checked; rows with any other reward
				// category skip the two asserts below.
				if (row.itemCategory != (int)Const.ItemCategory.Coin && row.itemCategory != (int)Const.ItemCategory.Cash) continue;
				Assert.Equal(row.itemCategory == (int)Const.ItemCategory.Coin, rows[i].m_goItemCoin.activeSelf);
				Assert.Equal(row.itemCategory == (int)Const.ItemCategory.Cash, rows[i].m_goItemCash.activeSelf);
			}
			Assert.Equal(csv.iconName, rows[0].m_goIconCoin.spriteName);
			// A skill card reward shows the skill's own icon and name.
			CSVSkillInfo skill = CSVManager.Inst.skillInfo.Values.First();
			// Row 5 is re-initialised with a made-up skill-card quest (key 99) whose reward is not
			// yet claimable, so the skill icon, atlas and name come from the first skill in the
			// table.
			rows[5].Init(5, new CSVQuestInfo { key = 99, count = 2, itemCategory = (int)Const.ItemCategory.Skill, itemIndex = skill.key }, 1, false, popup);
			Assert.True(rows[5].m_goItemSkill.activeSelf && !rows[5].m_goItemCoin.activeSelf && !rows[5].isRewardEnable);
			Assert.Same(skill.iconAtlas, rows[5].m_goIconSkill.atlas);
			Assert.Equal(skill.iconName, rows[5].m_goIconSkill.spriteName);
			Assert.Equal(Const.StringKey(skill.nameKey), rows[5].m_goItemName.key);
			// After AddQuest the progress label reads count/count, for example "3/3" for a target
			// of 3.
			Assert.Equal(csv.count + "/" + csv.count, rows[0].m_goCountNum.text);
			Assert.True(rows[0].isRewardEnable);

			// The seconds left until UTC midnight are read before the frame renders the label.
			int left = Help.GetTomorrowLeftTimeUtc();
			EngineHost.Step(1 / 30f);
			string[] shown = popup.m_goLeftTime.text.Split(':');
			// The label is hh:mm:ss, so "05:10:30" gives 5*3600 + 10*60 + 30 = 18630 seconds.
			int shownLeft = int.Parse(shown[0]) * 3600 + int.Parse(shown[1]) * 60 + int.Parse(shown[2]);
			// The lower bound allows the clock to tick up to two seconds between reading left and
			// rendering the label.
			Assert.InRange(shownLeft, left - 2, left);

			// The claim goes out to the servers, so Pump waits for the rewarded marker. The checks
			// then cover the local flag, the game server's record, the coin gain of itemCount and
			// the reward popup.
			rows[0].OnClickedReward();
			Pump(() => rows[0].m_goRewarded.activeSelf);
			Assert.False(rows[0].isRewardEnable);
			Assert.True(quest.isRewarded);
			Assert.True(game.Player.Quests[0].Claimed);
			Assert.Equal(coin + csv.itemCount, User.coin);
			Assert.True(PM.IsActivePopup(PopupManager.PopupType.RewardItemPopup));

			// Back to login: the web server's load keeps the quest the game server paid.
			StageManager.Inst.CallbackGotoLogin(0);
			// Allows up to 10 s for the lobby to load again and the fade overlay to close.
			CoreTests.RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Lobby && !FadeInOutManager.Inst.m_goFade.activeSelf, 10f);
			popup = Open<QuestPopup>(new PopupParam(PopupManager.PopupType.Quest, null));
			rows = popup.m_parent.GetComponentsInChildren<QuestItem>();
			Assert.True(rows[0].m_goRewarded.activeSelf);
			Assert.False(rows[0].isRewardEnable);

			// The popup stays open past UTC midnight: its rows are reloaded for the new day. (Ids
			// cleared: a shipped group has no second enabled quest to replace yesterday's.)
			typeof(QuestPopup).GetField("m_currDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(popup, Help.GetTodayDateUtc() - 1);
			// Every quest is dated yesterday with its id cleared, so the reload must give each one
			// today's date.
			foreach (QuestData q in User.userEvent.questData) { q.date = Help.GetTodayDateUtc() - 1; q.questId = 0; }
			// A single frame is enough for the popup to notice the new day and reset row 0.
			EngineHost.Step(1 / 30f);
			Assert.False(rows[0].m_goRewarded.activeSelf);
			Assert.False(User.userEvent.GetQuest(0).isRewarded);
			Assert.All(User.userEvent.questData, q => Assert.Equal(Help.GetTodayDateUtc(), q.date));
		}
		finally
		{
			// Stops both servers whether or not an assertion above failed.
			web.Stop();
			game.Stop();
		}
	}

	/// <summary>
	/// The boolean argument false gives the coin look and true gives the cash look. Each case is
	/// checked through the amount label, sprites, text key and glow colour.
	/// </summary>
	[Fact]
	public void RewardItem_CoinOrCash_SpritesTextAndBurst()
	{
		CoreTests.StartGame();
		RewardItemPopup popup = Open<RewardItemPopup>(new RewardItemParam(PopupManager.PopupType.RewardItemPopup, 120, false, "icon_coin", "icon_coin_glow"));
		Assert.Equal("x120", popup.m_goItemNum.text);
		Assert.Equal("icon_coin", popup.m_goItem.spriteName);
		Assert.Equal("icon_coin_glow", popup.m_goGlow.spriteName);
		Assert.Equal(Const.StringKey(Const.StringKeySys.DAILY_REWARDS_COIN_GET), popup.m_goItemGet.key);
		Assert.All(popup.m_glowBoxList, s => Assert.Equal("reward_glow_box_coin", s.spriteName));
		Assert.All(popup.m_glowStarList, s => Assert.Equal("reward_glow_star_coin", s.spriteName));
		Assert.Equal("grade_up2_glow", popup.m_glowGrade.spriteName);
		// The coin reward uses entry 1 of glow00ColorList for the glow tint.
		Assert.Equal(popup.glow00ColorList[1], popup.m_goGlow00.color);

		// The burst shows once the contents have grown, and grows over 0.7 s.
		GameObject burst = popup.GetComponentInChildren<TweenController>(true).gameObject;
		Assert.False(burst.activeSelf);
		// By 0.35 s the contents have grown, so the burst is shown partway through its growth. At
		// 0.85 s it has finished at scale 1.5, compared to 3 decimal places.
		EngineHost.Run(0.35f);
		Assert.True(burst.activeSelf);
		Assert.True(burst.transform.localScale.x > 0.5f && burst.transform.localScale.x < 1.5f);
		EngineHost.Run(0.5f);
		Assert.Equal(1.5f, burst.transform.localScale.x, 3);

		popup.ClosePopup();
		popup = Open<RewardItemPopup>(new RewardItemParam(PopupManager.PopupType.RewardItemPopup, 5, true, "icon_cash", "icon_cash_glow"));
		Assert.Equal("x5", popup.m_goItemNum.text);
		Assert.Equal(Const.StringKey(Const.StringKeySys.DAILY_REWARDS_CASH_GET), popup.m_goItemGet.key);
		Assert.All(popup.m_glowBoxList, s => Assert.Equal("reward_glow_box_ruby", s.spriteName));
		Assert.Equal("grade_up3_glow", popup.m_glowGrade.spriteName);
		// burst was taken from the first opening and is inactive again right after the second one.
		Assert.False(burst.activeSelf);
		AssertNoErrors();
	}

	/// <summary>
	/// Plays the level-up animation from level 1 to 2 and checks the gauge against the band between
	/// the level-2 and level-3 card counts.
	/// </summary>
	[Fact]
	public void SkillLevelUp_GaugeEndsInTheNextLevelsBand()
	{
		CoreTests.StartGame();
		// A skill that reaches at least level 3 is needed so a level-2-to-3 band exists.
		CSVSkillInfo csv = CSVManager.Inst.skillInfo.Values.First(s => s.levelMax >= 3);
		Const.SkillGrade grade = (Const.SkillGrade)csv.grade;
		int lv2 = CSVManager.Inst.GetSkillCountForLevel(grade, 2), lv3 = CSVManager.Inst.GetSkillCountForLevel(grade, 3);
		// One card past the level-2 threshold: with lv2 = 10 and lv3 = 30 the label is "1/20" and
		// the gauge fill is 1/20 = 0.05.
		int count = lv2 + 1;
		SkillData curr = new SkillData(), next = new SkillData();
		curr.Init(csv.key, count, 1);
		next.Init(csv.key, count, 2);

		SkillLevelUpPopup popup = Open<SkillLevelUpPopup>(new SkillLevelUpParam(PopupManager.PopupType.SkillLevelUp, curr, next, null));
		Assert.Equal(csv.iconName, popup.m_goSkillCardIcon.spriteName);
		Assert.Same(csv.iconAtlas, popup.m_goSkillCardIcon.atlas);
		Assert.Equal("Lv.1", popup.m_goSkillCardLevel.text);
		Assert.Equal(csv.statKey.ToString(), popup.m_goSkillInfoNextStat.key);
		// While the animation plays, the back button does not close the popup, and the popup is in
		// the level-up animator state.
		Assert.True(popup.isPlaying);
		Assert.False(popup.IsAndroidBackButtonClose);
		Assert.Equal("LobbyAni_shop_skillcard_level_up", popup.m_goAni.currentState);

		// Runs frames until the animation ends; only then do the level text, the gauge and
		// back-button closing switch to the new level.
		Pump(() => !popup.isPlaying);
		Assert.Equal("Lv.2", popup.m_goSkillCardLevel.text);
		Assert.Equal((count - lv2) + "/" + (lv3 - lv2), popup.m_goCountNum.text);
		Assert.Equal(1f * (count - lv2) / (lv3 - lv2), popup.m_goCountGauge.fillAmount, 3);
		Assert.True(popup.IsAndroidBackButtonClose);
		AssertNoErrors();
	}

	/// <summary>
	/// The OK button appears only when both terms are checked. Agree with one check leaves the
	/// popup open, and with both it closes and saves both flags.
	/// </summary>
	[Fact]
	public void Terms_OkOnlyWithBothChecks_AgreeSavesFlags()
	{
		CoreTests.StartGame();
		TermsPopup popup = Open<TermsPopup>(new PopupParam(PopupManager.PopupType.Terms, null));
		popup.OnClickedGameChecked();
		EngineHost.Step(1 / 30f);
		Assert.True(popup.m_goCheckedGame.activeSelf);
		Assert.False(popup.m_goOk.activeSelf);
		popup.OnClickedAgree();
		Assert.True(popup.gameObject.activeSelf);

		popup.OnClickedUserChecked();
		EngineHost.Step(1 / 30f);
		Assert.True(popup.m_goOk.activeSelf && popup.m_goCheckedAll.activeSelf);
		Assert.False(popup.m_goOkDisable.activeSelf);
		popup.OnClickedAgree();
		Assert.False(popup.gameObject.activeSelf);

		// A fresh UserStuff loaded from storage shows the flags were saved, not only set in
		// memory.
		UserStuff saved = new UserStuff();
		saved.Load();
		Assert.True(saved.termsGame && saved.termsUser);
	}

	/// <summary>
	/// No opens nothing and leaves the ignore flag alone. Yes opens the store page once and closes,
	/// and Ignore saves the flag.
	/// </summary>
	[Fact]
	public void Rating_YesOpensMarket_IgnoreSavesFlag()
	{
		CoreTests.StartGame();
		Application.openedURLs.Clear();
		RatingPopup popup = Open<RatingPopup>(new PopupParam(PopupManager.PopupType.Rating, null));
		popup.OnClickedNo();
		Assert.Empty(Application.openedURLs);
		Assert.False(User.userStuff.showRatingIgnore);

		popup = Open<RatingPopup>(new PopupParam(PopupManager.PopupType.Rating, null));
		popup.OnClickedYes();
		Assert.Equal(new[] { "market://details?id=game.example" }, Application.openedURLs);
		Assert.False(popup.gameObject.activeSelf);

		// The flag is reset and saved first, so a true value loaded afterwards can only have been
		// written by OnClickedIgnore.
		User.userStuff.showRatingIgnore = false;
		User.Save();
		popup = Open<RatingPopup>(new PopupParam(PopupManager.PopupType.Rating, null));
		popup.OnClickedIgnore();
		UserStuff saved = new UserStuff();
		saved.Load();
		Assert.True(saved.showRatingIgnore);
		// Ignore opened no URL, so the single entry is still the one from Yes.
		Assert.Single(Application.openedURLs);
	}

	/// <summary>
	/// Package 1001 shows the expert panel, while the hidden beginner panel still gets package
	/// 1000's icon. Go to shop closes the popup and switches the lobby to the shop page.
	/// </summary>
	[Fact]
	public void PremiumPackageResult_PanelOfItsPackage_GoToShop()
	{
		CoreTests.StartGame();
		// The param class is internal to the game (one assembly in Unity): made by its type name.
		PopupParam param = (PopupParam)Activator.CreateInstance(typeof(Popup).Assembly.GetType("PremiumPackageResultParam"),
			PopupManager.PopupType.PremiumPackagePurchase, 1001, null);
		PremiumPackageResultPopup popup = Open<PremiumPackageResultPopup>(param);
		Assert.False(popup.m_goBeginner.activeSelf);
		Assert.True(popup.m_goExpert.activeSelf);
		CSVInAppPurchaseInfo csv = CSVManager.Inst.inAppPurchaseInfo[1001];
		Assert.Equal(csv.spriteName, popup.m_goPackageExpert.m_spriteIcon.spriteName);
		Assert.Equal("x" + csv.count, popup.m_goPackageExpert.m_labelCount.text);
		Assert.Equal(CSVManager.Inst.inAppPurchaseInfo[1000].spriteName, popup.m_goPackageBeginner.m_spriteIcon.spriteName);

		popup.OnClickedGotoShop();
		Assert.False(popup.gameObject.activeSelf);
		// The page buttons and pages switch only after the lobby transition has run.
		EngineHost.Run(LobbyStage.TransitionDuration);
		PageMenuButton[] buttons = LobbyStage.Inst.m_pageMenu.m_goButton;
		Assert.True(buttons[(int)LobbyStage.Page.Shop].m_goIconEnable.activeSelf);
		Assert.False(buttons[(int)LobbyStage.Page.Stage].m_goIconEnable.activeSelf);
		Assert.True(LobbyStage.Inst.pageList.m_pageList[(int)LobbyPageList.PageIndex.Shop].gameObject.activeSelf);
		AssertNoErrors();
	}

	/// <summary>
	/// Covers the default page, the new badges, a page switch, the tutorial's forced pages and a
	/// menu that has no page yet.
	/// </summary>
	[Fact]
	public void PageMenu_SelectionTutorialStepsAndNewBadges()
	{
		CoreTests.StartGame();
		PageMenu menu = LobbyStage.Inst.m_pageMenu;
		PageMenuButton[] bt = menu.m_goButton;
		Assert.True(bt[(int)LobbyStage.Page.Stage].m_goIconEnable.activeSelf);
		// The tutorial button is hidden outside the tutorial.
		Assert.False(bt[(int)LobbyStage.Page.Tutorial].gameObject.activeSelf);

		// New badges: shop for card packs left to buy, skill for a new skill; none in the tutorial.
		User.dynamic.cardPackCoinLeftCount = 1;
		User.userStuff.isNewSkill = true;
		EngineHost.Step(1 / 30f);
		Assert.True(bt[(int)LobbyStage.Page.Shop].m_goIconNew[0].activeSelf);
		Assert.True(bt[(int)LobbyStage.Page.Skill].m_goIconNew[0].activeSelf);
		Assert.False(bt[(int)LobbyStage.Page.PVP].m_goIconNew[0].activeSelf);

		// The old page's icon clears at once, but the new page's icon and page appear only after
		// the transition.
		bt[(int)LobbyStage.Page.PVP].OnClicked();
		Assert.False(bt[(int)LobbyStage.Page.Stage].m_goIconEnable.activeSelf);
		EngineHost.Run(LobbyStage.TransitionDuration);
		Assert.True(bt[(int)LobbyStage.Page.PVP].m_goIconEnable.activeSelf);
		Assert.True(LobbyStage.Inst.pageList.m_pageList[(int)LobbyPageList.PageIndex.PVP].gameObject.activeSelf);

		// The tutorial leads to the skill page, then to the tutorial page.
		User.dynamic.tutorialStep = Const.TutorialStep.LobbyRewardOk_MoveSkill;
		LobbyStage.Inst.UpdateTutorialStep();
		EngineHost.Step(1 / 30f);
		Assert.False(bt[(int)LobbyStage.Page.Shop].m_goIconNew[0].activeSelf);
		Assert.True(bt[(int)LobbyStage.Page.Skill].m_goBtDisable.isEnabled && bt[(int)LobbyStage.Page.Skill].m_goEffect.activeSelf);
		Assert.False(bt[(int)LobbyStage.Page.Shop].m_goBtDisable.isEnabled);
		bt[(int)LobbyStage.Page.Skill].OnClicked();
		EngineHost.Run(LobbyStage.TransitionDuration);
		// Clicking the highlighted skill page moves the tutorial to its skill level-up step and
		// clears the highlight.
		Assert.Equal(Const.TutorialStep.LobbySkillLevelUp, User.dynamic.tutorialStep);
		Assert.False(bt[(int)LobbyStage.Page.Skill].m_goBtDisable.isEnabled);

		User.dynamic.tutorialStep = Const.TutorialStep.LobbySkillLevelUpOk_MoveTutorial;
		LobbyStage.Inst.UpdateTutorialStep();
		bt[(int)LobbyStage.Page.Tutorial].OnClicked();
		EngineHost.Run(LobbyStage.TransitionDuration);
		// Opening the tutorial page advances the tutorial to GamePlay02.
		Assert.Equal(Const.TutorialStep.GamePlay02, User.dynamic.tutorialStep);
		int dirty = menu.m_goPanel.dirtyCount;
		// Over the menu tween duration plus 0.1 s the panel is marked dirty exactly once more.
		EngineHost.Run(CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.LobbyMenuTweenDuration) + 0.1f);
		Assert.Equal(dirty + 1, menu.m_goPanel.dirtyCount);

		// A fresh menu (no page yet) whose first page comes with the transition.
		PageMenu fresh = UnityEngine.Object.Instantiate(StageManager.Inst.m_prefabLobbyStage).GetComponent<LobbyStage>().m_pageMenu;
		fresh.SetPage(LobbyStage.Page.PVP, true);
		EngineHost.Run(LobbyStage.TransitionDuration);
		Assert.True(fresh.m_goButton[(int)LobbyStage.Page.PVP].m_goIconEnable.activeSelf);
		AssertNoErrors();
	}

	/// <summary>
	/// Builds an Energy by hand and flies it from (0, -500) to (300, 400) with two 0.5 s position
	/// tweens, one on the object and one on its effect child.
	/// </summary>
	[Fact]
	public void Energy_FliesToItsColumnAndHides()
	{
		CoreTests.StartGame();
		BlockList blockList = GameStage.Inst.gameSlotMySelf.blockList;
		GameObject go = new GameObject("Energy");
		// The object is kept inactive while its components are added and wired, because Unity
		// delays Awake and OnEnable on an inactive object until it is activated.
		go.SetActive(false);
		Energy energy = go.AddComponent<Energy>();
		energy.m_parentEffect = new GameObject("Effect");
		energy.m_parentEffect.transform.SetParent(go.transform, false);
		energy.m_goTweenMove = go.AddComponent<TweenPosition>();
		energy.m_goTweenMove.duration = 0.5f;
		energy.m_goTweenCurve = energy.m_parentEffect.AddComponent<TweenPosition>();
		energy.m_goTweenCurve.duration = 0.5f;
		go.SetActive(true);

		// Init hides the object and leaves an EffectParticle child, still inactive, for the
		// fireball.
		energy.Init(blockList);
		Assert.False(go.activeSelf);
		EffectParticle fireball = go.GetComponentInChildren<EffectParticle>(true);
		Assert.NotNull(fireball);

		energy.Play(new Vector3(0f, -500f, 0f), new Vector3(300f, 400f, 0f), 5);
		Assert.True(energy.isPlaying && fireball.IsPlaying());
		// At 0.25 s, halfway through the tweens, the object is between start and target on x and
		// the effect child is offset to negative x.
		EngineHost.Run(0.25f);
		Assert.True(go.transform.localPosition.x > 0f && go.transform.localPosition.x < 300f);
		Assert.True(energy.m_parentEffect.transform.localPosition.x < 0f);
		// At 0.55 s both tweens have finished: the object is hidden at the exact target and the
		// fireball has stopped.
		EngineHost.Run(0.3f);
		Assert.False(go.activeSelf);
		Assert.False(energy.isPlaying || fireball.gameObject.activeSelf);
		Assert.Equal(new Vector3(300f, 400f, 0f), go.transform.localPosition);
		AssertNoErrors();
	}
}
