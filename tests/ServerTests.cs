using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServerStub;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game server jobs: each sent from its start through GameServerManager to the game server stand-in
// on the settings' port; then the error codes.
public class ServerTests : IDisposable
{
	readonly GameServer m_server;
	readonly WebServerStub.WebServer m_web;
	/// <summary>
	/// A new file per test instance keeps saved prefs from carrying over between tests.
	/// </summary>
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "servertests-" + Guid.NewGuid().ToString("N") + ".prefs");
	int m_sceneLoads = 0;

	public ServerTests()
	{
		Example.Program.StartServers(out m_server, out m_web);
		EngineHost.Reset();
		Application.isEditor = true;
		PlayerPrefs.FilePath = m_prefs;
		PlayerPrefs.DeleteAll();
		Example.Scene.Build();
		// The login stage loads the tables, the user data and the popups, then shows the lobby.
		EngineHost.Run(3f);
		Pump(() => StageManager.Inst.currStage == StageManager.StageType.Lobby);
		// The scene loader is registered only after the lobby is up, so m_sceneLoads counts only
		// the loads the test itself causes.
		SceneManager.RegisterScene(0, () => m_sceneLoads++);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		m_server.Stop();
		m_web.Stop();
		File.Delete(m_prefs);
	}

	static UserData User { get { return UserData.Inst; } }

	/// <summary>Hands the callback, calls Init and runs frames until the job calls back.</summary>
	static bool? Send(GameServerJob job, int p0 = 0, int p1 = 0, int p2 = 0, int p3 = 0)
	{
		// Null means no answer yet. If Pump gives up first, Send returns null and both Assert.True
		// and Assert.False fail on it.
		bool? result = null;
		job.SetCallback(ok => result = ok);
		job.Init(p0, p1, p2, p3);
		Pump(() => result != null);
		return result;
	}

	static void Pump(Func<bool> done)
	{
		// The stand-in servers answer in real time, so the wait covers both clocks.
		System.Diagnostics.Stopwatch real = System.Diagnostics.Stopwatch.StartNew();
		// The loop ends early once done is true. Otherwise it runs until both 300 frames and 10
		// real seconds have passed, so the wait lasts as long as the later of the two limits.
		for (int i = 0; (i < 300 || real.Elapsed.TotalSeconds < 10) && !done(); i++)
		{
			EngineHost.Step(1f / 30f);
			Thread.Sleep(3);
		}
	}

	/// <summary>A Normal-grade skill of the table that levels past 2.</summary>
	static CSVSkillInfo NormalSkill(int skip = 0)
	{
		// Skip picks a different skill for each value. First throws if the table has too few
		// matching skills.
		return CSVManager.Inst.skillInfo.Values.Where(s => s.grade == (int)Const.SkillGrade.Normal && s.levelMax >= 2).Skip(skip).First();
	}

	static int CardToCoin(CSVSkillInfo csv)
	{
		// This is the coin value of one surplus card for the skill's grade.
		return CSVManager.Inst.GetSkillCardToCoin((Const.SkillGrade)csv.grade);
	}

	/// <summary>The player owns the skill at level 1 and has the coins, on both sides.</summary>
	void Seed(CSVSkillInfo csv, int coin, int[] prices)
	{
		User.PurchaseSkillByServer(csv, 1);
		User.UpdateCoinByServer(coin, Const.LogCoin.None);
		m_server.Player.Coin = coin;
		m_server.Player.Skills[csv.key] = new SkillRecord { Level = 1, Count = 1, LevelUpPrices = prices };
	}

	[Fact]
	public void SkillLevelUp_SpendsCoinsAndRaisesLevel()
	{
		CSVSkillInfo csv = NormalSkill();
		Seed(csv, 500, new[] { 120 });

		// The level-up costs 120 coins: 500 - 120 = 380. That amount must appear on the client, on
		// the server and in the saved "User_Coin" pref.
		Assert.True(Send(new GameServerReqSkillLevelUp(), csv.key));

		Assert.Equal(380, User.coin);
		Assert.Equal(2, User.inven.GetSkillData(csv.key).level);
		// The client takes its timestamp from the server's answer.
		Assert.Equal(m_server.Player.Timestamp, User.timestamp);
		Assert.Equal(380, m_server.Player.Coin);
		Assert.Equal(380, SecurityPlayerPrefs.GetInt("User_Coin", -1));
		Assert.False(PopupManager.Inst.IsActivePopup(PopupManager.PopupType.NoticeSimple));
	}

	[Fact]
	public void SkillPackGacha_AddsCardsSpendsFreePackAndPaysSurplusAsCoins()
	{
		CSVSkillInfo owned = NormalSkill(), fresh = NormalSkill(1);
		Seed(owned, 0, new int[0]);
		User.UpdateFreePremiumPack(1);
		m_server.Player.FreePack = 1;
		// The owned skill keeps 3 cards at most: 4 more cards give 2 cards and 2 cards' worth of coins.
		m_server.Player.Skills[owned.key].CountMax = 3;
		m_server.Player.Skills[owned.key].CardToCoin = CardToCoin(owned);
		m_server.Player.Packs[7] = new PackRecord
		{
			CoinPrice = 300, FreePackUsable = true, TutorialReward = 2,
			Cards = { new CardRecord { SkillId = owned.key, Count = 4 }, new CardRecord { SkillId = fresh.key, Count = 2 } },
		};

		GameServerReqSkillPackGacha job = new GameServerReqSkillPackGacha();
		// The free pack is used, so the price of 300 is never taken from the 0 coins.
		Assert.True(Send(job, 7));

		Assert.Equal(0, User.freePremiumPack);
		// The owned skill has 1 card and a maximum of 3. Of the 4 cards drawn, 2 are kept and the
		// other 2 are paid as 2 * CardToCoin coins.
		Assert.Equal(2 * CardToCoin(owned), User.coin);
		Assert.Equal(3, User.inven.GetSkillData(owned.key).count);
		Assert.Equal(2, User.inven.GetSkillData(fresh.key).count);
		Assert.Equal(2, User.dynamic.tutorialReward);
		Assert.Equal(2, job.resultList.Count);
		// Only the skill the player did not own before is marked new.
		Assert.True(job.resultList.Single(r => r.csv.key == fresh.key).isNew);
		Assert.False(job.resultList.Single(r => r.csv.key == owned.key).isNew);
		Assert.Equal(m_server.Player.Coin, User.coin);
	}

	[Fact]
	public void AttendReward_CountsTheDayAndPaysWithPopups()
	{
		int today = Help.GetTodayDateUtc();
		m_server.Player.Attend = new AttendRecord
		{
			StartDate = today - 3, EndDate = today + 3, LastDate = today - 1, RewardCount = 1,
			Rewards = { new RewardRecord { Coin = 10 }, new RewardRecord { Coin = 50, Cash = 5, FreePack = 1 } },
		};

		// The last claim was yesterday with 1 reward already paid, so reward index 1 is due: 50
		// coins, 5 cash and 1 free pack. The count then rises to 2.
		Assert.True(Send(new GameServerReqReward(), (int)Const.RewardType.Reward_Attend, today));

		AttendData attend = User.userEvent.attendData;
		Assert.Equal(2, attend.rewardCount);
		Assert.Equal(today, attend.lastDate);
		Assert.Equal(50, User.coin);
		Assert.Equal(5, User.cash);
		Assert.Equal(1, User.freePremiumPack);
		Assert.True(PopupManager.Inst.IsActivePopup(PopupManager.PopupType.RewardItemPopup));
		Assert.True(PopupManager.Inst.IsActivePopup(PopupManager.PopupType.NoticeSimple));

		// The same day again: nothing to claim.
		Assert.False(Send(new GameServerReqReward(), (int)Const.RewardType.Reward_Attend, today));
		// The refused claim pays nothing, so the coins stay at 50.
		Assert.Equal(50, User.coin);
	}

	[Fact]
	public void QuestReward_MarksTheQuestAndAddsCards()
	{
		CSVSkillInfo csv = NormalSkill();
		int today = User.dynamic.todayDate;
		QuestData quest = User.userEvent.GetQuest(0);
		m_server.Player.Quests[0] = new QuestRecord { QuestId = quest.questId, Date = today, Completed = true };
		m_server.QuestRewards[quest.questId] = new RewardRecord { Coin = 30, Cards = { new CardRecord { SkillId = csv.key, Count = 2 } } };

		// The arguments are the reward type, quest slot 0, the quest id and the date the server
		// recorded.
		Assert.True(Send(new GameServerReqReward(), (int)Const.RewardType.Reward_Quest, 0, quest.questId, today));

		Assert.True(User.userEvent.GetQuest(0).isRewarded);
		Assert.Equal(30, User.coin);
		Assert.Equal(2, User.inven.GetSkillData(csv.key).count);
		// The server also marks the quest as claimed.
		Assert.True(m_server.Player.Quests[0].Claimed);
	}

	/// <summary>A user match lost on the board, its lose screen up: the player presses Exit.</summary>
	static GameSlotUIMySelf ExitUserMatch()
	{
		GameStage.Inst.SetPVPGame(Const.GameMode.PVPUser, GameSlotType.SlotType.FFA2, null);
		GameSlotUIMySelf ui = (GameSlotUIMySelf)GameStage.Inst.gameSlotMySelf.m_gameSlotUI;
		ui.m_goGameLoseUI.SetActive(true);
		ui.OnClickedExit();
		return ui;
	}

	[Fact]
	public void ExitResult_SetsTheSlotsStateAndShowsTheResult()
	{
		// The server's match result raises Elo from 1090 to 1105, a gain of 15.
		m_server.Player.Elo = 1090;
		m_server.Player.Match = new MatchRecord { Rank = 1, EloChange = 15 };

		GameSlotUIMySelf ui = ExitUserMatch();
		Pump(() => PopupManager.Inst.IsActivePopup(PopupManager.PopupType.PvpGameWin));

		GameSlotMySelf slot = GameStage.Inst.gameSlotMySelf;
		Assert.Equal(GameSlot.State.Win, slot.state);
		Assert.Equal(1, slot.gamePlayRankByServer);
		Assert.False(ui.m_goGameLoseUI.activeSelf);
		Assert.True(PopupManager.Inst.IsActivePopup(PopupManager.PopupType.PvpGameWin));
		Assert.Equal(1105, m_server.Player.Elo);
	}

	[Fact]
	public void ExitResult_NoAck_ShowsNoticeLeadingToLogin()
	{
		GameSlotUIMySelf ui = ExitUserMatch();
		Pump(() => PopupManager.Inst.IsActivePopup(PopupManager.PopupType.NoticeSimple));

		// With no Match record on the server, no result comes back. The lose screen stays up and
		// the slot keeps its Empty state.
		Assert.True(ui.m_goGameLoseUI.activeSelf);
		Assert.Equal(GameSlot.State.Empty, GameStage.Inst.gameSlotMySelf.state);
		((Notice)PopupManager.Inst.GetPopup(PopupManager.PopupType.NoticeSimple)).OnClickedOk();
		EngineHost.Step(1f / 30f);
		Assert.Equal(1, m_sceneLoads);
	}

	public static IEnumerable<object[]> ErrorCases()
	{
		// server timestamp, server coins, skill known to the server, data reset after OK
		yield return new object[] { ErrRetCode.kErrTimeStamp, 9, 500, true, false };
		// The server has 50 coins, less than the 120 the level-up costs.
		yield return new object[] { ErrRetCode.kErrPriceSmall, 0, 50, true, true };
		// The server has no record of the skill.
		yield return new object[] { ErrRetCode.kErrQuerySave, 0, 500, false, true };
	}

	[Theory]
	[MemberData(nameof(ErrorCases))]
	public void ErrorCode_ShowsNoticeLeadingToLogin_DataUnchanged(ErrRetCode code, int serverTimestamp, int serverCoin, bool serverKnowsSkill, bool resets)
	{
		CSVSkillInfo csv = NormalSkill();
		Seed(csv, 500, new[] { 120 });
		m_server.Player.Timestamp = serverTimestamp;
		m_server.Player.Coin = serverCoin;
		if (!serverKnowsSkill)
			m_server.Player.Skills.Clear();
		// Kept in a local so the check after OK reads this same object, whatever UserData.Inst
		// points to by then.
		UserData user = User;

		Assert.False(Send(new GameServerReqSkillLevelUp(), csv.key));

		Assert.Equal(500, user.coin);
		Assert.Equal(1, user.inven.GetSkillData(csv.key).level);
		// The failed job does not copy the server's timestamp.
		Assert.Equal(0, user.timestamp);
		Notice notice = (Notice)PopupManager.Inst.GetPopup(PopupManager.PopupType.NoticeSimple);
		Assert.True(notice.gameObject.activeSelf, code.ToString());

		notice.OnClickedOk();
		EngineHost.Step(1f / 30f);
		Assert.Equal(1, m_sceneLoads);
		// Cases marked resets end with 0 coins after the reload. The other case keeps its 500.
		Assert.Equal(resets ? 0 : 500, user.coin);
	}

	[Fact]
	public void LostConnection_EndsTheWaitingJobFailed()
	{
		// The server is stopped before the job is sent, so the job gets no answer from it.
		m_server.Stop();
		CSVSkillInfo csv = NormalSkill();
		Seed(csv, 500, new[] { 120 });

		Assert.False(Send(new GameServerReqSkillLevelUp(), csv.key));
		Assert.Equal(1, User.inven.GetSkillData(csv.key).level);
	}

	[Fact]
	public void ConnectedUserList_FillsTheListAndCallsBack()
	{
		m_server.ConnectedUsers.AddRange(new[] { "alice", "bob" });
		bool? result = null;
		GameServerManager.Inst.OnReqConnectedUserList(ok => result = ok);
		Pump(() => result != null);

		Assert.True(result);
		Assert.Equal(new[] { "alice", "bob" }, GameServerManager.Inst.connectedUserList);
	}

	/// <summary>Records what the manager hands a slot: the receive index, then the decoded event.</summary>
	class RecordingSlot : GameSlot
	{
		public readonly List<KeyValuePair<int, GameData>> received = new List<KeyValuePair<int, GameData>>();

		public override void AddReceivePacket(ReceivePacket packet)
		{
			// The base call runs first so the slot's normal handling still happens. The receive
			// index and the event are then read from the packet.
			base.AddReceivePacket(packet);
			int index = packet.Decode2();
			received.Add(new KeyValuePair<int, GameData>(index, GameData.DecodeGameData(packet)));
		}
	}

	[Fact]
	public void MatchPackets_GoToTheirSlotWithTheReceiveIndexFirst()
	{
		RecordingSlot slot = new GameObject("Slot2").AddComponent<RecordingSlot>();
		// Index 2 matches the slot number passed to SendGameData below.
		GameStage.Inst.gameSlots[2] = slot;
		// The client connects at its first request.
		bool? result = null;
		GameServerManager.Inst.OnReqConnectedUserList(ok => result = ok);
		Pump(() => result != null);

		// Each payload is a 2-byte receive index, a 2-byte data type and then the event's fields:
		// a 1-byte rank for Lose, or two floats for CharacterPos.
		m_server.SendGameData(2, new[]
		{
			new PacketWriter().Put2(5).Put2((int)GameDataType.GameDataType_Lose).Put1(3).ToArray(),
			new PacketWriter().Put2(6).Put2((int)GameDataType.GameDataType_CharacterPos).PutFloat(1.5f).PutFloat(-2f).ToArray(),
		});
		Pump(() => slot.received.Count == 2);

		Assert.Equal(new[] { 5, 6 }, slot.received.Select(r => r.Key));
		Assert.Equal(3, ((GameDataLose)slot.received[0].Value).rank);
		Assert.Equal(new Vector2(1.5f, -2f), ((GameDataCharacterPos)slot.received[1].Value).pos);
	}
}
