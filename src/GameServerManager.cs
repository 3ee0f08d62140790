using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using UnityEngine;

/// <summary>
/// Client of the game server: one TCP connection to the address in Settings/ServerSettings,
/// opened at the first request. A frame is its length (4 bytes, what follows), the packet type
/// (2 bytes) and the body; every number is little-endian (see ReceivePacket). A receive thread
/// queues the replies; Update hands them out on the frame loop: match events to the game
/// stage's slot, every other packet to the waiting jobs in order until one of them takes it.
/// </summary>
public class GameServerManager : MonoBehaviour
{
	const string SettingsPath = "Settings/ServerSettings";

	static GameServerManager m_inst = null;
	static SocketServerInfo m_serverInfo = null;

	TcpClient m_client = null;
	NetworkStream m_stream = null;
	Thread m_receiveThread = null;
	volatile bool m_isConnected = false;
	Queue<ReceivePacket> m_receiveQueue = new Queue<ReceivePacket>();
	List<GameServerJob> m_jobList = new List<GameServerJob>();
	List<string> m_connectedUserList = new List<string>();

	/// <summary>
	/// Uses the object named "GameServerManager" of the scene, or makes one.
	/// </summary>
	public static GameServerManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				GameObject go = GameObject.Find("GameServerManager");
				if (go == null)
				{
					go = new GameObject("GameServerManager");
				}
				m_inst = go.GetComponent<GameServerManager>();
				if (m_inst == null)
				{
					m_inst = go.AddComponent<GameServerManager>();
				}
			}
			return m_inst;
		}
	}

	/// <summary>
	/// The game server's address: read from the settings at first use, or set (tests).
	/// </summary>
	public static SocketServerInfo serverInfo
	{
		get
		{
			if (m_serverInfo == null)
			{
				m_serverInfo = LoadServerInfo();
			}
			return m_serverInfo;
		}
		set { m_serverInfo = value; }
	}

	public bool isConnected
	{
		get { return m_isConnected; }
	}

	/// <summary>
	/// User ids of the last connected-user list the server sent.
	/// </summary>
	public List<string> connectedUserList
	{
		get { return m_connectedUserList; }
	}

	static SocketServerInfo LoadServerInfo()
	{
		XmlDocument doc = BaseXmlHelper.LoadInResource(SettingsPath);
		XmlNode node = doc == null ? null : doc.SelectSingleNode("Settings/GameServer");
		if (node == null)
		{
			Debug.LogError("[GameServerManager] No GameServer in " + SettingsPath);
			return null;
		}

		string ip;
		int port;
		BaseXmlHelper.GetValue(node, "ip", out ip);
		BaseXmlHelper.GetValue(node, "port", out port);
		return new SocketServerInfo(ip, port, ServerType.GameServer);
	}

	#region Requests
	public void SendReqSkillLevelUp(int skillId)
	{
		List<byte> body = NewBody();
		Encode2(body, skillId);
		Send(enGeneralServerPacket.kcReqSkillLevelUp, body);
	}

	public void SendReqSkillPackGacha(Const.SkillPackType packType, int param)
	{
		List<byte> body = NewBody();
		Encode1(body, (int)packType);
		Encode4(body, param);
		Send(enGeneralServerPacket.kcReqSkillPackGacha, body);
	}

	public void SendReqReward(Const.RewardType rewardType, int param01, int param02, int param03)
	{
		List<byte> body = NewBody();
		Encode1(body, (int)rewardType);
		Encode4(body, param01);
		Encode4(body, param02);
		Encode4(body, param03);
		Send(enGeneralServerPacket.kcReqReward, body);
	}

	public void SendReqExitResultGame()
	{
		Send(enGeneralServerPacket.kcSessionExitResult, NewBody());
	}

	public void OnReqExitResultGame(Action<bool> callback)
	{
		GameServerExitResultGame job = new GameServerExitResultGame();
		job.SetCallback(callback);
		job.Init();
	}

	public void OnReqConnectedUserList(Action<bool> callback)
	{
		ConnectedUserListJob job = new ConnectedUserListJob();
		job.SetCallback(callback);
		job.Init();
	}
	#endregion

	/// <summary>
	/// Called by GameServerJob.Init: the job gets the replies from now on until it ends.
	/// </summary>
	public void AddWaitingJob(GameServerJob job)
	{
		if (m_jobList.Contains(job) == false)
		{
			m_jobList.Add(job);
		}
	}

	void Update()
	{
		while (true)
		{
			ReceivePacket packet;
			lock (m_receiveQueue)
			{
				if (m_receiveQueue.Count == 0)
					break;
				packet = m_receiveQueue.Dequeue();
			}
			Dispatch(packet);
		}

		// Jobs still waiting on a lost connection get no reply: they end failed.
		if (m_isConnected == false && m_jobList.Count > 0)
		{
			List<GameServerJob> jobs = new List<GameServerJob>(m_jobList);
			m_jobList.Clear();
			for (int i = 0; i < jobs.Count; i++)
			{
				jobs[i].OnDisconnected();
			}
		}
	}

	void OnDestroy()
	{
		Disconnect();
		if (m_inst == this)
		{
			m_inst = null;
		}
	}

	void Dispatch(ReceivePacket packet)
	{
		if (packet.packetType == enGeneralServerPacket.ksGameData)
		{
			// The slot byte is read here; the slot reads the receive index, then GameData the rest.
			int slotIdx = packet.Decode1();
			GameStage.Inst.AddReceivePacket(slotIdx, packet);
			return;
		}

		bool taken = false;
		int start = packet.offset;
		for (int i = 0; i < m_jobList.Count && taken == false; i++)
		{
			GameServerJob job = m_jobList[i];
			packet.offset = start;
			job.OnPacket(packet);
			taken = (job.isWaiting == false);
		}
		m_jobList.RemoveAll(job => job.isWaiting == false);

		if (taken == false)
		{
			Debug.LogWarning("[GameServerManager] No job waits for " + packet.packetType);
		}
	}

	#region Connection
	bool Connect()
	{
		if (m_isConnected)
			return true;

		Disconnect();
		SocketServerInfo info = serverInfo;
		if (info == null)
			return false;

		try
		{
			m_client = new TcpClient();
			m_client.NoDelay = true;
			m_client.Connect(info.ip, info.port);
			m_stream = m_client.GetStream();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("[GameServerManager] Connect {0}:{1} failed : {2}", info.ip, info.port, e.Message));
			Disconnect();
			return false;
		}

		m_isConnected = true;
		m_receiveThread = new Thread(ReceiveLoop);
		m_receiveThread.IsBackground = true;
		m_receiveThread.Start(m_stream);
		return true;
	}

	void Disconnect()
	{
		m_isConnected = false;
		if (m_client != null)
		{
			m_client.Close();
		}
		m_client = null;
		m_stream = null;
	}

	void Send(enGeneralServerPacket type, List<byte> body)
	{
		if (Connect() == false)
			return;

		List<byte> frame = new List<byte>();
		Encode4(frame, body.Count + 2);
		Encode2(frame, (int)type);
		frame.AddRange(body);
		try
		{
			byte[] bytes = frame.ToArray();
			m_stream.Write(bytes, 0, bytes.Length);
		}
		catch (Exception e)
		{
			Debug.LogError("[GameServerManager] Send failed : " + e.Message);
			Disconnect();
		}
	}

	void ReceiveLoop(object state)
	{
		NetworkStream stream = (NetworkStream)state;
		try
		{
			byte[] header = new byte[6];
			while (ReadFull(stream, header))
			{
				int length = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
				enGeneralServerPacket type = (enGeneralServerPacket)(header[4] | (header[5] << 8));
				byte[] body = new byte[length - 2];
				if (ReadFull(stream, body) == false)
					break;

				lock (m_receiveQueue)
				{
					m_receiveQueue.Enqueue(new ReceivePacket(type, body));
				}
			}
		}
		catch (Exception)
		{
			// A closed connection ends the loop; Update fails the jobs still waiting.
		}

		if (stream == m_stream)
		{
			m_isConnected = false;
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
	#endregion

	#region Encode
	/// <summary>
	/// Every request starts with the timestamp of the client's data; the server refuses a stale one.
	/// </summary>
	static List<byte> NewBody()
	{
		List<byte> body = new List<byte>();
		Encode4(body, UserData.Inst.timestamp);
		return body;
	}

	static void Encode1(List<byte> data, int value)
	{
		data.Add((byte)value);
	}

	static void Encode2(List<byte> data, int value)
	{
		data.Add((byte)value);
		data.Add((byte)(value >> 8));
	}

	static void Encode4(List<byte> data, int value)
	{
		data.Add((byte)value);
		data.Add((byte)(value >> 8));
		data.Add((byte)(value >> 16));
		data.Add((byte)(value >> 24));
	}
	#endregion

	/// <summary>
	/// Asks for the users connected to the game server; the reply is a count (2 bytes), then each
	/// user id as its length (1 byte) and UTF-8 bytes.
	/// </summary>
	class ConnectedUserListJob : GameServerJob
	{
		public override void Init(int param00 = 0, int param01 = 0, int param02 = 0, int param03 = 0)
		{
			base.Init(param00, param01, param02, param03);
			GameServerManager.Inst.Send(enGeneralServerPacket.kcReqConnectedUserList, NewBody());
		}

		public override void OnPacket(ReceivePacket packet)
		{
			if (packet.packetType != enGeneralServerPacket.ksResConnectedUserList)
				return;

			List<string> userList = GameServerManager.Inst.connectedUserList;
			userList.Clear();
			for (int i = 0, count = packet.Decode2(); i < count; i++)
			{
				byte[] id = new byte[packet.Decode1()];
				for (int b = 0; b < id.Length; b++)
				{
					id[b] = packet.Decode1();
				}
				userList.Add(Encoding.UTF8.GetString(id));
			}
			SetSuccess(true);
		}
	}
}
