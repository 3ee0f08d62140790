using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServerStub;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs R1–R4: each job sent from its start through GameServerManager to the game server stand-in
// on a free loopback port; then the error codes.
public class ServerTests : IDisposable
{
	readonly GameServer m_server = new GameServer();
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "servertests-" + Guid.NewGuid().ToString("N") + ".prefs");
	int m_sceneLoads = 0;

	public ServerTests()
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = m_prefs;
		PlayerPrefs.DeleteAll();
		Example.Scene.Build();
		if (CSVManager.Inst.skillInfo.Count == 0)
			CSVManager.Inst.Load();
		SceneManager.RegisterScene(0, () => m_sceneLoads++);

		m_server.Start(0);
		GameServerManager.serverInfo = new SocketServerInfo("127.0.0.1", m_server.Port, ServerType.GameServer);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		m_server.Stop();
		GameServerManager.serverInfo = null;
		File.Delete(m_prefs);
	}

	static UserData User { get { return UserData.Inst; } }

	/// <summary>Hands the callback, calls Init and runs frames until the job calls back.</summary>
	static bool? Send(GameServerJob job, int p0 = 0, int p1 = 0, int p2 = 0, int p3 = 0)
	{
		bool? result = null;
		job.SetCallback(ok => result = ok);
		job.Init(p0, p1, p2, p3);
		Pump(() => result != null);
		return result;
	}

	static void Pump(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
		{
			EngineHost.Step(1f / 30f);
			Thread.Sleep(3);
		}
	}

	/// <summary>A Normal-grade skill of the table that levels past 2.</summary>
	static CSVSkillInfo NormalSkill(int skip = 0)
	{
		return CSVManager.Inst.skillInfo.Values.Where(s => s.grade == (int)Const.SkillGrade.Normal && s.levelMax >= 2).Skip(skip).First();
	}

	static int CardToCoin(CSVSkillInfo csv)
	{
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
	public void R1_SkillLevelUp_SpendsCoinsAndRaisesLevel()
	{
		CSVSkillInfo csv = NormalSkill();
		Seed(csv, 500, new[] { 120 });

		Assert.True(Send(new GameServerReqSkillLevelUp(), csv.key));

		Assert.Equal(380, User.coin);
		Assert.Equal(2, User.inven.GetSkillData(csv.key).level);
		Assert.Equal(m_server.Player.Timestamp, User.timestamp);
		Assert.Equal(380, m_server.Player.Coin);
		Assert.False(PopupManager.Inst.IsActivePopup(PopupManager.PopupType.NoticeSimple));
	}

	[Fact]
	public void R2_SkillPackGacha_AddsCardsSpendsFreePackAndPaysSurplusAsCoins()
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
		Assert.True(Send(job, 7));

		Assert.Equal(0, User.freePremiumPack);
		Assert.Equal(2 * CardToCoin(owned), User.coin);
		Assert.Equal(3, User.inven.GetSkillData(owned.key).count);
		Assert.Equal(2, User.inven.GetSkillData(fresh.key).count);
		Assert.Equal(2, User.dynamic.tutorialReward);
		Assert.Equal(2, job.resultList.Count);
		Assert.True(job.resultList.Single(r => r.csv.key == fresh.key).isNew);
		Assert.False(job.resultList.Single(r => r.csv.key == owned.key).isNew);
		Assert.Equal(m_server.Player.Coin, User.coin);
	}

	[Fact]
	public void R3_AttendReward_CountsTheDayAndPaysWithPopups()
	{
		int today = Help.GetTodayDateUtc();
		m_server.Player.Attend = new AttendRecord
		{
			StartDate = today - 3, EndDate = today + 3, LastDate = today - 1, RewardCount = 1,
			Rewards = { new RewardRecord { Coin = 10 }, new RewardRecord { Coin = 50, Cash = 5, FreePack = 1 } },
		};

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
		Assert.Equal(50, User.coin);
	}

	[Fact]
	public void R3_QuestReward_MarksTheQuestAndAddsCards()
	{
		CSVSkillInfo csv = NormalSkill();
		int today = User.dynamic.todayDate;
		QuestData quest = User.userEvent.GetQuest(0);
		m_server.Player.Quests[0] = new QuestRecord
		{
			QuestId = quest.questId, Date = today, Completed = true,
			Reward = new RewardRecord { Coin = 30, Cards = { new CardRecord { SkillId = csv.key, Count = 2 } } },
		};

		Assert.True(Send(new GameServerReqReward(), (int)Const.RewardType.Reward_Quest, 0, quest.questId, today));

		Assert.True(User.userEvent.GetQuest(0).isRewarded);
		Assert.Equal(30, User.coin);
		Assert.Equal(2, User.inven.GetSkillData(csv.key).count);
		Assert.True(m_server.Player.Quests[0].Claimed);
	}

	[Fact]
	public void R4_ExitResult_SetsTheSlotsStateAndResult()
	{
		m_server.Player.Elo = 1000;
		m_server.Player.Match = new MatchRecord { Rank = 1, EloChange = 15 };
		GameSlotMySelf slot = GameStage.Inst.gameSlotMySelf;

		bool? result = null;
		GameServerManager.Inst.OnReqExitResultGame(ok => result = ok);
		Pump(() => result != null);

		Assert.True(result);
		Assert.Equal(GameSlot.State.Win, slot.state);
		Assert.Equal(1, slot.gamePlayRankByServer);
		Assert.Equal(1015, m_server.Player.Elo);

		// No ended match left: the server does not ack.
		result = null;
		GameServerManager.Inst.OnReqExitResultGame(ok => result = ok);
		Pump(() => result != null);
		Assert.False(result);
	}

	public static IEnumerable<object[]> ErrorCases()
	{
		// server timestamp, server coins, skill known to the server, data reset after OK
		yield return new object[] { ErrRetCode.kErrTimeStamp, 9, 500, true, false };
		yield return new object[] { ErrRetCode.kErrPriceSmall, 0, 50, true, true };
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
		UserData user = User;

		Assert.False(Send(new GameServerReqSkillLevelUp(), csv.key));

		Assert.Equal(500, user.coin);
		Assert.Equal(1, user.inven.GetSkillData(csv.key).level);
		Assert.Equal(0, user.timestamp);
		Notice notice = (Notice)PopupManager.Inst.GetPopup(PopupManager.PopupType.NoticeSimple);
		Assert.True(notice.gameObject.activeSelf, code.ToString());

		notice.OnClickedOk();
		EngineHost.Step(1f / 30f);
		Assert.Equal(1, m_sceneLoads);
		Assert.Equal(resets ? 0 : 500, user.coin);
	}

	[Fact]
	public void LostConnection_EndsTheWaitingJobFailed()
	{
		m_server.Stop();
		CSVSkillInfo csv = NormalSkill();
		Seed(csv, 500, new[] { 120 });

		Assert.False(Send(new GameServerReqSkillLevelUp(), csv.key));
		Assert.Equal(1, User.inven.GetSkillData(csv.key).level);
	}

	[Fact]
	public void ConnectedUserList_AndMatchPacketsReachTheirReaders()
	{
		m_server.ConnectedUsers.AddRange(new[] { "alice", "bob" });
		bool? result = null;
		GameServerManager.Inst.OnReqConnectedUserList(ok => result = ok);
		Pump(() => result != null);

		Assert.True(result);
		Assert.Equal(new[] { "alice", "bob" }, GameServerManager.Inst.connectedUserList);
	}
}
