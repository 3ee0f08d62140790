// Stand-in for the game's web server (an HTTP server; the real one is not part of this project).
// Listens on loopback (HttpListener), takes the client's form posts (ProtocolManager / Post) and
// answers the XML the client reads: <response><code>0</code><data>...</data></response>.
//   user/save   nid, timestamp, quest, questcount, q_idx[i], q_id[i], q_cnt[i], q_cntmax[i],
//               q_date[i], q_rewarded[i]  -> keeps the quest slots of that user (in the game
//               server's player record: the real servers share one database)
//   user/load   nid -> data/quest_list, data/attend_list, data/friend_list, data/request_list
//   friend/list nid -> data/friend_list, data/request_list
// A post without nid, or with a quest block that does not add up, is answered with a nonzero code.
// It does not use the game's classes; the host or a test seeds friends and attendance.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using GameServerStub;

namespace WebServerStub
{
	public class WebFriend
	{
		public int Nid, EloNum;
		public string NickName = string.Empty;
		public string Country = string.Empty;
	}

	public class WebAttend
	{
		public int Start, End, Last, RewardCount;
	}

	/// <summary>What the web server keeps of one user.</summary>
	public class WebUser
	{
		public int Timestamp;
		/// <summary>Quest slots by the client's slot index: the game server's player's.</summary>
		public Dictionary<int, QuestRecord> Quests;
		/// <summary>Null: the user has no attendance event.</summary>
		public WebAttend Attend;
		public List<WebFriend> Friends = new List<WebFriend>();
		public List<WebFriend> Requests = new List<WebFriend>();
	}

	public class WebServer
	{
		public const int CodeOk = 0, CodeNoUser = 100, CodeBadQuest = 101, CodeUnknownCommand = 404;

		readonly object m_lock = new object();
		readonly Dictionary<int, WebUser> m_users = new Dictionary<int, WebUser>();
		HttpListener m_listener;
		PlayerRecord m_player;

		public int Port { get; private set; }
		/// <summary>The base URL clients use, e.g. http://127.0.0.1:19180/.</summary>
		public string Url { get { return string.Format("http://127.0.0.1:{0}/", Port); } }
		/// <summary>Number of posts answered so far.</summary>
		public int PostCount { get; private set; }

		/// <summary>
		/// A server listening on 127.0.0.1:port; its users keep their quests in the game server's
		/// player record (the real servers share one database).
		/// </summary>
		public static WebServer Start(int port, PlayerRecord player)
		{
			WebServer server = new WebServer();
			server.m_player = player;
			server.Listen(port);
			return server;
		}

		void Listen(int port)
		{
			Port = port;
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(Url);
			m_listener.Start();
			Thread thread = new Thread(ServeLoop);
			thread.IsBackground = true;
			thread.Start(m_listener);
		}

		public void Stop()
		{
			if (m_listener != null)
			{
				m_listener.Close();
				m_listener = null;
			}
		}

		/// <summary>The record of a user, made empty on first use; change it under Lock.</summary>
		public WebUser User(int nid)
		{
			lock (m_lock)
			{
				WebUser user;
				if (!m_users.TryGetValue(nid, out user))
				{
					user = new WebUser();
					user.Quests = m_player.Quests;
					m_users.Add(nid, user);
				}
				return user;
			}
		}

		public object Lock { get { return m_lock; } }

		void ServeLoop(object state)
		{
			HttpListener listener = (HttpListener)state;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;     // stopped
				}

				try
				{
					Serve(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[WebServer] " + e.Message);
					try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Serve(HttpListenerContext context)
		{
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			NameValueCollection form = ParseForm(body);
			string command = context.Request.Url.AbsolutePath.Trim('/');

			StringBuilder data = new StringBuilder();
			int code;
			lock (m_lock)
			{
				code = Answer(command, form, data);
				PostCount++;
			}

			string xml = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><response><code>{0}</code><data>{1}</data></response>", code, data);
			byte[] bytes = Encoding.UTF8.GetBytes(xml);
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		static NameValueCollection ParseForm(string body)
		{
			NameValueCollection form = new NameValueCollection();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				form[name] = value;
			}
			return form;
		}

		static bool TryInt(NameValueCollection form, string name, out int value)
		{
			return int.TryParse(form[name], out value);
		}

		int Answer(string command, NameValueCollection form, StringBuilder data)
		{
			int nid;
			if (!TryInt(form, "nid", out nid))
				return CodeNoUser;

			WebUser user = User(nid);
			switch (command)
			{
				case "user/save":
					return Save(user, form);
				case "user/load":
					WriteQuests(user, data);
					WriteAttend(user, data);
					WriteFriends(user, data);
					return CodeOk;
				case "friend/list":
					WriteFriends(user, data);
					return CodeOk;
				default:
					return CodeUnknownCommand;
			}
		}

		/// <summary>
		/// The whole quest block is checked before any slot is kept, so a bad post changes nothing.
		/// </summary>
		static int Save(WebUser user, NameValueCollection form)
		{
			int timestamp, quest;
			if (TryInt(form, "timestamp", out timestamp))
				user.Timestamp = timestamp;
			if (!TryInt(form, "quest", out quest) || quest == 0)
				return CodeOk;

			int count;
			if (!TryInt(form, "questcount", out count) || count < 0)
				return CodeBadQuest;

			List<KeyValuePair<int, QuestRecord>> slots = new List<KeyValuePair<int, QuestRecord>>();
			for (int i = 0; i < count; ++i)
			{
				int idx, id, cnt, cntMax, date, rewarded;
				if (!TryInt(form, string.Format("q_idx[{0}]", i), out idx) || idx < 0 ||
					!TryInt(form, string.Format("q_id[{0}]", i), out id) ||
					!TryInt(form, string.Format("q_cnt[{0}]", i), out cnt) ||
					!TryInt(form, string.Format("q_cntmax[{0}]", i), out cntMax) ||
					!TryInt(form, string.Format("q_date[{0}]", i), out date) ||
					!TryInt(form, string.Format("q_rewarded[{0}]", i), out rewarded))
					return CodeBadQuest;

				QuestRecord q = new QuestRecord { QuestId = id, Count = cnt, Date = date, Completed = cnt >= cntMax, Claimed = rewarded == 1 };
				slots.Add(new KeyValuePair<int, QuestRecord>(idx, q));
			}
			foreach (KeyValuePair<int, QuestRecord> slot in slots)
			{
				user.Quests[slot.Key] = slot.Value;
			}
			return CodeOk;
		}

		/// <summary>
		/// Slots run 0..last; a slot never saved goes out empty (id 0, date 0), which the client
		/// replaces with a new quest.
		/// </summary>
		static void WriteQuests(WebUser user, StringBuilder data)
		{
			data.Append("<quest_list>");
			int last = -1;
			foreach (int idx in user.Quests.Keys) last = Math.Max(last, idx);
			for (int idx = 0; idx <= last; ++idx)
			{
				QuestRecord q;
				if (!user.Quests.TryGetValue(idx, out q)) q = new QuestRecord();
				data.AppendFormat("<quest idx=\"{0}\" id=\"{1}\" cnt=\"{2}\" date=\"{3}\" reward=\"{4}\"/>", idx, q.QuestId, q.Count, q.Date, q.Claimed ? 1 : 0);
			}
			data.Append("</quest_list>");
		}

		static void WriteAttend(WebUser user, StringBuilder data)
		{
			data.Append("<attend_list>");
			if (user.Attend != null)
			{
				WebAttend a = user.Attend;
				data.AppendFormat("<attend start=\"{0}\" end=\"{1}\" last=\"{2}\" rewardCnt=\"{3}\"/>", a.Start, a.End, a.Last, a.RewardCount);
			}
			data.Append("</attend_list>");
		}

		static void WriteFriends(WebUser user, StringBuilder data)
		{
			data.Append("<friend_list>");
			foreach (WebFriend f in user.Friends) WriteFriend("friend", f, data);
			data.Append("</friend_list><request_list>");
			foreach (WebFriend f in user.Requests) WriteFriend("request", f, data);
			data.Append("</request_list>");
		}

		static void WriteFriend(string element, WebFriend f, StringBuilder data)
		{
			data.AppendFormat("<{0} nid=\"{1}\" eloNum=\"{2}\" nickName=\"{3}\" country=\"{4}\"/>", element, f.Nid, f.EloNum,
				SecurityElement.Escape(f.NickName ?? string.Empty), SecurityElement.Escape(f.Country ?? string.Empty));
		}
	}
}
