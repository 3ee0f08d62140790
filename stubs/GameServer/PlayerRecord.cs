// Stand-in for the game server's database record of one player (the real game server is not
// part of this project). The test or the host seeds it; GameServer changes it as it answers.
using System.Collections.Generic;

namespace GameServerStub
{
	public class PlayerRecord
	{
		/// <summary>Version of the player's data; a request carrying another one is refused.</summary>
		public int Timestamp;
		public int Coin;
		public int Cash;
		public int FreePack;
		public Dictionary<int, SkillRecord> Skills = new Dictionary<int, SkillRecord>();
		/// <summary>Card packs on sale, by pack type.</summary>
		public Dictionary<int, PackRecord> Packs = new Dictionary<int, PackRecord>();
		public List<int> RewardedChapters = new List<int>();
		public AttendRecord Attend = new AttendRecord();
		/// <summary>Today's quests, by the client's quest index; the web server keeps the same record.</summary>
		public Dictionary<int, QuestRecord> Quests = new Dictionary<int, QuestRecord>();
		public int Elo;
		public int WinStreak;
		/// <summary>The match the player is in; null when none has ended.</summary>
		public MatchRecord Match;
	}

	public class SkillRecord
	{
		public int Level = 1;
		public int Count;
		/// <summary>Coins to go from level i+1 to i+2; the last level is LevelUpPrices.Length + 1.</summary>
		public int[] LevelUpPrices = new int[0];
		/// <summary>Cards kept at most; the cards above it are paid as CardToCoin coins each.</summary>
		public int CountMax = int.MaxValue;
		public int CardToCoin;
	}

	public class CardRecord
	{
		public int SkillId;
		public int Count;
		public int Stamina;
	}

	public class PackRecord
	{
		public int CoinPrice;
		public int CashPrice;
		/// <summary>A free premium pack, when the player has one, pays for this pack.</summary>
		public bool FreePackUsable;
		/// <summary>The request's parameter is a chapter whose reward this pack is (once per chapter).</summary>
		public bool IsChapterReward;
		public int TutorialReward;
		public List<CardRecord> Cards = new List<CardRecord>();
	}

	public class RewardRecord
	{
		public int Coin;
		public int Cash;
		public int FreePack;
		public List<CardRecord> Cards = new List<CardRecord>();
	}

	public class AttendRecord
	{
		public int StartDate;
		public int EndDate;
		public int LastDate;
		public int RewardCount;
		/// <summary>The reward of the n-th attendance day is Rewards[n - 1].</summary>
		public List<RewardRecord> Rewards = new List<RewardRecord>();
	}

	public class QuestRecord
	{
		public int QuestId;
		public int Count;
		public int Date;
		public bool Completed;
		public bool Claimed;
	}

	public class MatchRecord
	{
		/// <summary>1 = the winner.</summary>
		public int Rank = 1;
		public int EloChange;
	}
}
