// Stand-in for the game's game server (a TCP server; the real one is not part of this project).
// Listens on loopback and answers each request of the client's GameServerManager with the reply
// layout the client's jobs read (GameServerReq*.cs, GameServerExitResultGame.cs), computed from
// the request and its own record of the player (PlayerRecord, seeded by the test or the host).
// Frame: length (4 bytes, what follows), packet type (2 bytes), body; little-endian. Every
// request body starts with the client's data timestamp (4 bytes).
// It does not use the game's classes: the wire values below are its own.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServerStub
{
	public class GameServer
	{
		// Packet types.
		const int ReqSkillLevelUp = 1, ReqSkillPackGacha = 2, ReqReward = 3, ReqExitResult = 4, ReqConnectedUserList = 5;
		const int ResSkillLevelUp = 101, ResSkillPackGacha = 102, ResReward = 103, ResExitResult = 104, ResConnectedUserList = 105, GameData = 110;
		// Result codes.
		const int Success = 0, ErrTimeStamp = 1, ErrQuerySave = 2, ErrPriceSmall = 3;
		// Reward types of a reward request.
		public const int RewardAttend = 1, RewardQuest = 2;
		// Item categories of the quest table.
		const int ItemCoin = 1, ItemCash = 2, ItemSkill = 3;
		// A player's slot state after a match.
		public const int StateWin = 4, StateLose = 5;

		readonly object m_lock = new object();
		readonly List<TcpClient> m_clients = new List<TcpClient>();
		TcpListener m_listener;

		/// <summary>The player's record; read and change it only while no request is running.</summary>
		public PlayerRecord Player = new PlayerRecord();
		/// <summary>The reward of each quest id, from the quest table (LoadQuestTable) or seeded.</summary>
		public Dictionary<int, RewardRecord> QuestRewards = new Dictionary<int, RewardRecord>();
		/// <summary>User ids the connected-user list answers.</summary>
		public List<string> ConnectedUsers = new List<string>();
		public int Port { get; private set; }
		public int ClientCount { get { lock (m_lock) { return m_clients.Count; } } }

		/// <summary>Starts listening on 127.0.0.1; port 0 takes a free port (see Port).</summary>
		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Start(m_listener);
		}

		/// <summary>Stops listening and closes every connection.</summary>
		public void Stop()
		{
			if (m_listener != null)
			{
				m_listener.Stop();
				m_listener = null;
			}
			lock (m_lock)
			{
				foreach (TcpClient client in m_clients)
				{
					client.Close();
				}
				m_clients.Clear();
			}
		}

		/// <summary>
		/// Reads the server's copy of the quest table (CSV with a header row): itemCategory 1 pays
		/// itemCount coins, 2 cash, 3 itemCount cards of the skill itemIndex.
		/// </summary>
		public void LoadQuestTable(string path)
		{
			string[] lines = File.ReadAllLines(path);
			List<string> head = new List<string>(lines[0].Split(','));
			for (int i = 1; i < lines.Length; i++)
			{
				string[] row = lines[i].Split(',');
				if (row.Length < head.Count)
					continue;
				int category = int.Parse(row[head.IndexOf("itemCategory")]), count = int.Parse(row[head.IndexOf("itemCount")]);
				RewardRecord reward = new RewardRecord();
				if (category == ItemCoin) reward.Coin = count;
				if (category == ItemCash) reward.Cash = count;
				if (category == ItemSkill) reward.Cards.Add(new CardRecord { SkillId = int.Parse(row[head.IndexOf("itemIndex")]), Count = count });
				QuestRewards[int.Parse(row[head.IndexOf("key")])] = reward;
			}
		}

		/// <summary>
		/// Sends every connected client an opponent's match events for the board of slotIdx; each
		/// event is its receive index (2 bytes), GameDataType (2 bytes) and fields.
		/// </summary>
		public void SendGameData(int slotIdx, IEnumerable<byte[]> events)
		{
			foreach (byte[] ev in events)
			{
				byte[] body = new byte[ev.Length + 1];
				body[0] = (byte)slotIdx;
				Array.Copy(ev, 0, body, 1, ev.Length);
				lock (m_lock)
				{
					foreach (TcpClient client in m_clients)
					{
						Write(client, GameData, body);
					}
				}
			}
		}

		void AcceptLoop(object state)
		{
			TcpListener listener = (TcpListener)state;
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					client.NoDelay = true;
					lock (m_lock)
					{
						m_clients.Add(client);
					}
					Thread thread = new Thread(ClientLoop);
					thread.IsBackground = true;
					thread.Start(client);
				}
			}
			catch (Exception)
			{
				// Stop closed the listener.
			}
		}

		void ClientLoop(object state)
		{
			TcpClient client = (TcpClient)state;
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] header = new byte[6];
				while (ReadFull(stream, header))
				{
					int length = BinaryPrimitives.ReadInt32LittleEndian(header);
					int type = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(header, 4, 2));
					byte[] body = new byte[length - 2];
					if (!ReadFull(stream, body))
						break;

					lock (m_lock)
					{
						int replyType;
						byte[] reply = Answer(type, new Reader(body), out replyType);
						if (reply != null)
						{
							Write(client, replyType, reply);
						}
					}
				}
			}
			catch (Exception)
			{
				// The client or Stop closed the connection.
			}
			lock (m_lock)
			{
				m_clients.Remove(client);
			}
			client.Close();
		}

		byte[] Answer(int type, Reader req, out int replyType)
		{
			int timestamp = req.Get4();
			PacketWriter w = new PacketWriter();
			switch (type)
			{
				case ReqSkillLevelUp:
					replyType = ResSkillLevelUp;
					return timestamp != Player.Timestamp ? w.Put1(ErrTimeStamp).ToArray() : SkillLevelUp(req, w);
				case ReqSkillPackGacha:
					replyType = ResSkillPackGacha;
					return timestamp != Player.Timestamp ? w.Put1(ErrTimeStamp).ToArray() : SkillPackGacha(req, w);
				case ReqReward:
					replyType = ResReward;
					return timestamp != Player.Timestamp ? w.Put1(ErrTimeStamp).ToArray() : Reward(req, w);
				case ReqExitResult:
					replyType = ResExitResult;
					return ExitResult(w);
				case ReqConnectedUserList:
					replyType = ResConnectedUserList;
					w.Put2(ConnectedUsers.Count);
					foreach (string id in ConnectedUsers)
					{
						w.PutString(id);
					}
					return w.ToArray();
				default:
					replyType = 0;
					return null;
			}
		}

		byte[] SkillLevelUp(Reader req, PacketWriter w)
		{
			int skillId = req.Get2();
			SkillRecord skill;
			if (!Player.Skills.TryGetValue(skillId, out skill) || skill.Level > skill.LevelUpPrices.Length)
				return w.Put1(ErrQuerySave).ToArray();

			int price = skill.LevelUpPrices[skill.Level - 1];
			if (Player.Coin < price)
				return w.Put1(ErrPriceSmall).ToArray();

			Player.Coin -= price;
			skill.Level++;
			Player.Timestamp++;
			return w.Put1(Success).Put4(Player.Timestamp).Put4(price).Put2(skillId).Put1(skill.Level).ToArray();
		}

		byte[] SkillPackGacha(Reader req, PacketWriter w)
		{
			int packType = req.Get1();
			int param = req.Get4();
			PackRecord pack;
			if (!Player.Packs.TryGetValue(packType, out pack) || (pack.IsChapterReward && Player.RewardedChapters.Contains(param)))
				return w.Put1(ErrQuerySave).ToArray();

			int useCoin = 0, useCash = 0, useFree = 0;
			if (pack.FreePackUsable && Player.FreePack > 0)
			{
				useFree = 1;
			}
			else if (Player.Coin < pack.CoinPrice || Player.Cash < pack.CashPrice)
			{
				return w.Put1(ErrPriceSmall).ToArray();
			}
			else
			{
				useCoin = pack.CoinPrice;
				useCash = pack.CashPrice;
			}

			Player.Coin -= useCoin;
			Player.Cash -= useCash;
			Player.FreePack -= useFree;
			int chapter = 0;
			if (pack.IsChapterReward)
			{
				chapter = param;
				Player.RewardedChapters.Add(chapter);
			}
			Player.Timestamp++;
			w.Put1(Success).Put4(Player.Timestamp).Put4(useCoin).Put4(useCash).Put2(useFree).Put1(pack.TutorialReward).Put4(chapter);
			PutCards(w, pack.Cards);
			return w.ToArray();
		}

		byte[] Reward(Reader req, PacketWriter w)
		{
			int rewardType = req.Get1();
			int param01 = req.Get4(), param02 = req.Get4(), param03 = req.Get4();
			RewardRecord reward;
			PacketWriter head = new PacketWriter();
			if (rewardType == RewardAttend)
			{
				// param01: the client's today; one claim a day, one reward a day of the list.
				AttendRecord attend = Player.Attend;
				if (attend.LastDate >= param01 || attend.RewardCount >= attend.Rewards.Count)
					return w.Put1(ErrQuerySave).ToArray();

				attend.LastDate = param01;
				attend.RewardCount++;
				reward = attend.Rewards[attend.RewardCount - 1];
				head.Put4(attend.StartDate).Put4(attend.EndDate).Put4(attend.LastDate).Put2(attend.RewardCount);
			}
			else if (rewardType == RewardQuest)
			{
				// param01: quest index, param02: quest id, param03: the quest's date.
				QuestRecord quest;
				if (!Player.Quests.TryGetValue(param01, out quest) || quest.QuestId != param02 || quest.Date != param03
					|| !quest.Completed || quest.Claimed || !QuestRewards.TryGetValue(quest.QuestId, out reward))
					return w.Put1(ErrQuerySave).ToArray();

				quest.Claimed = true;
				head.Put1(param01).Put1(quest.QuestId).Put4(quest.Date);
			}
			else
			{
				return w.Put1(ErrQuerySave).ToArray();
			}

			Player.Coin += reward.Coin;
			Player.Cash += reward.Cash;
			Player.FreePack += reward.FreePack;
			Player.Timestamp++;
			w.Put1(Success).Put4(Player.Timestamp).Put1(rewardType);
			foreach (byte b in head.ToArray())
			{
				w.Put1(b);
			}
			w.Put4(reward.Coin).Put4(reward.Cash).Put2(reward.FreePack);
			PutCards(w, reward.Cards);
			return w.ToArray();
		}

		/// <summary>
		/// Adds the cards to the player; cards above a skill's CountMax are paid as coins.
		/// </summary>
		void PutCards(PacketWriter w, List<CardRecord> cards)
		{
			w.Put1(cards.Count);
			foreach (CardRecord card in cards)
			{
				SkillRecord skill;
				if (!Player.Skills.TryGetValue(card.SkillId, out skill))
				{
					skill = new SkillRecord();
					Player.Skills.Add(card.SkillId, skill);
				}
				int total = skill.Count + card.Count;
				int surplus = Math.Max(0, total - skill.CountMax);
				skill.Count = total - surplus;
				int addCoin = surplus * skill.CardToCoin;
				Player.Coin += addCoin;
				w.Put2(card.SkillId).Put2(card.Count).Put2(addCoin).Put4(card.Stamina);
			}
		}

		/// <summary>
		/// The result of the player's ended match: the winner (rank 1) gains EloChange and keeps
		/// the win streak going, the others lose it; the grade is the Elo's hundreds. No ended
		/// match: ack 0.
		/// </summary>
		byte[] ExitResult(PacketWriter w)
		{
			MatchRecord match = Player.Match;
			if (match == null)
				return w.Put1(0).ToArray();

			Player.Match = null;
			bool win = match.Rank == 1;
			int beforeGrade = Player.Elo / 100;
			Player.Elo = Math.Max(0, Player.Elo + (win ? match.EloChange : -match.EloChange));
			Player.WinStreak = win ? Player.WinStreak + 1 : 0;
			int afterGrade = Player.Elo / 100;
			// The client reads: ack, state, game result (the rank), level (the grade after),
			// level score, grade before and after, win streak.
			return w.Put1(1).Put1(win ? StateWin : StateLose).Put1(match.Rank).Put1(afterGrade)
				.Put4(Player.Elo).Put4(beforeGrade).Put4(afterGrade).Put4(Player.WinStreak).ToArray();
		}

		static void Write(TcpClient client, int type, byte[] body)
		{
			byte[] frame = new byte[6 + body.Length];
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 0, 4), body.Length + 2);
			BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(frame, 4, 2), (ushort)type);
			Array.Copy(body, 0, frame, 6, body.Length);
			try
			{
				client.GetStream().Write(frame, 0, frame.Length);
			}
			catch (Exception)
			{
				// A closed client gets nothing.
			}
		}

		static bool ReadFull(NetworkStream stream, byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int n = stream.Read(buffer, read, buffer.Length - read);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		class Reader
		{
			readonly byte[] m_data;
			int m_offset;

			public Reader(byte[] data) { m_data = data; }

			public int Get1() { return m_data[m_offset++]; }
			public int Get2() { int v = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(m_data, m_offset, 2)); m_offset += 2; return v; }
			public int Get4() { int v = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(m_data, m_offset, 4)); m_offset += 4; return v; }
		}
	}
}
