/*
 * Builds one player's board by hand (or, in the combo test, takes the scene's stage 1), places
 * boxes from BlockInfo rows, and drives balls into them by sending collision and trigger messages
 * straight to the ball. It then advances the host clock to check damage, scoring, special boxes,
 * saving and turn flow. Build must run first in each test: it resets the host, points PlayerPrefs
 * at this class's file, builds the scene, loads the tables and wires the slot. Put, NewBall, Hit
 * and EndShot are the shared steps. L reads the slot's live block list, so it always shows the
 * current board.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The board on the shipped BlockInfo rows, with the scene's block prefabs and HUD; the combo on the
// scene's own stage 1.
public class BoardTests
{
	/// <summary>
	/// Set by Build or by CoreTests.PlayStage1; every helper below reads it, so a test must set it
	/// before calling them.
	/// </summary>
	GameSlotMySelf m_slot;
	BlockList L { get { return m_slot.blockList; } }

	/// <summary>
	/// SetParent with worldPositionStays false keeps the child's local coordinates, so it sits at
	/// p's origin.
	/// </summary>
	static GameObject Child(GameObject p, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(p.transform, false);
		return go;
	}

	/// <summary>
	/// The object is registered with the host under Prefabs/name, so resource loads of that path
	/// find it; the returned T is a fresh component on it.
	/// </summary>
	static T Prefab<T>(string name) where T : Component
	{
		GameObject go = EngineHost.AsPrefab(new GameObject(name));
		EngineHost.RegisterResource("Prefabs/" + name, go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// CallerFilePath is filled in with this source file's path at compile time, so the result is
	/// the Assets folder beside the tests folder whatever the working directory.
	/// </summary>
	static string AssetsPath([CallerFilePath] string file = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "Assets"));
	}

	void Build()
	{
		EngineHost.Reset();
		// Each test class keeps its own prefs file, so values saved by these tests stay out of the
		// other classes' files.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "board-tests-prefs.txt");
		Application.isEditor = true;
		Application.dataPath = AssetsPath();
		Example.Scene.Build();
		// The tables load only after the scene exists, and Put and Skill read their rows from
		// CSVManager.Inst.
		CSVManager.Inst.Load();

		// The block prefabs are the scene's own (Example.Scene.BuildBlockPrefabs).

		GameObject root = new GameObject("Board");
		// The root stays inactive while its fields are set, so no component on it wakes before its
		// references exist.
		root.SetActive(false);
		m_slot = root.AddComponent<GameSlotMySelf>();
		m_slot.m_parentBlock = Child(root, "Blocks");
		m_slot.m_goUserBall = Child(root, "UserBall").AddComponent<UserBall>();
		m_slot.m_goUserBall.m_prefabBall = Prefab<Ball>("Ball").gameObject;
		m_slot.m_goUserBall.m_parentBall = m_slot.m_parentBlock;
		m_slot.m_goGamePlayInput = Child(root, "Input").AddComponent<GamePlayInput>();
		m_slot.m_gameSlotUI = Example.Scene.BuildGameSlotUIMySelf(root);

		// Activation wakes everything with the references already wired; Init, InitUserBall and
		// SetState(Play) then run in this order.
		root.SetActive(true);
		m_slot.Init();
		m_slot.InitUserBall(1, 3);
		m_slot.SetState(GameSlot.State.Play, 0);
	}

	/// <summary>
	/// The same duration is passed for both count arguments, so a fresh box starts full; the cast
	/// throws if the row at key does not make a BlockBox.
	/// </summary>
	BlockBox Put(int key, int x, int y, int duration)
	{
		return (BlockBox)L.ChangeBlock(x, y, CSVManager.Inst.blockInfo[key], duration, duration, false);
	}

	/// <summary>
	/// The ball is tied to the slot's user ball and shot toward (400, -600), so it is already
	/// moving before any hit; skill may be null for a plain ball.
	/// </summary>
	Ball NewBall(SkillData skill)
	{
		Ball ball = Child(m_slot.m_parentBlock, "TestBall").AddComponent<Ball>();
		ball.Init(m_slot.userBall, 1, skill);
		ball.Shot(new Vector3(400, -600, 0), Vector2.zero);
		return ball;
	}

	/// <summary>
	/// The hit needs no physics step, so hits happen exactly in the order the test calls them.
	/// </summary>
	static void Hit(Ball ball, BlockBox box)
	{
		ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(box.m_collider.gameObject));
	}

	/// <summary>
	/// Gives level-1 SkillData for the first skill row of this type in the dictionary's order, or
	/// null when no row has that type.
	/// </summary>
	static SkillData Skill(Const.SkillType type)
	{
		foreach (CSVSkillInfo csv in CSVManager.Inst.skillInfo.Values)
		{
			if (csv.skillType == (int)type)
			{
				SkillData s = new SkillData();
				s.Init(csv.key, 1, 1);
				return s;
			}
		}
		return null;
	}

	// Ends the shot at once (every ball back) and lets the turn run out.
	void EndShot(float seconds)
	{
		// One short step lets the shot start before ResetBall brings every ball back; seconds must
		// cover the rest of the turn's animations.
		EngineHost.Step(0.05f);
		m_slot.userBall.ResetBall();
		EngineHost.Run(seconds);

	}

	/// <summary>
	/// Every cell of the grid is passed in, empty ones included, so a predicate that reads block
	/// fields must first rule out a null block, as the tests do with a type check before
	/// &amp;&amp;.
	/// </summary>
	int Count(System.Predicate<BlockInfo> match)
	{
		int n = 0;
		foreach (BlockInfo info in L.list)
		{
			if (match(info)) n++;
		}
		return n;
	}

	/// <summary>
	/// A plain box counting down to zero, with the score, the combo and the turn end that follow.
	/// </summary>
	[Fact]
	public void BallHitCountsDownAndDestroysBoxAtZero()
	{
		Build();
		BlockBox box = Put(2, 3, 2, 2);
		// The position is (3 × 122, −2 × 122): columns grow right and rows grow down in steps of
		// 122.
		Assert.Equal(new Vector3(366, -244, 0), box.transform.localPosition);
		Assert.Equal(new Vector2(3, 2), box.posInBlockList);
		Ball ball = NewBall(null);

		Hit(ball, box);
		Assert.Equal(1, box.duration);
		Assert.Equal("1", box.m_goDuration.text);
		Assert.Equal(10, m_slot.gamePoint);
		Assert.False(box.m_effectDestory.gameObject.activeSelf);

		// Reaching zero scores 10 for the hit plus 50 for the destroy, 70 in all; it also starts
		// combo 1, hides the collider and sets the ball to ignore blocks.
		Hit(ball, box);
		Assert.Equal(0, box.duration);
		Assert.False(box.m_collider.gameObject.activeSelf);
		Assert.True(box.m_effectDestory.IsPlaying());
		Assert.Equal(1, m_slot.boxDestroyCount);
		Assert.Equal(10 + 10 + 50, m_slot.gamePoint);
		Assert.Equal(1, m_slot.comboCount);
		Assert.Equal("1", m_slot.m_gameSlotUI.goComboUI.m_goImageLabel.text);
		Assert.True(ball.isIgnoreBlock);

		// A hit on a box already at zero adds nothing to the destroy count, and by 1.1 s later the
		// destroy effect has finished.
		Hit(ball, box);
		Assert.Equal(1, m_slot.boxDestroyCount);
		EngineHost.Run(1.1f);
		Assert.False(box.m_effectDestory.IsPlaying());

		// The box leaves the grid only at turn end, and then the combo returns to 0 and its UI
		// hides.
		m_slot.Shot();
		EndShot(1f);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);
		Assert.Null(L.list[2, 3].block);
		Assert.Equal(0, m_slot.comboCount);
		Assert.False(m_slot.m_gameSlotUI.goComboUI.gameObject.activeSelf);
	}

	[Fact]
	public void SpecialBoxesWorkAtZeroAndHoldTheTurn()
	{
		Build();
		// A full row of seven boxes at row 3, each with 10, is the target that the special boxes
		// act on at turn end.
		for (int x = 0; x < 7; x++) Put(2, x, 3, 10);
		BlockBox hive = Put(14, 0, 1, 1);
		BlockBox fish = Put(18, 6, 1, 1);
		Put(10, 5, 5, 5);
		BlockBox jelly = Put(13, 2, 0, 3);
		BlockBox attacked = Put(3, 3, 0, 2);
		Ball ball = NewBall(null);

		// The jelly loses one but sets the ball to ignore blocks; the next box hit clears that
		// flag again.
		Hit(ball, jelly);
		Assert.Equal(2, jelly.duration);
		Assert.True(ball.isIgnoreBlock);
		Hit(ball, attacked);
		Assert.Equal(1, attacked.duration);
		Assert.False(ball.isIgnoreBlock);
		Hit(ball, attacked);

		// The hive and the fish reach zero here but act only at turn end. Until then the hive
		// hides its count and takes no more damage, and blackOutDisableTurn is still 0.
		Hit(ball, hive);
		Assert.True(((BlockBoxHive)hive).m_goHideUI.activeSelf);
		Assert.False(hive.IsEnableDiscount());
		Hit(ball, fish);
		Assert.Equal(0, m_slot.blackOutDisableTurn);

		// Only 0.3 s is run here, not EndShot's full wait, so the turn is caught in TurnEnd while
		// the hive's bees still play.
		m_slot.Shot();
		EngineHost.Step(0.05f);
		m_slot.userBall.ResetBall();
		EngineHost.Run(0.3f);
		Assert.Equal(GameSlot.TurnStep.TurnEnd, m_slot.turnStep);
		Assert.True(L.IsPlayingHiveBee());

		// After 4 s, four of the seven row-3 boxes have dropped from 10 to 7. blackOutDisableTurn
		// is 1, the hive and fish cells on row 1 are empty, and two items appear in rows 3 to 6.
		EngineHost.Run(4f);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);
		int bitten = 0;
		for (int x = 0; x < 7; x++) if (L.GetBlockBox(x, 3).duration == 7) bitten++;
		Assert.Equal(4, bitten);
		Assert.Equal(1, m_slot.blackOutDisableTurn);
		Assert.Null(L.list[1, 0].block);
		Assert.Null(L.list[1, 6].block);
		Assert.Equal(2, Count(i => i.blockType == Const.BlockType.Item && i.block.posInBlockList.y >= 3 && i.block.posInBlockList.y <= 6));

		// An ice box put at zero freezes columns 4 to 6 of row 3 at the next turn end. Frozen
		// boxes keep their duration when hit, and column 3 stays unfrozen.
		BlockBox ice = Put(17, 5, 2, 1);
		Hit(ball, ice);
		m_slot.Shot();
		EndShot(4f);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);
		for (int x = 4; x < 7; x++)
		{
			BlockBoxNormal frozen = (BlockBoxNormal)L.GetBlockBox(x, 3);
			Assert.True(frozen.IsStateIce());
			int before = frozen.duration;
			Hit(ball, frozen);
			Assert.Equal(before, frozen.duration);
		}
		Assert.False(((BlockBoxNormal)L.GetBlockBox(3, 3)).IsStateIce());

		// Bomb and naval mine show their idle effect on the box.
		Assert.NotNull(Put(11, 0, 6, 3).transform.Find("EffectBoxBombDefault"));
		Assert.NotNull(Put(12, 1, 6, 3).transform.Find("EffectBoxNavalMineDefault"));
	}

	[Fact]
	public void SavedTurnRestoresTheBoard()
	{
		Build();
		// 9 less 4 leaves duration 5 with starting duration 9, and the load has to keep these two
		// apart.
		Put(2, 1, 4, 9).Discount(4, false);
		BlockBoxNormal frozen = (BlockBoxNormal)Put(2, 2, 4, 6);
		frozen.SetStateIce(2);
		BlockBoxHole black = (BlockBoxHole)Put(15, 3, 2, 5);
		// The black hole places its partner during the next-turn-end step; the loop waits up to
		// 100 × 0.05 s = 5 s for it.
		L.StartNextTurnEnd();
		for (int i = 0; i < 100 && !L.IsEndNextTurnEnd(); i++) EngineHost.Step(0.05f);

		GameTurnData saved = new GameTurnData();
		m_slot.SaveTurnData(saved);
		// Loading from a copy rather than from saved also checks that Copy carries every field.
		GameTurnData copy = new GameTurnData();
		copy.Copy(saved);

		// The board is cleared and a stray box is put at (0, 0), so the load must both remove
		// blocks and rebuild them.
		L.ReleaseAll();
		Put(2, 0, 0, 1);
		m_slot.LoadTurnData(copy);

		Assert.Null(L.list[0, 0].block);
		Assert.Equal(5, L.GetBlockBox(1, 4).duration);
		Assert.Equal(9, L.GetBlockBox(1, 4).initDuration);
		Assert.Equal(2, ((BlockBoxNormal)L.GetBlockBox(2, 4)).iceTurn);
		BlockBoxHole hole = (BlockBoxHole)L.GetBlockBox(3, 2);
		Assert.True(hole.isCreated);
		// Four blocks are expected: the discounted box, the frozen box and the two holes.
		Assert.Equal(2, Count(i => i.block is BlockBoxHole));
		Assert.Equal(4, Count(i => i.block != null));
	}

	/// <summary>
	/// Uses the scene's real stage 1, whose board has boxes at the cells hit below.
	/// </summary>
	[Fact]
	public void ComboTiersStatesAndEffects()
	{
		CoreTests.StartGame();
		m_slot = CoreTests.PlayStage1();
		GameCombo combo = m_slot.m_gameSlotUI.goComboUI;
		Transform pop = combo.m_goTweenComboStart.transform;
		// Press, flat drag and release, with one frame between each so the input reacts to every
		// message in turn.
		Touch("OnPress", new Vector2(423.5f, -500), true);
		EngineHost.Step(1 / 30f);
		Touch("OnDrag", new Vector2(823.5f, -949.5f), Vector2.zero);   // flat: a long turn
		EngineHost.Step(1 / 30f);
		Touch("OnPress", Vector2.zero, false);
		EngineHost.Run(0.3f);
		// The first ball under the block parent is the shot ball that the hits below drive.
		Ball ball = m_slot.m_parentBlock.GetComponentInChildren<Ball>();

		Hit(ball, L.GetBlockBox(1, 2));     // Start: the combo pops in
		Assert.Equal(Vector3.zero, pop.localScale);
		EngineHost.Run(0.6f);               // -> Continue
		Assert.Equal(Vector3.one, pop.localScale);
		Hit(ball, L.GetBlockBox(5, 2));     // each box bumps the count and holds Continue another second
		Assert.True(combo.m_goTweenComboCount.enabled);
		EngineHost.Run(0.3f);
		Assert.False(combo.m_goTweenComboCount.enabled);
		Hit(ball, L.GetBlockBox(0, 3));
		Assert.True(combo.m_goTweenComboCount.enabled);
		EngineHost.Run(0.8f);
		Assert.Equal(Vector3.one, pop.localScale);
		EngineHost.Run(0.5f);               // -> End: the pop-in backwards, the balls still out
		Assert.Equal(Vector3.zero, pop.localScale);
		Assert.Equal(GameSlot.TurnStep.Shot, m_slot.turnStep);
		EndShot(3f);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);
		Assert.Equal(3, m_slot.boxDestroyCount);
		Assert.False(combo.gameObject.activeSelf);

		// Count 15 gives scale 1.1 and the third step colour; the later count of 40 gives 1.6.
		m_slot.m_gameSlotUI.SetCombo(true, 15);
		Assert.Equal(1.1f, combo.m_comboPivot.scale);
		Assert.Equal(ColorManager.Inst.comboStepColor[2], combo.m_comboPivot.color);
		Assert.Equal("15", combo.m_goImageLabel.text);
		Assert.Equal(new Vector3(0, 8, 0), combo.m_goImageCharParent.transform.localPosition);
		combo.SetCombo(40);
		Assert.Equal(1.6f, combo.m_comboPivot.scale);
		EngineHost.Run(1.6f);               // Start, Continue -> End
		pop.localScale = new Vector3(0.5f, 0.5f, 1f);
		combo.SetCombo(42);                 // End -> Start again, from where the scale is: half the way left
		Assert.Equal(0.1f, combo.m_goTweenComboStart.duration, 3);

		// A hand-built EffectUI. The tween's delay 0.1 plus duration 0.4 is 0.5 s, longer than the
		// particle's 0.3 s delay, so GetPlayingTime gives 0.5 and the particle plays only after
		// its delay.
		GameObject fx = new GameObject("EffectUI");
		fx.SetActive(false);
		EffectUI effectUI = fx.AddComponent<EffectUI>();
		TweenController tween = Child(fx, "Tween").AddComponent<TweenController>();
		TweenScale ts = tween.gameObject.AddComponent<TweenScale>();
		ts.delay = 0.1f;
		ts.duration = 0.4f;
		tween.tweenOpenAnim = new TweenAnimList { tweenScaleList = new TweenScale[] { ts } };
		EffectUIParticle p = Child(fx, "Particle").AddComponent<EffectUIParticle>();
		p.m_delay = 0.3f;
		effectUI.m_goTween = new TweenController[] { tween };
		effectUI.m_goEffect = new EffectUIParticle[] { p };
		fx.SetActive(true);
		effectUI.Play();
		Assert.Equal(0.5f, effectUI.GetPlayingTime(), 3);
		Assert.True(ts.enabled);
		Assert.False(p.isPlay);
		EngineHost.Run(0.4f);
		Assert.True(p.isPlay && p.gameObject.activeSelf);

		// The skill cut reuses that tween: Init(false) hides its text and starts the tween again
		// even though it was disabled.
		GameSkillCut cut = new GameObject("Cut").AddComponent<GameSkillCut>();
		cut.m_goTextUI = Child(cut.gameObject, "Text");
		cut.m_goTweenAni = tween;
		ts.enabled = false;
		cut.Init(false);
		Assert.False(cut.m_goTextUI.activeSelf);
		Assert.True(ts.enabled);
	}

	/// <summary>
	/// The position reaches the input only through UICamera.currentTouch; arg is the message's own
	/// argument, a press flag or a drag delta.
	/// </summary>
	void Touch(string message, Vector2 pos, object arg)
	{
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = pos };
		m_slot.m_goGamePlayInput.gameObject.SendMessage(message, arg);
	}

	[Fact]
	public void PressDragAimReleaseShootsAndRunsTheTurn()
	{
		Build();
		// The input is given a current UI camera to use.
		UICamera.currentCamera = new GameObject("Camera").AddComponent<Camera>();
		m_slot.InitBlockMap(GameSlotType.SlotType.FFA1, 1);
		Assert.Equal(4, Count(i => i.blockType == Const.BlockType.Box && i.block.posInBlockList.y == 3));
		Assert.Equal(3, L.GetBlockBox(1, 1).duration);
		Assert.IsType<BlockBoxAngel>(L.list[1, 2].block);

		// A drag that is too flat is released without firing, so the turn stays in Aim.
		Touch("OnPress", new Vector2(418, -400), true);
		Touch("OnDrag", new Vector2(900, -1090), Vector2.zero);   // too flat: no shot
		Touch("OnPress", Vector2.zero, false);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);

		Touch("OnPress", new Vector2(0, 0), true);
		Touch("OnDrag", new Vector2(623.5f, -899.5f), Vector2.zero);   // 45 degrees right
		Touch("OnPress", Vector2.zero, false);
		Assert.Equal(GameSlot.TurnStep.Shot, m_slot.turnStep);
		Assert.Equal(new Vector2(1, 1).normalized.x, m_slot.userBall.shotDir.x, 3);
		// After 0.3 s, 5 balls count as enabled and skills are locked while the shot runs.
		EngineHost.Run(0.3f);
		Assert.Equal(5, m_slot.userBall.GetEnableBallCount());
		Assert.False(m_slot.IsEnableUseSkill());

		// After the turn, the four row-3 boxes have moved down to row 4, at y = −4 × 122, and
		// skills can be used again.
		EndShot(3f);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);
		Assert.Equal(1, m_slot.turn);
		Assert.Equal(4, Count(i => i.blockType == Const.BlockType.Box && i.block.posInBlockList.y == 4));
		Assert.Equal(new Vector3(0, -4 * 122, 0), L.GetBlockBox(0, 4).transform.localPosition);
		Assert.True(m_slot.IsEnableUseSkill());
	}

	[Fact]
	public void AngelWithoutALineItemRowStillEndsTheTurn()
	{
		Build();
		// The Line_UD rows are taken out of the item group before the map is made, so the angel's
		// turn must end without one.
		CSVManager.Inst.blockGroup[Const.BlockType.Item].RemoveAll(c => c.blockIndex == (int)Const.ItemType.Line_UD);
		m_slot.InitBlockMap(GameSlotType.SlotType.FFA1, 1);
		m_slot.Shot();
		EndShot(3f);
		Assert.Equal(GameSlot.TurnStep.Aim, m_slot.turnStep);
	}

	[Fact]
	public void BoxReachingTheBottomRowLosesTheGame()
	{
		Build();
		m_slot.InitBlockMap(GameSlotType.SlotType.FFA1, 1);
		m_slot.Shot();
		EndShot(3f);
		Assert.Equal(GameSlot.State.Play, m_slot.state);

		// A box put low on the board reaches the bottom at turn end, so the state becomes Lose,
		// the turn step End, and no more shots are allowed.
		Put(2, 5, 7, 9);
		m_slot.Shot();
		EndShot(3f);
		Assert.Equal(GameSlot.State.Lose, m_slot.state);
		Assert.Equal(GameSlot.TurnStep.End, m_slot.turnStep);
		Assert.False(m_slot.IsEnableShot());
	}

	[Fact]
	public void PercentDamageIsOfTheStartingDurationAtLeastOne()
	{
		Build();
		BlockBox big = Put(2, 2, 2, 30);
		big.Discount(10, false);
		BlockBox small = Put(2, 4, 2, 5);
		BlockBox chained = Put(11, 3, 4, 1);
		BlockBox bomb = Put(11, 3, 3, 1);
		BlockBox far = Put(2, 6, 6, 8);
		BlockBox afterChain = Put(2, 3, 5, 4);

		// The numbers fit a share of the starting duration: big loses 15 of its 30 though only 20
		// remain, small 2 of 5, and afterChain 2 of 4 through the chained bomb. far is out of
		// reach.
		Hit(NewBall(null), bomb);
		Assert.Equal(20 - 15, big.duration);
		Assert.Equal(5 - 2, small.duration);
		Assert.Equal(0, chained.duration);
		Assert.Equal(2, afterChain.duration);
		Assert.Equal(8, far.duration);

		// 10% of 8 is 0.8, and the minimum of one takes it from 8 to 7.
		far.DiscountByPercent(10);
		Assert.Equal(7, far.duration);
	}

	[Fact]
	public void ElectricBallSpreadsItsHitAroundTheBox()
	{
		Build();
		SkillData electric = Skill(Const.SkillType.Electric);
		// The cells are placed from the skill's first parameter, not fixed, so the test follows
		// the table's range.
		int range = electric.GetParam(0);
		BlockBox hit = Put(2, 3, 3, 5);
		// near lies range away on both axes, a diagonal corner, and is still hit; out1 is one
		// column further out and is left alone.
		BlockBox near = Put(2, 3 + range, 3 - range, 5);
		BlockBox out1 = Put(2, 3 + range + 1, 3, 5);

		Hit(NewBall(electric), hit);
		Assert.Equal(4, hit.duration);
		Assert.Equal(4, near.duration);
		Assert.Equal(5, out1.duration);
	}

	[Fact]
	public void ClaymoreBallBurstsIntoAShareOfTheBalls()
	{
		Build();
		m_slot.InitUserBall(1, 20);
		SkillData claymore = Skill(Const.SkillType.ClaymoreBall);
		// Integer division of 20 balls times the parameter by 100; for example, a parameter of 30
		// gives 6 pieces.
		int pieces = 20 * claymore.GetParam(0) / 100;
		BlockBox hit = Put(2, 3, 4, 50);
		List<BlockBox> near = new List<BlockBox> { Put(2, 2, 4, 100), Put(2, 4, 4, 100), Put(2, 3, 5, 100) };
		BlockBox far = Put(2, 3, 4 + claymore.GetParam(2) + 1, 100);
		Ball ball = NewBall(claymore);
		// The ball is put on the hit box's own cell, so the burst is centred there.
		ball.transform.localPosition = Block.GetLocalPos(3, 4);

		Hit(ball, hit);
		Assert.Equal(0, hit.duration);
		Assert.False(ball.gameObject.activeSelf);
		int taken = 0;
		// Each near box started at 100, so the damage summed over them must equal the number of
		// pieces.
		foreach (BlockBox b in near) taken += 100 - b.duration;
		Assert.Equal(pieces, taken);
		Assert.Equal(100, far.duration);
	}

	[Fact]
	public void HolesComeInPairsAndCarryTheBall()
	{
		Build();
		BlockBoxHole black = (BlockBoxHole)Put(15, 0, 0, 3);
		// The partner hole is placed over the next-turn-end step, which is not done at once but is
		// done within 2.5 s.
		L.StartNextTurnEnd();
		Assert.False(L.IsEndNextTurnEnd());
		EngineHost.Run(2.5f);
		Assert.True(L.IsEndNextTurnEnd());

		BlockBoxHole white = null;
		foreach (BlockInfo i in L.list) if (i.block is BlockBoxHole && i.block != black) white = (BlockBoxHole)i.block;
		Assert.Equal(Const.BoxSpecialType.Whitehole, white.m_specialType);
		// The white hole lands in rows 3 to 6 and takes the black hole's starting duration of 3.
		Assert.InRange(white.posInBlockList.y, 3, 6);
		Assert.Equal(3, white.initDuration);

		Ball ball = NewBall(null);
		// Entering the black hole's trigger moves the ball to 57 right of the white hole and
		// counts one pass; a collision with the black hole then leaves its duration unchanged.
		ball.gameObject.SendMessage("OnTriggerEnter2D", black.m_collider);
		Assert.Equal(white.transform.position.x + 57f, ball.transform.position.x, 2);
		Assert.Equal(1, ball.blackholeCount);
		int hits = black.duration;
		Hit(ball, black);
		Assert.Equal(hits, black.duration);

		// Hiding the black hole marks its partner used, and DestroyUsedBlock then clears both,
		// leaving the grid empty.
		black.gameObject.SetActive(false);
		Assert.True(white.IsUsed());
		L.DestroyUsedBlock();
		Assert.Equal(0, Count(i => i.block != null));
	}
}
