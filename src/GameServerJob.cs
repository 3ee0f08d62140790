using System;
using UnityEngine;

/// <summary>
/// One request to the game server and the handling of its reply. The caller hands its callback
/// with SetCallback, then calls Init with the job's parameters: Init marks the job waiting and
/// the subclass sends the request. GameServerManager gives every reply to the waiting jobs in
/// order until one of them ends its wait with SetSuccess, which calls the callback once.
/// </summary>
public class GameServerJob
{
	protected bool m_isWaiting = false;
	Action<bool> m_callback = null;

	public bool isWaiting
	{
		get { return m_isWaiting; }
	}

	/// <summary>
	/// Called once with the result when the job ends; set it before Init.
	/// </summary>
	public void SetCallback(Action<bool> callback)
	{
		m_callback = callback;
	}

	public virtual void Init(int param00 = 0, int param01 = 0, int param02 = 0, int param03 = 0)
	{
		m_isWaiting = true;
		GameServerManager.Inst.AddWaitingJob(this);
	}

	/// <summary>
	/// A packet of a type the job does not handle leaves it waiting.
	/// </summary>
	public virtual void OnPacket(ReceivePacket packet)
	{
		Debug.LogWarning(string.Format("[GameServerJob] {0} ignores {1}", GetType().Name, packet.packetType));
	}

	/// <summary>
	/// Ends the job when the connection is lost before its reply came.
	/// </summary>
	public void OnDisconnected()
	{
		SetSuccess(false);
	}

	protected void SetSuccess(bool success)
	{
		if (m_isWaiting == false)
			return;

		m_isWaiting = false;
		Action<bool> callback = m_callback;
		m_callback = null;
		if (callback != null)
		{
			callback(success);
		}
	}
}
