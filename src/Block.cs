using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// Anything that stands in a cell of the board. Cell (x, y) sits at local (x·122, −y·122) under
/// the board's block parent; rows grow downward. A block is pooled: Init readies it for a cell,
/// BlockInfo.Release hides it again.
/// </summary>
public class Block : MonoBehaviour 
{
	#region Defines
	public const float CreateTweenDuration = 0.2f;
	public const float MoveDuration = 0.2f;
	#endregion

	#region Protected Variables
	protected BlockList m_blockList;
	protected CSVBlockInfo m_csvBlockInfo;
	// Values of SaveToParam / LoadFromParam are read and written at this shared cursor.
	protected int m_paramIdx;
	protected Vector2 m_posInBlockList;
	protected Const.EffectType m_effectDestroyType = Const.EffectType.Empty;
	#endregion

	#region Public Variables
	public GameObject m_effectParent;
	// The prefab's own destroy effect; without one, the effect of m_effectDestroyType is loaded.
	public EffectParticle m_effectDestory;
	#endregion

	#region Private Variables
	private bool m_isCreateTween = false;
	private float m_createTweenStart = 0f;
	private float m_createTweenDuration = 0f;
	private bool m_createTweenForward = true;

	private bool m_isMoving = false;
	private float m_moveStart = 0f;
	private float m_moveDuration = 0f;
	private Vector3 m_moveFrom;
	private Vector3 m_moveTo;
	#endregion

	#region Getter/Setter
	public Vector2 posInBlockList { get { return m_posInBlockList; } }
	public CSVBlockInfo csvBlockInfo { get { return m_csvBlockInfo; } }
	public BlockList blockList { get { return m_blockList; } }
	public bool isMoving { get { return m_isMoving; } }
	#endregion

	#region Unity Functions
	protected virtual void Awake()
	{
		if (m_effectParent == null)
		{
			m_effectParent = gameObject;
		}
	}

	void Update()
	{
		UpdateCreateTween();
		UpdateMove();
	}

	#endregion

	#region Position Functions
	public static Vector3 GetLocalPos(int x, int y)
	{
		return new Vector3(x * GameValue.BBTAN_BLOCK_WIDTH, -y * GameValue.BBTAN_BLOCK_HEIGHT, 0);
	}

	public void SetPosInBlockList(int x, int y)
	{
		m_posInBlockList = new Vector2(x, y);
	}

	/// <summary>
	/// Takes the block to cell (x, y): at once, or over duration seconds; the next turn end
	/// waits for the move.
	/// </summary>
	public void MoveToPos(int x, int y, float duration)
	{
		SetPosInBlockList(x, y);

		Vector3 target = GetLocalPos(x, y);
		if (duration <= 0f || gameObject.activeInHierarchy == false)
		{
			m_isMoving = false;
			transform.localPosition = target;
			return;
		}

		m_isMoving = true;
		m_moveStart = Time.time;
		m_moveDuration = duration;
		m_moveFrom = transform.localPosition;
		m_moveTo = target;
	}

	void UpdateMove()
	{
		if (m_isMoving == false)
		{
			return;
		}

		float t = (Time.time - m_moveStart) / m_moveDuration;
		if (t >= 1f)
		{
			t = 1f;
			m_isMoving = false;
		}
		transform.localPosition = Vector3.Lerp(m_moveFrom, m_moveTo, t);
	}
	#endregion

	#region Load Save Functions
	public virtual void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		m_blockList = blockList;
		m_csvBlockInfo = csv;

		m_isMoving = false;
		SetPosInBlockList(x, y);
		transform.localPosition = GetLocalPos(x, y);

		if (m_effectDestory == null && m_effectDestroyType != Const.EffectType.Empty)
		{
			Const.Inst.LoadEffect(m_effectDestroyType, m_effectParent, m_blockList.effectDepth, out m_effectDestory);
		}
		if (m_effectDestory != null)
		{
			m_effectDestory.Stop();
			m_effectDestory.gameObject.SetActive(false);
		}

		if (showCreateEffect == true)
		{
			PlayCreateTween(CreateTweenDuration, true);
		}
		else
		{
			m_isCreateTween = false;
			transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// The base class owns no values; it only puts the cursor at the start, so derived classes
	/// read theirs in the order they wrote them.
	/// </summary>
	public virtual void LoadFromParam(int[] param)
	{
		m_paramIdx = 0;
	}

	public virtual void SaveToParam(int[] param)
	{
		m_paramIdx = 0;
	}
	#endregion

	#region Turn Functions
	/// <summary>
	/// A block taken off the board (hidden) is used; derived classes add their own rule.
	/// </summary>
	public virtual bool IsUsed()
	{
		return gameObject.activeSelf == false;
	}

	/// <summary>
	/// A used block no longer stops the ball.
	/// </summary>
	protected bool IsIgnoreBlock()
	{
		return IsUsed();
	}

	/// <summary>
	/// Turn end (after the balls are back). The base block has nothing to do but finish its
	/// create tween.
	/// </summary>
	public virtual void StartTurnEnd()
	{
		UpdateCreateTween();
	}

	public virtual bool IsEndTurnEnd()
	{
		return m_isCreateTween == false || gameObject.activeInHierarchy == false;
	}

	/// <summary>
	/// Next turn end (after the new line came in). The base block waits for its move down.
	/// </summary>
	public virtual void StartNextTurnEnd()
	{
		UpdateMove();
	}

	/// <summary>
	/// A hidden block cannot finish its tweens, so it does not hold the turn.
	/// </summary>
	public virtual bool IsEndNextTurnEnd()
	{
		if (gameObject.activeInHierarchy == false)
		{
			return true;
		}

		return m_isMoving == false && m_isCreateTween == false;
	}
	#endregion

	#region Tween Functions
	/// <summary>
	/// Scales the block in (forward) or out over duration. False when the block is hidden and so
	/// cannot play it.
	/// </summary>
	public virtual bool PlayCreateTween(float duration, bool forward)
	{
		if (gameObject.activeInHierarchy == false)
		{
			return false;
		}

		m_isCreateTween = true;
		m_createTweenStart = Time.time;
		m_createTweenDuration = Mathf.Max(duration, 0.0001f);
		m_createTweenForward = forward;
		transform.localScale = forward ? Vector3.zero : Vector3.one;
		return true;
	}

	void UpdateCreateTween()
	{
		if (m_isCreateTween == false)
		{
			return;
		}

		float t = (Time.time - m_createTweenStart) / m_createTweenDuration;
		if (t >= 1f)
		{
			t = 1f;
			m_isCreateTween = false;
		}
		float scale = m_createTweenForward ? t : 1f - t;
		transform.localScale = new Vector3(scale, scale, 1f);
	}
	#endregion
}
