/*
 * Builds opponent game-server events field by field with PacketWriter and feeds them to the
 * opponent's GameSlotOther in one of two ways. They are either decoded and passed straight to
 * ProcessGameData, or wrapped as receive packets through AddReceivePacket, whose replay orders
 * them by receive index. Ev writes the type, Blocks, Map and Cells append bodies, Event puts the
 * receive index in front, and Decode checks that decoding used every byte. Matches start from the
 * lobby PVP page with a rival seated in slot 1 (StartUserMatch) or from the training popup against
 * the computer (StartTraining). RunFor and RunUntil advance the engine in 0.1 s steps, and boards
 * are read back one row at a time as '#' for a block and '.' for an empty cell.
 */
using System.Collections.Generic;
using GameServerStub;
using UnityEngine;
using WebServerStub;
using Xunit;

/// <summary>
/// Matches: the opponent's events, the replay of its board, the computer opponent,
/// the boards' HUD. Events are laid out as the game server sends them (PacketWriter).
/// </summary>
public class MatchTests
{
	const int Box = 2;	// BlockInfo key of the plain box

	static PacketWriter Ev(GameDataType type)
	{
		// Every event begins with its GameDataType as a 2-byte field; the callers append the body.
		return new PacketWriter().Put2((int)type);
	}

	/// <summary>
	/// An opponent event as the game server sends it for a slot: receive index, then the event.
	/// </summary>
	static byte[] Event(int receiveIdx, PacketWriter ev)
	{
		// The receive index goes first as a 2-byte field, followed by the event's own bytes
		// unchanged.
		List<byte> data = new List<byte>(new PacketWriter().Put2(receiveIdx).ToArray());
		data.AddRange(ev.ToArray());
		return data.ToArray();
	}

	/// <summary>
	/// An opponent packet as GameServerManager hands it to the slot.
	/// </summary>
	static ReceivePacket Packet(int receiveIdx, PacketWriter ev)
	{
		return new ReceivePacket(enGeneralServerPacket.ksGameData, Event(receiveIdx, ev));
	}

	static T Decode<T>(PacketWriter ev) where T : GameData
	{
		// The decoder's final offset must equal the data length, so a decoder that reads too few
		// or too many bytes for a type fails here.
		byte[] data = ev.ToArray();
		ReceivePacket packet = new ReceivePacket(enGeneralServerPacket.ksGameData, data);
		T gameData = (T)GameData.DecodeGameData(packet);
		Assert.Equal(data.Length, packet.offset);
		return gameData;
	}

	/// <summary>
	/// A Map or BlockCreate event: blocks of key Box with duration 5 at (x, y) pairs.
	/// </summary>
	static PacketWriter Blocks(PacketWriter ev, params int[] xy)
	{
		// The block count is half the coordinate list. Each block is a 1-byte x, a 1-byte y, the
		// 4-byte key and two 2-byte fields of 5, which decode as initDuration and duration.
		ev.Put2(xy.Length / 2);
		for (int i = 0; i < xy.Length; i += 2)
		{
			ev.Put1(xy[i]).Put1(xy[i + 1]).Put4(Box).Put2(5).Put2(5);
		}
		return ev;
	}

	static PacketWriter Map(int combo, params int[] xy)
	{
		// A map carries its combo before the block list, so Map(4, 1, 2, 6, 8) is combo 4 with
		// blocks at (1, 2) and (6, 8).
		return Blocks(Ev(GameDataType.GameDataType_Map).Put2(combo), xy);
	}

	static PacketWriter Cells(GameDataType type, int combo, params int[] xy)
	{
		// Writes the type, combo and pair count, then each coordinate as one byte, so pairs (1, 2)
		// and (5, 6) give a count of 2 followed by bytes 1, 2, 5, 6.
		PacketWriter ev = Ev(type).Put2(combo).Put2(xy.Length / 2);
		for (int i = 0; i < xy.Length; i++)
		{
			ev.Put1(xy[i]);
		}
		return ev;
	}

	static string Row(GameSlot slot, int y)
	{
		string row = "";
		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++)
		{
			// blockList.list is indexed [y, x], so the string runs left to right along row y.
			row += slot.blockList.list[y, x].block != null ? "#" : ".";
		}
		return row;
	}

	static void RunFor(float seconds)
	{
		// Takes 0.1 s steps until at least seconds of engine time have been stepped.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			EngineHost.Step(0.1f);
		}
	}

	static void RunUntil(System.Func<bool> done, float maxSeconds)
	{
		// The login waits for the web server's reply, which takes real time.
		System.Diagnostics.Stopwatch real = System.Diagnostics.Stopwatch.StartNew();
		// As with Pump, stepping continues while either engine time or real time is under
		// maxSeconds, and stops as soon as done holds.
		for (float t = 0; (t < maxSeconds || real.Elapsed.TotalSeconds < maxSeconds) && !done(); t += 0.1f)
		{
			EngineHost.Step(0.1f);
		}
		Assert.True(done(), "condition not reached in " + maxSeconds + " s; errors: " + string.Join(" | ", EngineHost.Errors));
	}

	static List<string> MatchErrors()
	{
		// Only errors logged by the game, block and user-ball code count, so lobby messages from
		// the same run do not fail match tests.
		return EngineHost.Errors.FindAll(e => e.StartsWith("[Game") || e.StartsWith("[Block") || e.StartsWith("[UserBall"));
	}

	/// <summary>
	/// A user match FFA2 from the lobby's PVP page; the opponent in slot 1 is seated (as the game
	/// server would) before the stage loads.
	/// </summary>
	static GameSlotOther StartUserMatch()
	{
		CoreTests.StartGame();
		// Turning isPVPAI off before starting makes the PVP page start a user match instead of one
		// against the computer.
		GameStage.Inst.isPVPAI = false;
		PagePVP.Inst.StartGame(GameSlotType.SlotType.FFA2);
		// The rival is seated before the stage loads; the wait lasts up to 10 s for slot 1 to be
		// playing.
		GameStage.Inst.gameStrategy.gameUserInfo.SetSlotUser(1, "Rival", "kr", 1000, false);
		RunUntil(() => GameStage.Inst.gameSlots[1] != null && GameStage.Inst.gameSlots[1].isPlaying, 10f);
		Assert.Equal(Const.GameMode.PVPUser, GameStage.Inst.gameMode);
		return (GameSlotOther)GameStage.Inst.gameSlots[1];
	}

	/// <summary>
	/// A training match against the computer, clicked in the training popup.
	/// </summary>
	static GameStage StartTraining(System.Action<TrainingModePopup> click)
	{
		CoreTests.StartGame();
		PopupManager.Inst.AddPopup(new PopupParam(PopupManager.PopupType.TrainingMode));
		// click receives the opened training popup and chooses the mode; the wait is for the game
		// stage with the player's own board playing.
		click((TrainingModePopup)PopupManager.Inst.GetPopup(PopupManager.PopupType.TrainingMode));
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game && GameStage.Inst.gameSlotMySelf.isPlaying, 10f);
		return GameStage.Inst;
	}

	static bool IsLoading(GameSlotOther other)
	{
		// The opponent's loading overlay is what shows that its replay has stalled.
		return ((GameSlotUIOther)other.m_gameSlotUI).m_goLoading.activeSelf;
	}

	/// <summary>
	/// Round-trips one event of each type through DecodeGameData and checks each decoded field and
	/// the final offset.
	/// </summary>
	[Fact]
	public void DecodeGameDataReadsEveryTypeAsItsInitDoes()
	{
		EngineHost.Reset();
		Assert.Equal(new Vector2(1.5f, -2f), Decode<GameDataCharacterPos>(Ev(GameDataType.GameDataType_CharacterPos).PutFloat(1.5f).PutFloat(-2f)).pos);
		Assert.Equal(GameDataType.GameDataType_ShotStart, Decode<GameDataShotStart>(Ev(GameDataType.GameDataType_ShotStart)).type);
		Assert.Equal(GameDataType.GameDataType_ShotEnd, Decode<GameDataShotEnd>(Ev(GameDataType.GameDataType_ShotEnd)).type);

		GameDataMap map = Decode<GameDataMap>(Map(4, 1, 2, 6, 8));
		Assert.Equal(4, map.combo);
		Assert.Equal(2, map.mapData.Count);
		Assert.Equal(new int[] { 6, 8, Box, 5, 5 }, new int[] { map.mapData[1].x, map.mapData[1].y, map.mapData[1].blockInfoKey, map.mapData[1].initDuration, map.mapData[1].duration });
		Assert.Equal(3, Decode<GameDataBlockCreate>(Blocks(Ev(GameDataType.GameDataType_BlockCreate), 0, 0, 3, 3)).mapData[1].y);

		GameDataBlockDestroy destroy = Decode<GameDataBlockDestroy>(Cells(GameDataType.GameDataType_BlockDestroy, 3, 1, 2, 5, 6));
		Assert.Equal(3, destroy.combo);
		Assert.Equal(new List<Vector2> { new Vector2(1, 2), new Vector2(5, 6) }, destroy.pos);
		Assert.Equal(new Vector2(4, 0), Decode<GameDataBlockDurationZero>(Cells(GameDataType.GameDataType_BlockDurationZero, 1, 4, 0)).pos[0]);

		// Six 2-byte fields, then one byte per mirror flag. Flag bytes 1, 0, 2, 1 decode as true,
		// false, false, true, so the byte 2 reads as false.
		GameDataComboAttack attack = Decode<GameDataComboAttack>(Ev(GameDataType.GameDataType_ComboAttack).Put2(9).Put2(12).Put2(6).Put2(2).Put2(1).Put2(5).Put1(1).Put1(0).Put1(2).Put1(1));
		Assert.Equal(new int[] { 9, 12, 6, 2, 1, 5 }, new int[] { attack.sendIdx, attack.combo, attack.attackAllCount, attack.attackedCount, attack.discountAttackedCount, attack.attackCount });
		Assert.Equal(new List<bool> { true, false, false, true }, attack.isMirror);

		GameDataAttackDiscountByCreateBlock discount = Decode<GameDataAttackDiscountByCreateBlock>(Ev(GameDataType.GameDataType_AttackDiscountByCreateBlock).Put2(7).Put2(3));
		Assert.Equal(new int[] { 7, 3 }, new int[] { discount.sendIdx, discount.discount });
		GameDataUseSkill skill = Decode<GameDataUseSkill>(Ev(GameDataType.GameDataType_UseSkill).Put1(2).Put2(300).Put2(4));
		Assert.Equal(new int[] { 2, 300, 4 }, new int[] { skill.skillIndex, skill.skillId, skill.mirrorTime });
		Assert.Equal(3, Decode<GameDataLose>(Ev(GameDataType.GameDataType_Lose).Put1(3)).rank);
		GameDataInteractiveTurnCount turn = Decode<GameDataInteractiveTurnCount>(Ev(GameDataType.GameDataType_InteractiveTurnCount).Put2(32).Put2(2));
		Assert.Equal(new int[] { 32, 2 }, new int[] { turn.skillId, turn.itemCount });
		GameDataBlockMove move = Decode<GameDataBlockMove>(Ev(GameDataType.GameDataType_BlockMove).Put1(1).Put1(2).Put1(3).Put1(4));
		Assert.Equal(new int[] { 1, 2, 3, 4 }, new int[] { move.fromX, move.fromY, move.toX, move.toY });

		// An unknown type is logged and gives null, which ProcessGameData refuses.
		Assert.Null(GameData.DecodeGameData(new ReceivePacket(enGeneralServerPacket.ksGameData, new PacketWriter().Put2(99).ToArray())));
		Assert.Contains("[GameData] Invalid GameDataType : 99", EngineHost.Errors);
	}

	[Fact]
	public void ReplayAppliesPacketsOneAFrameInIndexOrder()
	{
		GameSlotOther other = StartUserMatch();
		other.AddReceivePacket(Packet(1, Cells(GameDataType.GameDataType_BlockDestroy, 0, 0, 0)));
		other.AddReceivePacket(Packet(0, Map(0, 0, 0, 1, 0)));

		EngineHost.Step(0.1f);
		Assert.Equal("##.....", Row(other, 0));
		EngineHost.Step(0.1f);
		Assert.Equal(".#.....", Row(other, 0));
		Assert.Empty(MatchErrors());
	}

	[Fact]
	public void DuplicateAndAlreadyAppliedPacketsAreDropped()
	{
		GameSlotOther other = StartUserMatch();
		other.AddReceivePacket(Packet(0, Map(0, 0, 0)));
		other.AddReceivePacket(Packet(0, Map(0, 6, 8)));
		other.AddReceivePacket(Packet(1, Blocks(Ev(GameDataType.GameDataType_BlockCreate), 1, 0)));
		RunFor(0.3f);
		Assert.Equal("##.....", Row(other, 0));
		Assert.Equal(".......", Row(other, 8));

		// A resent map that was applied already must neither stall the replay nor come back.
		other.AddReceivePacket(Packet(0, Map(0, 6, 8)));
		RunFor(4f);
		Assert.False(IsLoading(other));
		Assert.Equal("##.....", Row(other, 0));
		Assert.Equal(".......", Row(other, 8));
		Assert.Equal(2, EngineHost.Errors.FindAll(e => e.StartsWith("[Debug] Already ReceiveIdx 0")).Count);
	}

	[Fact]
	public void StallShowsLoadingThenJumpsToTheNextMapComboOrDiscountPacket()
	{
		GameSlotOther other = StartUserMatch();
		other.AddReceivePacket(Packet(0, Map(0, 0, 0)));
		RunFor(0.2f);

		// Index 1 never comes; 5 and 3 are resync points (arriving out of order), 2 is not.
		other.AddReceivePacket(Packet(5, Map(0, 5, 0)));
		other.AddReceivePacket(Packet(3, Map(0, 3, 0)));
		other.AddReceivePacket(Packet(2, Blocks(Ev(GameDataType.GameDataType_BlockCreate), 2, 0)));
		RunFor(1.5f);
		Assert.False(IsLoading(other));
		RunFor(1f);
		Assert.True(IsLoading(other));
		Assert.Equal("#......", Row(other, 0));

		RunFor(1f);
		// The map at index 3 replaced the whole row, so the block from index 0 is gone.
		Assert.Equal("...#...", Row(other, 0));
		Assert.False(IsLoading(other));
		RunFor(3.2f);
		Assert.Equal(".....#.", Row(other, 0));
	}

	[Fact]
	public void BoardEventsChangeTheOpponentBoard()
	{
		GameSlotOther other = StartUserMatch();
		// The block at (9, 0) is outside the 7-wide board: it is logged and skipped while the
		// other three are placed, and the combo becomes 3.
		other.ProcessGameData(Decode<GameDataMap>(Map(3, 0, 0, 1, 0, 2, 0, 9, 0)));
		Assert.Equal("###....", Row(other, 0));
		Assert.Equal(3, other.comboCount);
		BlockBoxSpecialOther box = (BlockBoxSpecialOther)other.blockList.list[0, 1].block;
		Assert.Equal(Box, box.targetCSV.key);
		Assert.Contains("[GameSlotOther] ProcessGameData Map Invalid Pos : 9, 0", EngineHost.Errors);

		other.ProcessGameData(Decode<GameDataBlockCreate>(Blocks(Ev(GameDataType.GameDataType_BlockCreate), 4, 1)));
		// The destroy at (6, 6) finds no block and changes nothing, but the event's combo of 5
		// still sets the count.
		other.ProcessGameData(Decode<GameDataBlockDestroy>(Cells(GameDataType.GameDataType_BlockDestroy, 5, 0, 0, 6, 6)));
		Assert.Equal(".##....", Row(other, 0));
		Assert.Equal("....#..", Row(other, 1));
		Assert.Equal(5, other.comboCount);

		// A duration reaching zero keeps the block on the board but hides its UI and its collider.
		other.ProcessGameData(Decode<GameDataBlockDurationZero>(Cells(GameDataType.GameDataType_BlockDurationZero, 6, 1, 0)));
		Assert.False(box.m_goShowUI.activeSelf);
		Assert.False(box.m_collider.gameObject.activeSelf);

		// A moved block is made again at its target (duration 5) from the block it stands for.
		other.ProcessGameData(Decode<GameDataBlockMove>(Ev(GameDataType.GameDataType_BlockMove).Put1(4).Put1(1).Put1(6).Put1(8)));
		Assert.Equal(".......", Row(other, 1));
		Assert.Equal("......#", Row(other, 8));
		BlockBoxSpecialOther moved = (BlockBoxSpecialOther)other.blockList.list[8, 6].block;
		Assert.Equal(Box, moved.targetCSV.key);
		Assert.Equal(5, moved.duration);
	}

	[Fact]
	public void ComboAttackSendsBlocksAndDiscountTakesThemBack()
	{
		GameSlotOther other = StartUserMatch();
		GameSlotMySelf mySelf = GameStage.Inst.gameSlotMySelf;
		other.ProcessGameData(Decode<GameDataComboAttack>(Ev(GameDataType.GameDataType_ComboAttack).Put2(1).Put2(9).Put2(3).Put2(0).Put2(0).Put2(3).Put1(0).Put1(0).Put1(0).Put1(0)));
		RunFor(1f);
		Assert.Equal(3, mySelf.currAttackedCount);

		// Blocks waiting for the opponent take its next attack first; the rest flies on.
		mySelf.AddAttackedBlock(0, 0, 0);
		other.AddAttackedBlock(0, 0, 6);
		other.ProcessGameData(Decode<GameDataAttackDiscountByCreateBlock>(Ev(GameDataType.GameDataType_AttackDiscountByCreateBlock).Put2(2).Put2(2)));
		Assert.Equal(4, other.currAttackedCount);

		// For 4 waiting blocks against an attack of 3, x is what the opponent's waiting count
		// drops by and y is what is held back from the 3 sent to the player.
		Vector2 split = GameSlotType.Inst.GetDiscountForDestroyAttackedBlock(4, 3);
		other.ProcessGameData(Decode<GameDataComboAttack>(Ev(GameDataType.GameDataType_ComboAttack).Put2(3).Put2(9).Put2(3).Put2(4).Put2(0).Put2(3).Put1(0).Put1(0).Put1(0).Put1(0)));
		RunFor(2f);
		Assert.Equal(4 - (int)split.x, other.currAttackedCount);
		Assert.Equal(3 + 3 - (int)split.y, mySelf.currAttackedCount);
		Assert.Empty(MatchErrors());
	}

	[Fact]
	public void UseSkillAndLose()
	{
		GameSlotOther other = StartUserMatch();
		SkillData[] skills = other.InitAILevelInfo(CSVManager.Inst.GetAILevelInfo(UserData.Inst.eloNum), true);
		// Picks the first of the opponent's skills whose special type is not 4.
		int idx = System.Array.FindIndex(skills, s => s.csv.specialType != 4);
		other.ProcessGameData(Decode<GameDataUseSkill>(Ev(GameDataType.GameDataType_UseSkill).Put1(idx).Put2(skills[idx].skillId).Put2(0)));
		Assert.Same(skills[idx], other.lastUseSkillData);
		Assert.True(((GameSlotUIOther)other.m_gameSlotUI).m_useSkillButton.gameObject.activeSelf);

		other.ProcessGameData(Decode<GameDataLose>(Ev(GameDataType.GameDataType_Lose).Put1(2)));
		Assert.Equal(GameSlot.State.Lose, other.state);
		Assert.Equal(2, other.rank);
		Assert.Equal(GameSlot.State.Win, GameStage.Inst.gameSlotMySelf.state);
		Assert.True(GameStage.Inst.gameStrategy.isGameEnd);
	}

	[Fact]
	public void ServerEventForAnUnknownSeatIsLoggedAndTheMatchGoesOn()
	{
		GameServer server;
		WebServer web;
		Example.Program.StartServers(out server, out web);
		try
		{
			GameSlotOther other = StartUserMatch();
			bool? connected = null;
			GameServerManager.Inst.OnReqConnectedUserList(ok => connected = ok);
			// Sending waits until the connected user list request reports success.
			RunUntil(() => connected == true, 5f);

			server.SendGameData(7, new[] { Event(0, Map(0, 0, 0)) });
			server.SendGameData(1, new[] { Event(0, Map(0, 0, 0, 1, 0)) });
			RunUntil(() => Row(other, 0) == "##.....", 5f);
			Assert.Equal(new[] { "[GameStage] AddReceivePacket Invalid SlotIdx : 7" }, EngineHost.Errors);
		}
		finally
		{
			web.Stop();
			server.Stop();
		}
	}

	[Fact]
	public void InteractiveTurnCountCountsTheSkillIconDown()
	{
		GameSlotOther other = StartUserMatch();
		SkillData guard = new SkillData();
		guard.Init((int)Const.SkillType.GuardBlock, 0, 1);
		other.m_goGameSkillList.Init(other, new SkillData[] { guard, guard, guard }, new bool[] { true, true, true });

		// A passive turn skill puts its icon (count param 0) on the opponent's own skill grid.
		other.ProcessGameData(Decode<GameDataUseSkill>(Ev(GameDataType.GameDataType_UseSkill).Put1(0).Put2(guard.skillId).Put2(0)));
		RunFor(1.2f);
		SkillIcon icon = other.m_gameSlotUI.parentSkillAttack.GetComponentInChildren<SkillIcon>();
		Assert.NotNull(icon);
		// The icon on the opponent's skill grid starts with a count of 2; each turn-count event
		// with item count 1 lowers it by one.
		Assert.Equal(2, (int)icon.param);

		other.ProcessGameData(Decode<GameDataInteractiveTurnCount>(Ev(GameDataType.GameDataType_InteractiveTurnCount).Put2(guard.skillId).Put2(1)));
		Assert.Equal(1, (int)icon.param);
		Assert.False(icon.isOn);
		other.ProcessGameData(Decode<GameDataInteractiveTurnCount>(Ev(GameDataType.GameDataType_InteractiveTurnCount).Put2(guard.skillId).Put2(1)));
		// After the second event the icon is switched on, and within a second it is hidden and off
		// again.
		Assert.True(icon.isOn);
		RunFor(1f);
		Assert.False(icon.gameObject.activeSelf);
		Assert.False(icon.isOn);
		Assert.Empty(MatchErrors());
	}

	[Fact]
	public void TrainingFFA2PlaysTheComputerUntilItLoses()
	{
		GameStage stage = StartTraining(p => p.OnClickedFFA2());
		Assert.Equal(Const.GameMode.PVPAI, stage.gameMode);
		Assert.Equal(GameSlotType.SlotType.FFA2, stage.slotType);
		GameSlotOther ai = (GameSlotOther)stage.gameSlots[1];
		Assert.Same(stage.m_gameSlotOther[1], ai);
		Assert.True(CSVManager.Inst.IsSameAIName(ai.userId));
		Assert.Equal(GameSlot.State.Empty, stage.gameSlots[2].state);
		Assert.Equal(GameSlot.State.Empty, stage.gameSlots[3].state);

		// No physics: the computer's balls hit nothing, its lines come down until it loses.
		RunUntil(() => ai.state == GameSlot.State.Lose, 600f);
		Assert.True(ai.blockList.IsGameOver());
		Assert.Equal(2, ai.rank);
		Assert.Equal(GameSlot.State.Win, stage.gameSlotMySelf.state);

		RunUntil(() => PopupManager.Inst.IsActivePopup(PopupManager.PopupType.PvpGameWin), 5f);
		PopupManager.Inst.GetPopup(PopupManager.PopupType.PvpGameWin).ClosePopup();
		RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Lobby, 5f);
		Assert.True(PagePVP.Inst.gameObject.activeSelf);
		Assert.Empty(MatchErrors());
	}

	[Fact]
	public void ComputerAimsWhereItsPreviewHitsMost()
	{
		GameSlotOther other = StartUserMatch();
		other.ProcessGameData(Decode<GameDataMap>(Map(0, 3, 4)));
		UserBallOther balls = other.userBallOther;
		balls.SetForce(new List<Vector2> { new Vector2(-0.6f, 0.8f), Vector2.up }, 1f);
		balls.StartCoroutine("SetShowPreBall", 10);
		RunUntil(() => !balls.IsPlayingShowPreBall(), 1f);
		Assert.Equal(new List<int> { 0, 1 }, balls.preBallCollision);
		Assert.Equal(Vector2.up, balls.GetForceByShowPreBallCollisionMax(2, 100));
	}

	[Fact]
	public void ComputerTurnEndsCountItsSkillLockAndBlackOutDown()
	{
		GameSlotOther ai = (GameSlotOther)StartTraining(p => p.OnClickedFFA2()).gameSlots[1];
		// Another board's attack skills of 3 turn ends each reach the computer at its start.
		SkillData skillLock = new SkillData(), blackOut = new SkillData();
		skillLock.Init((int)Const.SkillType.SkillLock, 1, 2);
		blackOut.Init((int)Const.SkillType.BlackOut, 1, 2);
		ai.ReceiveSkillAttack(skillLock);
		ai.ReceiveSkillAttack(blackOut);
		Assert.True(ai.m_goGameSkillList.isLocked && ai.isBlackOut);

		RunUntil(() => ai.state == GameSlot.State.Lose, 600f);
		Assert.False(ai.m_goGameSkillList.isLocked);
		Assert.False(ai.isBlackOut);
	}

	[Fact]
	public void EmptySeatsShowTheEmptyShutter()
	{
		GameStage stage = StartTraining(p => p.OnClickedFFA2());
		Assert.Equal(GameCloseShutter.ShutterState.Empty, ((GameSlotUIOther)stage.gameSlots[2].m_gameSlotUI).GetShutterState());
		Assert.Equal(GameCloseShutter.ShutterState.Empty, ((GameSlotUIOther)stage.gameSlots[3].m_gameSlotUI).GetShutterState());
	}

	[Fact]
	public void EachComputerOpponentShowsItsFlag()
	{
		GameStage stage = StartTraining(p => p.OnClickedFFA4());
		for (int i = 1; i < GameStage.MaxSlotCount; i++)
		{
			Texture flag = ((GameSlotUIOther)stage.gameSlots[i].m_gameSlotUI).m_goUserFlag.mainTexture;
			Assert.Equal(stage.gameStrategy.gameUserInfo.GetSlotUser(i).countryCode, flag != null ? flag.name : null);
		}
	}
}
