using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// The balls of one board: where the next shot starts, the aim preview, the shot (one ball every
/// ShotInterval seconds) and the balls coming back. The first ball back sets where the next shot
/// starts. Balls are made from m_prefabBall under m_parentBall (the board's block space).
/// </summary>
public class UserBall : MonoBehaviour
{
	#region Defines
	public const float ShotInterval = 0.05f;
	// Board units a second of a ball whose BallInfo row is unknown.
	public const float DefaultSpeed = 2000f;
	public const float StartPosY = Ball.WallBottom;
	#endregion

	#region Public Variables
	public GameObject m_prefabBall;
	public GameObject m_parentBall;
	public GameObject m_goAim;
	#endregion

	#region Protected Variables
	protected GameSlot m_gameSlot;
	protected float m_csvSpeed = DefaultSpeed;
	protected float m_ballSpeed = 1.0f;
	protected int m_ballCount = 1;
	protected int m_power = 1;
	protected Vector2 m_shotDir = Vector2.up;
	protected Vector3 m_startPos = new Vector3(GameValue.BBTAN_MAP_WIDTH * 0.5f - GameValue.BBTAN_BLOCK_X_START, StartPosY, 0);
	protected Vector3 m_nextStartPos;
	protected bool m_isFirstBack = false;
	protected bool m_shotBall = false;
	protected int m_backCount = 0;
	protected List<Ball> m_ballList = new List<Ball>();
	protected SkillData m_shotSkillData;
	#endregion

	#region Getter/Setter
	public int ballCount { get { return m_ballCount; } }
	public int power { get { return m_power; } }
	public Vector3 startPos { get { return m_startPos; } }
	public Vector2 shotDir { get { return m_shotDir; } }
	public bool shotBall { get { return m_shotBall; } }
	#endregion

	#region Init Functions
	public void Init(GameSlot gameSlot, CSVBallInfo csv, int ballCount)
	{
		m_gameSlot = gameSlot;
		m_csvSpeed = (csv != null && csv.speed > 0) ? csv.speed : DefaultSpeed;
		SetBallCount(ballCount);
		ResetBall();
		m_nextStartPos = m_startPos;
		ShowAim(false);
	}

	/// <summary>
	/// Scale of the BallInfo speed (an opponent's small board flies its balls slower).
	/// </summary>
	public void InitBallSpeed(float speed)
	{
		m_ballSpeed = speed;
	}

	public void SetBallCount(int ballCount)
	{
		m_ballCount = Mathf.Max(1, ballCount);
	}

	/// <summary>
	/// The next shot carries this skill (on its first ball); null for none.
	/// </summary>
	public void SetShotSkill(SkillData skillData)
	{
		m_shotSkillData = skillData;
	}
	#endregion

	#region Aim Functions
	public void SetDirection(Vector2 dir)
	{
		if (dir.sqrMagnitude > 0f)
		{
			m_shotDir = dir.normalized;
		}
	}

	public void ShowAim(bool show)
	{
		if (m_goAim == null)
		{
			return;
		}

		m_goAim.SetActive(show);
		if (show)
		{
			m_goAim.transform.localPosition = m_startPos;
			float angle = Mathf.Atan2(m_shotDir.y, m_shotDir.x) * Mathf.Rad2Deg;
			m_goAim.transform.localRotation = Quaternion.Euler(0, 0, angle - 90f);
		}
	}

	/// <summary>
	/// The shot starts from where the first ball of the last shot came back.
	/// </summary>
	public void SetNextPos()
	{
		m_startPos = m_nextStartPos;
	}

	public void SetStartPos(Vector3 pos)
	{
		m_startPos = pos;
		m_nextStartPos = pos;
	}
	#endregion

	#region Shot Functions
	public virtual void ShotBall(int ballCount)
	{
		StopCoroutine("CoShotBall");
		m_shotBall = true;
		m_isFirstBack = false;
		m_backCount = 0;
		m_nextStartPos = m_startPos;
		ShowAim(false);
		StartCoroutine("CoShotBall", ballCount);
	}

	IEnumerator CoShotBall(int ballCount)
	{
		Vector2 velocity = m_shotDir * m_csvSpeed * m_ballSpeed;
		for (int i = 0; i < ballCount; ++i)
		{
			Ball ball = GetBall(i);
			if (ball == null)
			{
				break;
			}

			ball.Init(this, m_power, i == 0 ? m_shotSkillData : null);
			ball.Shot(m_startPos, velocity);
			yield return new WaitForSeconds(ShotInterval);
		}

		m_shotSkillData = null;
		m_shotBall = false;
	}

	Ball GetBall(int idx)
	{
		while (m_ballList.Count <= idx)
		{
			if (m_prefabBall == null)
			{
				Debug.LogError("[UserBall] No ball prefab");
				return null;
			}

			GameObject parent = m_parentBall != null ? m_parentBall : gameObject;
			GameObject go = NGUITools.AddChild(parent, m_prefabBall);
			Ball ball = go.GetComponent<Ball>();
			if (ball == null)
			{
				ball = go.AddComponent<Ball>();
			}
			if (m_gameSlot != null)
			{
				int layer = m_gameSlot.GetLayerBall();
				if (layer != -1)
				{
					go.layer = layer;
				}
			}
			go.SetActive(false);
			m_ballList.Add(ball);
		}

		return m_ballList[idx];
	}

	public void BallBack(Ball ball, Vector3 pos)
	{
		m_backCount++;
		if (m_isFirstBack == false)
		{
			m_isFirstBack = true;
			m_nextStartPos = new Vector3(Mathf.Clamp(pos.x, Ball.WallLeft, Ball.WallRight), StartPosY, 0);
		}
	}

	/// <summary>
	/// Balls still flying.
	/// </summary>
	public int GetEnableBallCount()
	{
		int count = 0;
		for (int i = 0; i < m_ballList.Count; ++i)
		{
			if (m_ballList[i] != null && m_ballList[i].gameObject.activeSelf && m_ballList[i].isMoving)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The shot is over: every ball launched and none flying.
	/// </summary>
	public bool IsShotEnd()
	{
		return m_shotBall == false && GetEnableBallCount() == 0;
	}

	/// <summary>
	/// Ends the shot: no more balls are launched and every flying ball is back at once.
	/// </summary>
	public void ResetBall()
	{
		StopCoroutine("CoShotBall");
		m_shotBall = false;
		m_shotSkillData = null;

		for (int i = 0; i < m_ballList.Count; ++i)
		{
			if (m_ballList[i] != null && m_ballList[i].gameObject.activeSelf)
			{
				m_ballList[i].Back();
				m_ballList[i].gameObject.SetActive(false);
			}
		}
	}
	#endregion
}
