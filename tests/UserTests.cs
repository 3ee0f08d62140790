/*
 * Tests for the user data jobs: the constructor gives each test its own prefs file, a fresh engine
 * host and a lone UserData object, and swaps the shared CSV quest, attendance and achievement
 * tables for empty lists; Dispose puts the saved lists back and removes the quest keys the test
 * added. Quest registers rows, Roll fills one quest per group and then triggers the day check, and
 * Pump steps the engine until a condition holds so coroutine-driven requests can finish. StartWeb
 * starts both servers and sets member number 77, the key the tests use for their server-side
 * records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using UnityEngine;
using GameServerStub;
using WebServerStub;
using Xunit;

// The user data jobs on data each test makes (table rows are added for the test and taken out after),
// then the rules: quest progress per type, claimable, the day roll, attendance, friends, and the
// web round trip against the web server stand-in on the settings' port. Only the "UserData"
// object is built: these jobs need no other part of the scene.
public class UserTests : IDisposable
{
	/// <summary>
	/// Each test instance gets its own prefs file name from a fresh GUID; Dispose deletes it.
	/// </summary>
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "usertests-" + Guid.NewGuid().ToString("N") + ".prefs");
	/// <summary>
	/// One saved list for each of the six quest groups, indexed 0 to 5 like the loops in the
	/// constructor and Dispose.
	/// </summary>
	readonly List<CSVQuestInfo>[] m_savedGroups = new List<CSVQuestInfo>[6];
	/// <summary>
	/// Copy of the attendance rows taken before the constructor clears the shared list.
	/// </summary>
	readonly List<CSVAttendInfo> m_savedAttend;
	readonly List<CSVAchievementInfo> m_savedAchi;
	/// <summary>
	/// Keys added by Quest; its Count also gives the next key, so the first row is 200 and the
	/// second 201.
	/// </summary>
	readonly List<int> m_addedQuests = new List<int>();
	/// <summary>
	/// Assigned only by StartWeb, which sets m_game at the same time, so Dispose can check m_web
	/// alone before stopping both.
	/// </summary>
	WebServer m_web = null;
	GameServer m_game = null;

	public UserTests()
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = m_prefs;
		// Clears the new prefs file before UserData is added.
		PlayerPrefs.DeleteAll();
		new GameObject("UserData").AddComponent<UserData>();

		CSVManager csv = CSVManager.Inst;
		for (int i = 0; i < 6; ++i)
		{
			// A null group is saved as an empty list, so Dispose restores an empty list in its
			// place.
			m_savedGroups[i] = csv.questInfoGroup[i] == null ? new List<CSVQuestInfo>() : new List<CSVQuestInfo>(csv.questInfoGroup[i]);
			// A new list per group keeps Quest's Add calls away from the saved copies.
			csv.questInfoGroup[i] = new List<CSVQuestInfo>();
		}
		m_savedAttend = new List<CSVAttendInfo>(csv.attendInfo);
		csv.attendInfo.Clear();
		m_savedAchi = new List<CSVAchievementInfo>(csv.achiInfo);
		csv.achiInfo.Clear();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (m_web != null) { m_web.Stop(); m_game.Stop(); }
		CSVManager csv = CSVManager.Inst;
		// Restores the saved lists, dropping the ones the test filled.
		for (int i = 0; i < 6; ++i) csv.questInfoGroup[i] = m_savedGroups[i];
		// Only the keys this test added are removed from questInfo; all other rows stay.
		foreach (int key in m_addedQuests) csv.questInfo.Remove(key);
		csv.attendInfo.Clear();
		csv.attendInfo.AddRange(m_savedAttend);
		csv.achiInfo.Clear();
		csv.achiInfo.AddRange(m_savedAchi);
		File.Delete(m_prefs);
	}

	static UserData User { get { return UserData.Inst; } }
	static UserEvent Event { get { return UserData.Inst.userEvent; } }
	static int Today { get { return Help.GetTodayDateUtc(); } }
	/// <summary>
	/// Builds a yyyymmdd integer for UTC today shifted by the given days, e.g. month 3, day 5 ends
	/// in 0305; tests compare these values with Today and with stored quest and attendance dates.
	/// </summary>
	static int Date(int days) { DateTime d = DateTime.UtcNow.AddDays(days); return d.Year * 10000 + d.Month * 100 + d.Day; }

	/// <summary>A quest row in its group; keys 200+ stay clear of the shipped table (and fit the reward reply's byte).</summary>
	CSVQuestInfo Quest(int group, Const.QuestType type, int count, int p0 = -1, int p1 = -1, int p2 = -1)
	{
		// prob 10 and isEnable true make the row drawable when a group is rolled.
		CSVQuestInfo q = new CSVQuestInfo { key = 200 + m_addedQuests.Count, groupIdx = group, questType = (int)type, count = count,
			param00 = p0, param01 = p1, param02 = p2, prob = 10, isEnable = true };
		// The row is stored both under its key and in its group's list.
		CSVManager.Inst.questInfo[q.key] = q;
		CSVManager.Inst.questInfoGroup[group].Add(q);
		m_addedQuests.Add(q.key);
		return q;
	}

	/// <summary>One quest in each of the six groups, in slot order; rolls them.</summary>
	void Roll(params Func<int, CSVQuestInfo>[] rows)
	{
		// Each factory receives its slot index as the group, so slot i's quest comes from group i;
		// a factory that returns null adds nothing to that group.
		for (int i = 0; i < rows.Length; ++i) rows[i](i);
		Event.CheckTodayDateForQuest();
	}

	static int Count(int slot) { return Event.GetQuest(slot).count; }

	/// <summary>Short frames: a scene's login (after 1 s) stays away while the servers answer.</summary>
	static void Pump(Func<bool> done)
	{
		// At most 500 steps of 0.001 s engine time, which is 0.5 s in all, while each 2 ms sleep
		// gives other threads time to answer.
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineHost.Step(0.001f);
			Thread.Sleep(2);
		}
		// Checked again after the loop, so a condition that never held fails with "timed out".
		Assert.True(done(), "timed out");
	}

	void StartWeb()
	{
		Example.Program.StartServers(out m_game, out m_web);
		// Member 77 matches the m_web.User(77) records the web tests fill.
		User.account.memberNo = 77;
	}

	[Fact]
	public void Account_SavesIds_AndOtherDeviceIdResetsUserData()
	{
		UserAccount account = User.account;
		account.androidUniqueID = "device-A";
		account.memberNo = 77;
		User.UpdateCoinByServer(500, Const.LogCoin.None);
		User.pvp.winCount = 4;
		User.Save();

		UserAccount loaded = new UserAccount();
		// A new UserAccount reading the prefs shows what Save wrote.
		loaded.Load();
		Assert.Equal("device-A", loaded.androidUniqueID);
		Assert.Equal(77, loaded.memberNo);

		// Setting the same device id keeps the user data, so coin stays 500.
		loaded.androidUniqueID = "device-A";
		Assert.Equal(500, User.coin);

		loaded.androidUniqueID = "device-B";
		Assert.Equal("device-B", loaded.androidUniqueID);
		Assert.Equal(0, User.coin);
		Assert.Equal(0, User.pvp.winCount);
		// GetInt would return the default -1 for a missing key, so 0 shows that the coin key was
		// written back as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("User_Coin", -1));
	}

	[Fact]
	public void Achievements_EachMetOneReportedOnce_AndKeptThroughSaveLoad()
	{
		// With 5 wins, the threshold of 3 in row 801 is met but 802's threshold of 10 is not.
		CSVManager.Inst.achiInfo.Add(new CSVAchievementInfo { key = 801, achiType = (int)Const.AchievementType.PVPWinCount, param = 3 });
		CSVManager.Inst.achiInfo.Add(new CSVAchievementInfo { key = 802, achiType = (int)Const.AchievementType.PVPWinCount, param = 10 });
		CSVManager.Inst.achiInfo.Add(new CSVAchievementInfo { key = 803, achiType = (int)Const.AchievementType.Coin, param = 1 });
		User.pvp.winCount = 5;
		User.UpdateCoinByServer(5, Const.LogCoin.None);
		// Counts every matching log line so far, so the total only grows across checks.
		Func<int> reports = () => Debug.logs.Count(l => l.message.Contains("Achievement Complete"));

		User.achievement.CheckAndUpdate(Const.AchievementType.PVPWinCount);
		Assert.Equal(1, reports());
		Assert.Contains(Debug.logs, l => l.message.Contains("801:PVPWinCount"));

		// A repeat check reports nothing for 801, which is already done.
		User.achievement.CheckAndUpdate(Const.AchievementType.PVPWinCount);
		Assert.Equal(1, reports());

		// After Save, Reset and Load, 801 is still marked done and gives no second report, while
		// the coin check adds 803, making 2.
		User.achievement.Save();
		User.achievement.Reset();
		User.achievement.Load();
		User.achievement.CheckAndUpdate(Const.AchievementType.PVPWinCount);
		User.achievement.CheckAndUpdate(Const.AchievementType.Coin);
		Assert.Equal(2, reports());
	}

	[Fact]
	public void Quests_RollSixProgressClaimSaveAndLoad()
	{
		Roll(g => Quest(g, Const.QuestType.Login, 1), g => Quest(g, Const.QuestType.StageClear, 2),
			g => Quest(g, Const.QuestType.ShowAd, 1), g => Quest(g, Const.QuestType.PVPPlayWithFriend, 1),
			g => Quest(g, Const.QuestType.PVPRankPointAdd, 5), g => Quest(g, Const.QuestType.SkillCardPackGacha, 1));

		Assert.Equal(6, Event.questData.Count);
		Assert.All(Event.questData, q => Assert.Equal(Today, q.date));
		Assert.True(Event.IsEnableQuestReward(0));          // the login counts itself
		// Two stage clears reach the target count of 2.
		User.AddQuest(Const.QuestType.StageClear, 2, 0, 0);
		Assert.True(Event.IsEnableQuestReward(1));

		Event.Save();
		// A fresh UserEvent read from prefs should get the same ids, counts and claim state.
		UserEvent loaded = new UserEvent();
		loaded.Load();
		Assert.Equal(Event.questData.Select(q => q.questId), loaded.questData.Select(q => q.questId));
		Assert.Equal(2, loaded.GetQuest(1).count);
		Assert.True(loaded.IsEnableQuestReward(1));
	}

	[Fact]
	public void Attendance_OnlyInsideWindowAndOnceADay()
	{
		AttendData attend = Event.attendData;
		Assert.False(attend.isRewardEnable);                 // no event rows
		CSVManager.Inst.attendInfo.Add(new CSVAttendInfo { idx = 1, startDate = Date(-1), endDate = Date(1) });
		CSVManager.Inst.attendInfo.Add(new CSVAttendInfo { idx = 2, startDate = Date(-1), endDate = Date(1) });
		// Both rows' windows run from yesterday to tomorrow.
		Assert.True(attend.isRewardEnable);

		attend.lastDate = Today;
		// Already claimed today.
		Assert.False(attend.isRewardEnable);
		attend.lastDate = Date(-1);
		attend.rewardCount = 1;
		// One of two rows claimed, last claim yesterday.
		Assert.True(attend.isRewardEnable);
		attend.rewardCount = 2;                              // every row claimed
		Assert.False(attend.isRewardEnable);

		attend.rewardCount = 0;
		// Only row 0's window changes, and the result turns false even though row 1 still covers
		// today.
		CSVManager.Inst.attendInfo[0].startDate = Date(1);
		Assert.False(attend.isRewardEnable);
		CSVManager.Inst.attendInfo[0].startDate = Date(-3);
		CSVManager.Inst.attendInfo[0].endDate = Date(-1);
		Assert.False(attend.isRewardEnable);
		// An end date equal to today still counts as inside the window.
		CSVManager.Inst.attendInfo[0].endDate = Today;
		Assert.True(attend.isRewardEnable);
	}

	[Fact]
	public void Friends_LoadedFromWebServerWithFallbacks_SavedAndLoaded()
	{
		StartWeb();
		// The server's user records are edited under its Lock.
		lock (m_web.Lock)
		{
			m_web.User(77).Friends.Add(new WebFriend { Nid = 11, EloNum = 1100 });
			// Nid 11 is listed twice; the test expects the later entry's 1200.
			m_web.User(77).Friends.Add(new WebFriend { Nid = 11, EloNum = 1200 });
			m_web.User(77).Friends.Add(new WebFriend { Nid = 12, EloNum = 1300, NickName = "Kim & Lee", Country = "kr" });
			m_web.User(77).Requests.Add(new WebFriend { Nid = 21, EloNum = 900, Country = "us" });
		}
		// Friend 12 is known before the request, so it must not come back marked new.
		User.friend.AddFriend(new FriendInfo(12, 1000, "old", "kr", false));

		int ret = -1;
		// The callback stores the state, and -1 means no answer yet.
		User.StartCoroutine(ProtocolManager.Inst.GetUserFriend((r, error, code) => ret = r));
		Pump(() => ret != -1);

		UserFriend friend = User.friend;
		Assert.Equal(ProtocolState.Ok, (ProtocolState)ret);
		// Friend 11 has no nickname or country, so the test expects the "Guest" plus nid name and
		// "none".
		Assert.Equal("Guest11", friend.friendList[11].nickName);
		Assert.Equal(1200, friend.friendList[11].eloNum);
		Assert.Equal("none", friend.friendList[11].countryCode);
		Assert.True(friend.friendList[11].isNew);
		Assert.Equal("Kim & Lee", friend.friendList[12].nickName);
		Assert.False(friend.friendList[12].isNew);           // known before
		Assert.Equal("Guest21", friend.friendRequest[21].nickName);
		Assert.True(friend.HasRequest());

		friend.Save();
		UserFriend loaded = new UserFriend();
		loaded.Load();
		// Keys are sorted before comparing.
		Assert.Equal(new[] { 11, 12 }, loaded.friendList.Keys.OrderBy(k => k));
		Assert.True(loaded.IsFriendNew());
		Assert.Equal(900, loaded.friendRequest[21].eloNum);

		loaded.DeleteFriend(11);
		loaded.DeleteRequest(21);
		// Request 21 is removed and then added as a friend.
		loaded.AddFriend(new FriendInfo(21, 900, string.Empty, string.Empty, true));
		Assert.True(loaded.IsFriend(21));
		Assert.False(loaded.IsFriend(11));
		loaded.SetFriendNewFalse();
		Assert.False(loaded.IsFriendNew());
	}

	[Fact]
	public void FacebookFriend_ProfilePathByNid()
	{
		FacebookFriendInfo info = new FacebookFriendInfo();
		Assert.Equal(string.Empty, info.profilePath);
		// A new info with no nid has an empty path and counts as modified.
		Assert.True(info.isModified);                        // no nid yet
		info.nid.Data = 42;
		info.SetModifiedFalse();
		// The path is built from the nid, 42 giving "f42.jpg".
		Assert.Equal("f42.jpg", info.profilePath);
		Assert.False(info.isModified);
	}

	[Fact]
	public void AddQuest_WildcardsPerType()
	{
		Roll(g => Quest(g, Const.QuestType.PVPPlay, 9, -1, 0, -1), g => Quest(g, Const.QuestType.PVPPlay, 9, 2, 1, -1),
			g => Quest(g, Const.QuestType.PurchaseShopItem, 9, 0), g => Quest(g, Const.QuestType.PurchaseShopItem, 9, 2),
			g => Quest(g, Const.QuestType.SkillCardGet, 9, -1, 3), g => Quest(g, Const.QuestType.PVPPlayResult, 9, -1, 1));

		// Expected per slot: slot 0 (-1, 0) counts both plays, slot 1 (2, 1) only the (2, 1) play,
		// slot 2 (0) the purchase of item 7, slot 3 (2) nothing, slot 4 (-1, 3) and slot 5 (-1, 1)
		// only the calls whose last argument matches.
		User.AddQuest(Const.QuestType.PVPPlay, 1, 5, 0);
		User.AddQuest(Const.QuestType.PVPPlay, 1, 2, 1);
		User.AddQuest(Const.QuestType.PurchaseShopItem, 1, 7, 0);
		User.AddQuest(Const.QuestType.SkillCardGet, 1, 9, 3);
		User.AddQuest(Const.QuestType.SkillCardGet, 1, 9, 2);
		User.AddQuest(Const.QuestType.PVPPlayResult, 1, 4, 1);
		User.AddQuest(Const.QuestType.PVPPlayResult, 1, 4, 2);

		Assert.Equal(new[] { 2, 1, 1, 0, 1, 1 }, Enumerable.Range(0, 6).Select(Count));
	}

	[Fact]
	public void AddQuest_WinStreakResetsBeforeTarget_CountTypesTakeTheTotal_RewardedStops()
	{
		Roll(g => Quest(g, Const.QuestType.PVPPlayWin, 3), g => Quest(g, Const.QuestType.SkillCardCount, 9),
			g => Quest(g, Const.QuestType.SkillCardMaxCount, 9), g => Quest(g, Const.QuestType.PVPPlayCombo, 9, 5),
			g => Quest(g, Const.QuestType.Login, 1), g => Quest(g, Const.QuestType.StageClear, 9));

		User.AddQuest(Const.QuestType.PVPPlayWin, 1, 0, 0);
		User.AddQuest(Const.QuestType.PVPPlayWin, 1, 0, 0);
		// A 0 after two wins resets the streak before it reaches the target of 3.
		User.AddQuest(Const.QuestType.PVPPlayWin, 0, 0, 0);
		Assert.Equal(0, Count(0));
		for (int i = 0; i < 3; ++i) User.AddQuest(Const.QuestType.PVPPlayWin, 1, 0, 0);
		// Once 3 is reached, a loss leaves the count at 3.
		User.AddQuest(Const.QuestType.PVPPlayWin, 0, 0, 0);
		Assert.Equal(3, Count(0));

		// Count types take the value passed, so 4 then 2 leaves 2, not 6.
		User.AddQuest(Const.QuestType.SkillCardCount, 4, 0, 0);
		User.AddQuest(Const.QuestType.SkillCardCount, 2, 0, 0);
		User.AddQuest(Const.QuestType.SkillCardMaxCount, 1, 0, 0);
		// The combo quest's parameter is 5: a combo of 4 adds nothing and 6 adds 1.
		User.AddQuest(Const.QuestType.PVPPlayCombo, 1, 4, 0);
		User.AddQuest(Const.QuestType.PVPPlayCombo, 1, 6, 0);
		Assert.Equal(new[] { 2, 1, 1 }, new[] { Count(1), Count(2), Count(3) });

		// A rewarded quest stops counting progress.
		Event.GetQuest(5).isRewarded = true;
		User.AddQuest(Const.QuestType.StageClear, 1, 0, 0);
		Assert.Equal(0, Count(5));
	}

	[Fact]
	public void Claimable_OnlyAtTargetAndNotRewarded_OutOfRangeIsNot()
	{
		Roll(g => Quest(g, Const.QuestType.StageClear, 2), g => Quest(g, Const.QuestType.Login, 1),
			g => Quest(g, Const.QuestType.ShowAd, 1), g => Quest(g, Const.QuestType.ShowAd, 1),
			g => Quest(g, Const.QuestType.ShowAd, 1), g => Quest(g, Const.QuestType.ShowAd, 1));

		User.AddQuest(Const.QuestType.StageClear, 1, 0, 0);
		Assert.False(Event.IsEnableQuestReward(0));
		User.AddQuest(Const.QuestType.StageClear, 1, 0, 0);
		Assert.True(Event.IsEnableQuestReward(0));
		// Setting isRewardedByServer also makes isRewarded true and ends the claim.
		Event.GetQuest(0).isRewardedByServer = true;
		Assert.False(Event.IsEnableQuestReward(0));
		Assert.True(Event.GetQuest(0).isRewarded);
		// Slots 6 and -1 fall outside the six quests and return false.
		Assert.False(Event.IsEnableQuestReward(6));
		Assert.False(Event.IsEnableQuestReward(-1));
	}

	[Fact]
	public void DayRoll_NewQuestsForToday_YesterdaysQuestNotDrawnAgainInItsSlot()
	{
		// Group 0 gets rows a and b before Roll, whose first factory returns null.
		CSVQuestInfo a = Quest(0, Const.QuestType.StageClear, 1);
		CSVQuestInfo b = Quest(0, Const.QuestType.ShowAd, 1);
		Roll(g => null, g => Quest(g, Const.QuestType.Login, 1), g => Quest(g, Const.QuestType.Login, 1),
			g => Quest(g, Const.QuestType.Login, 1), g => Quest(g, Const.QuestType.Login, 1), g => Quest(g, Const.QuestType.Login, 1));
		int first = Event.GetQuest(0).questId;
		// Zeroing the login count shows whether the new day counts the login again.
		Event.GetQuest(1).count = 0;

		// Backdating slot 0 makes GetQuest roll every slot to today.
		Event.questData[0].date = Date(-1);
		QuestData rolled = Event.GetQuest(0);

		// The new slot-0 quest must be whichever of a and b was not drawn first.
		Assert.Equal(first == a.key ? b.key : a.key, rolled.questId);
		Assert.All(Event.questData, q => Assert.Equal(Today, q.date));
		Assert.Equal(1, Count(1));                           // the new day's login counted again

		// The only enabled entry was yesterday's: the group's first entry is drawn.
		(rolled.questId == a.key ? b : a).isEnable = false;
		Event.questData[0].date = Date(-1);
		Assert.Equal(a.key, Event.GetQuest(0).questId);
	}

	[Fact]
	public void Web_SaveToServerThenLoadFromServer_RoundTrips()
	{
		StartWeb();
		// Server attendance window from two days ago to two days ahead, last claimed yesterday,
		// one reward taken.
		lock (m_web.Lock) m_web.User(77).Attend = new WebAttend { Start = Date(-2), End = Date(2), Last = Date(-1), RewardCount = 1 };
		Roll(g => Quest(g, Const.QuestType.StageClear, 3), g => Quest(g, Const.QuestType.Login, 1),
			g => Quest(g, Const.QuestType.ShowAd, 1), g => Quest(g, Const.QuestType.ShowAd, 2),
			g => Quest(g, Const.QuestType.ShowAd, 3), g => Quest(g, Const.QuestType.ShowAd, 4));
		User.AddQuest(Const.QuestType.StageClear, 2, 0, 0);
		Event.GetQuest(1).isRewarded = true;
		List<int> ids = Event.questData.Select(q => q.questId).ToList();
		Assert.True(User.isModified);

		User.SaveToServer();
		// Waits for exactly one post; the save then clears the modified flag.
		Pump(() => m_web.PostCount == 1);
		Assert.False(User.isModified);

		// Clears the local quests, so the load has to supply all six again.
		Event.Reset();
		User.StartCoroutine(User.LoadFromServer());
		Pump(() => Event.questData.Count == 6);

		Assert.Equal(ids, Event.questData.Select(q => q.questId));
		Assert.Equal(2, Count(0));
		Assert.True(Event.GetQuest(1).isRewarded);
		Assert.False(User.isModified);
		Assert.Equal(1, Event.attendData.rewardCount);
		Assert.Equal(Date(2), Event.attendData.endDate);

		// Quests the web server holds from a past day are rolled to today.
		lock (m_web.Lock) foreach (QuestRecord q in m_web.User(77).Quests.Values) q.Date = Date(-1);
		User.StartCoroutine(User.LoadFromServer());
		// A count of 0 in slot 0 shows the stage-clear progress was dropped by the roll.
		Pump(() => Event.questData[0].count == 0);
		Assert.All(Event.questData, q => Assert.Equal(Today, q.date));
	}

	static XmlDocument Xml(string text) { XmlDocument doc = new XmlDocument(); doc.LoadXml(text); return doc; }

	[Fact]
	public void LoadFromServer_ErrorCodeOrMissingListFails_NoResponseChangesNothing()
	{
		Roll(g => Quest(g, Const.QuestType.StageClear, 3), g => Quest(g, Const.QuestType.Login, 1),
			g => Quest(g, Const.QuestType.ShowAd, 1), g => Quest(g, Const.QuestType.ShowAd, 2),
			g => Quest(g, Const.QuestType.ShowAd, 3), g => Quest(g, Const.QuestType.ShowAd, 4));
		List<int> ids = Event.questData.Select(q => q.questId).ToList();

		// Code 7 returns false and logs the code as an error.
		Assert.False(Event.LoadFromServer(Xml("<response><code>7</code></response>")));
		Assert.Contains(EngineHost.Errors, e => e.Contains("ResponseFail code:7"));
		// A document with no response element returns true and leaves the quests as they were.
		Assert.True(Event.LoadFromServer(Xml("<other/>")));
		Assert.Equal(ids, Event.questData.Select(q => q.questId));

		// Code 0 without a quest list fails before any quest changes.
		Assert.False(Event.LoadFromServer(Xml("<response><code>0</code><data><attend_list/></data></response>")));
		Assert.Equal(ids, Event.questData.Select(q => q.questId));
		// A quest list without an attend list fails, yet its quest entry has already been applied.
		Assert.False(Event.LoadFromServer(Xml("<response><code>0</code><data><quest_list>" +
			"<quest idx=\"0\" id=\"5\" cnt=\"1\" date=\"1\" reward=\"0\"/></quest_list></data></response>")));
		Assert.Equal(5, Event.questData[0].questId);         // quests taken before the missing attend_list
	}

	[Fact]
	public void Web_FailedSave_KeepsQuestsModifiedForTheNextSave()
	{
		// No web server runs at the settings' address.
		Roll(g => Quest(g, Const.QuestType.StageClear, 3), g => Quest(g, Const.QuestType.Login, 1),
			g => Quest(g, Const.QuestType.ShowAd, 1), g => Quest(g, Const.QuestType.ShowAd, 2),
			g => Quest(g, Const.QuestType.ShowAd, 3), g => Quest(g, Const.QuestType.ShowAd, 4));

		int ret = -1;
		ProtocolError error = ProtocolError.None;
		// SaveUserData is called directly, and with no server to answer it must report a network
		// error.
		User.StartCoroutine(ProtocolManager.Inst.SaveUserData((r, e, code) => { ret = r; error = e; }));
		Pump(() => ret != -1);

		Assert.Equal(ProtocolState.Error, (ProtocolState)ret);
		Assert.Equal(ProtocolError.Network, error);
		// A failed save keeps the user and every quest marked modified.
		Assert.True(User.isModified);
		Assert.All(Event.questData, q => Assert.True(q.isModified));
	}
}
