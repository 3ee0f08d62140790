using System;
using UnityEngine;

/// <summary>
/// Game-wide constants, the enums whose values are CSV keys or columns, and a few helpers that
/// read them. Enum values that are table keys must match the shipped rows.
/// </summary>
public class Const
{
	private static Const m_inst = null;

	public const int AISkillNum = 3;						// (id, level, lineY) triples per AILevelInfo row
	public const int GAME_BLOCK_SPECIAL_ARRAY_SIZE = 3;		// (key, duration, count) triples per StageTable row
	public const int Invalid = -1;
	public const int SkillSlotMax = 3;						// skill cards a player takes into a match

	private bool m_useCSVEnc = false;

	public static Const Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new Const();
			}

			return m_inst;
		}
	}

	/// <summary>
	/// In the editor the plain tables under DevResources are read while this stays false.
	/// </summary>
	public bool useCSVEnc
	{
		get
		{
			return m_useCSVEnc;
		}
	}

	#region enums
	/// <summary>
	/// BlockInfo.blockType column.
	/// </summary>
	public enum BlockType
	{
		Blank = 0,
		Box = 1,
		BoxSpecial = 2,
		Item = 3,
		BoxOtherSpecial = 4,
	}

	/// <summary>
	/// BlockInfo.blockIndex column of BoxSpecial rows.
	/// </summary>
	public enum BlockSpecialIndex
	{
		None = 0,
		Angel = 1,
		Bomb = 2,
		NavalMine = 3,
		CandyJelly = 4,
		Hive = 5,
		Blackhole = 6,
		Whitehole = 7,
		Ice = 8,
		Jellyfish = 9,
	}

	public enum BoxSpecialType
	{
		None = 0,
		Blackhole = 1,
		Whitehole = 2,
	}

	/// <summary>
	/// BlockInfo.blockIndex column of Item rows.
	/// </summary>
	public enum ItemType
	{
		None = 0,
		Line_UD = 1,
		Line_LR = 2,
	}

	/// <summary>
	/// Count of the int param columns of a BlockInfo row.
	/// </summary>
	public enum BlockParamType
	{
		PARAM00 = 0,
		PARAM01,
		PARAM02,
		PARAM03,
		ENUM_COUNT
	}

	/// <summary>
	/// EffectInfo keys. Empty loads nothing.
	/// </summary>
	public enum EffectType
	{
		Empty = 0,
		BoxElectricHit = 1,
		BoxElectricShock = 2,
		BoxAngelDefault = 3,
		BoxAngelDevilDestroy = 4,
		BoxAngleMiniCreate = 5,
		BoxBombDefault = 6,
		BoxBombDestroy = 7,
		BoxNavalMineDefault = 8,
		BoxHiveStartAttack = 9,
		BoxHoleBlackDefault = 10,
		BoxHoleWhiteDefault = 11,
		BoxHoleCreate = 12,
		BoxIceDestroy = 13,
		BoxJellyDestroy = 14,
		BoxJellyfishDefault = 15,
		BoxJellyfishHit = 16,
		BoxJellyfishStartAttack = 17,
		BoxPoisonFogCreateFogSmall = 18,
		AttackedBlockDiscountOther = 19,
		AttackedBlockDiscountByCreatedBlockOther = 20,
		SkillAttackedBlockEnergy = 21,
	}

	/// <summary>
	/// SoundInfo keys. None means no sound (no BGM).
	/// </summary>
	public enum SoundType
	{
		None = 0,
		BgmLobbyMain = 1,
		BgmGameMain = 2,
		BoxHit = 3,
		BoxAngelCreate = 4,
		BoxAngelDestroy = 5,
		BoxBombDestroy = 6,
		BoxHiveDestroy = 7,
		BoxHoleCreate = 8,
		BoxIceHit = 9,
		BoxIceDestroy = 10,
		BoxJellyfishDestroy = 11,
		DailyRewardsCoin = 12,
		GameEndShutter = 13,
		GameResultStarAdd = 14,
		GameStart = 15,
		OffenseArrowFly = 16,
		OffenseCreateBlockBoxAttacked = 17,
		OffenseOffset = 18,
		OffenseWaitingRoom = 19,
		SkillcardLevelUp = 20,
		SkillcardTouch = 21,
		SkillcardUse = 22,
	}

	/// <summary>
	/// StagePVPTable slot types accepted besides GameSlotType.SlotType (the tutorial slots).
	/// </summary>
	public enum EventSlotType
	{
		SLOT_DUMMY_NORMAL = 100,
		SLOT_DUMMY_STAGE = 101,
	}

	/// <summary>
	/// StageFixedTable type column.
	/// </summary>
	public enum FixedTableType
	{
		TYPE_KEY = 0,
		TYPE_DURATION = 1,
	}

	public enum GameMode
	{
		Stage = 0,
		FFA,
		PVPAI,
		PVPUserAI,
		PVPUser,
		PVPUserFriendly,
	}

	/// <summary>
	/// The three stars of a stage (gamePointPercent columns).
	/// </summary>
	public enum GamePoint
	{
		Star01 = 0,
		Star02,
		Star03,
		ENUM_COUNT
	}

	/// <summary>
	/// Cells per board row.
	/// </summary>
	public enum GameRowBlockNum
	{
		ENUM_COUNT = 7
	}

	/// <summary>
	/// itemCategory column of Attend, Quest and InAppPurchase rows.
	/// </summary>
	public enum ItemCategory
	{
		None = 0,
		Coin = 1,
		Cash = 2,
		Skill = 3,
		SkillPack = 4,
		CardPack = 5,
		Package = 6,
		PremiumPack = 7,
		Power = 8,
		Itembox = 9,
	}

	public enum LogCoin
	{
		None = 0,
		GetAttendReward,
		GetQuestReward,
		GetChangeCard,
		UseBuyCardPack,
		UseSkillUpgrade,
	}

	public enum LogCash
	{
		None = 0,
		GetAttendReward,
		GetQuestReward,
		UseBuyCardPack,
	}

	/// <summary>
	/// QuestInfo.questType column.
	/// </summary>
	public enum QuestType
	{
		None = 0,
		Login = 1,
		PVPPlay = 2,
		PVPPlayResult = 3,
		PVPPlayWin = 4,
		PVPPlayCombo = 5,
		SkillCardUse = 6,
		SkillCardGet = 7,
		PurchaseShopItem = 8,
		SkillCardPackGacha = 9,
		StageClear = 10,
		SkillCardMaxCount = 11,
		SkillCardCount = 12,
		PVPPlayWithFriend = 13,
		ShowAd = 14,
		PVPRankPointAdd = 15,
	}

	/// <summary>
	/// Statistics read from the same questType column (UseSkill == QuestType.SkillCardUse).
	/// </summary>
	public enum UserStatisticsType
	{
		None = 0,
		UseSkill = 6,
		HerosSkillUsed = 16,
	}

	/// <summary>
	/// CSVAchievementInfo.achiType column.
	/// </summary>
	public enum AchievementType
	{
		None = 0,
		PVPWinCount = 1,
		PVPPlayCount = 2,
		EloGrade = 3,
		SkillCount = 4,
		Coin = 5,
		SkillMaxLevel = 6,
	}

	/// <summary>
	/// Server byte of a reward request.
	/// </summary>
	public enum RewardType
	{
		Reward_None = 0,
		Reward_Attend = 1,
		Reward_Quest = 2,
	}

	/// <summary>
	/// SkillInfo.specialType column.
	/// </summary>
	public enum SKILL_SPECIALTYPE
	{
		NONE = 0,
		CHANGE_BALL_POS = 1,
		ATTACK_OTHER = 2,			// shown as an arrow to the opponent
		ATTACK_OTHER_AREA = 3,
		RESET_SKILL = 4,			// resets the skill info instead of queuing
		FEVER = 5,
		PASSIVE_OTHER = 6,
	}

	/// <summary>
	/// Order matches the SystemValue groups (Normal, Rare, Epic).
	/// </summary>
	public enum SkillGrade
	{
		Normal = 0,
		Rare = 1,
		Epic = 2,
		ENUM_COUNT
	}

	/// <summary>
	/// itemIndex column of a skill-pack reward.
	/// </summary>
	public enum SkillPackIcon
	{
		None = 0,
		Free = 1,
	}

	public enum SkillPackType
	{
		None = 0,
		RewardByAttend,
		RewardByQuest,
	}

	public enum SkillParamIndex
	{
		PARAM00 = 0,
		PARAM01 = 1,
		PARAM02 = 2,
		PARAM03 = 3,
	}

	/// <summary>
	/// SkillInfo.skillType column. A skill's key (its id) is its type's value.
	/// </summary>
	public enum SkillType
	{
		None = 0,
		Electric = 1,
		ClaymoreBall = 2,
		CopySkill = 3,
		Aligner = 4,
		Angry = 5,
		Berserker = 6,
		Beyond = 7,
		BlackOut = 8,
		Blade = 9,
		ComboBomb = 10,
		ComboSideAttack = 11,
		CreateItemLineLR = 12,
		CreateItemLineUD = 13,
		CreateItemPowerBooster = 14,
		DemolitionMan = 15,
		DestroyLineLR = 16,
		DestroyLineUD = 17,
		DoubleBall = 18,
		Drill = 19,
		EnhancePower = 20,
		Vortex = 21,
		GrenadeLaunch = 22,
		Grinder = 23,
		RPG = 24,
		IronBall = 25,
		JumpBall = 26,
		MineSoldier = 27,
		Mirror = 28,
		MultiShot = 29,
		PlusBall = 30,
		PoisonFog = 31,
		GuardBlock = 32,
		Shrink = 33,
		SkillLock = 34,
		TapBlock = 35,
		TimeTraveller = 36,
		UFO = 37,
		Gravity = 38,
		Wave = 39,
	}

	/// <summary>
	/// System string keys, looked up like any numeric string key.
	/// </summary>
	public enum StringKeySys
	{
		DAILY_REWARDS_COIN_GET = 900,
		DAILY_REWARDS_CASH_GET = 901,
	}

	public enum TutorialStep
	{
		None = 0,
		GamePlay01,
		Result04,
		LobbyRewardWait01,
		LobbyRewardOk_NoticeMoveSkill,
		LobbyRewardOk_MoveSkill,
		LobbySkillLevelUp,
		LobbySkillLevelUpOk_MoveTutorial,
		GamePlay02,
		LobbyRewardWait02,
		Complete,
	}
	#endregion

	/// <summary>
	/// Localisation keys are the number's decimal digits.
	/// </summary>
	public static string StringKey(int key)
	{
		return key.ToString();
	}

	public static string StringKey(StringKeySys key)
	{
		return StringKey((int)key);
	}

	/// <summary>
	/// Creates the effect prefab of the type under parent on the depth object's layer. effect stays
	/// null when the type has no prefab.
	/// </summary>
	public void LoadEffect(EffectType type, GameObject parent, GameObject depth, out EffectParticle effect)
	{
		effect = null;

		GameObject prefab = CSVManager.Inst.GetEffectPrefab(type);
		if (prefab == null)
		{
			Debug.LogError("[Const] LoadEffect, no prefab : " + type);
			return;
		}

		GameObject go = NGUITools.AddChild(parent, prefab);
		if (depth != null)
		{
			go.layer = depth.layer;
		}

		effect = go.GetComponent<EffectParticle>();
		if (effect == null)
		{
			effect = go.AddComponent<EffectParticle>();
		}
	}

	public bool IsBlockBlank(BlockType blockType)
	{
		return blockType == BlockType.Blank;
	}

	/// <summary>
	/// A numbered box that takes hits down to zero, a special box or the opponent's special box.
	/// </summary>
	public bool IsBlockBox(BlockType blockType)
	{
		return blockType == BlockType.Box
			|| blockType == BlockType.BoxSpecial
			|| blockType == BlockType.BoxOtherSpecial;
	}

	/// <summary>
	/// Boxes count towards a stage's box total; blanks and items do not.
	/// </summary>
	public bool IsEnableBoxCount(CSVBlockInfo csv)
	{
		if (csv == null)
		{
			return false;
		}

		return IsBlockBox((BlockType)csv.blockType);
	}

	/// <summary>
	/// On the board, the opponent's special box counts as the box it stands for.
	/// </summary>
	public bool IsEnableBoxCount(CSVBlockInfo csv, Block block)
	{
		BlockBoxSpecialOther other = block as BlockBoxSpecialOther;
		if (other != null && other.targetCSV != null)
		{
			return IsEnableBoxCount(other.targetCSV);
		}

		return IsEnableBoxCount(csv);
	}

	/// <summary>
	/// Back to the game's base speed (SystemValue BallTimeScale, 1 when the table has none).
	/// </summary>
	public void UpdateTimeScale()
	{
		float timeScale = CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.BallTimeScale);
		Time.timeScale = timeScale > 0 ? timeScale : 1.0f;
	}

	/// <summary>
	/// A user without a nickname is shown as "Guest" and its number.
	/// </summary>
	public string GetUserNickName(int nid)
	{
		return "Guest" + nid;
	}
}
