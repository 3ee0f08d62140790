using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// One ball of a shot. It flies straight at its velocity inside the board (local space of its
/// parent, the same as the blocks': x 0..BBTAN_MAP_WIDTH, y 0..−BBTAN_MAP_HEIGHT), turning at
/// the side walls and the ceiling, and is back once it falls out at the bottom. Hits on boxes are
/// the engine's collision messages on the box's collider.
/// </summary>
public class Ball : MonoBehaviour
{
	#region Defines
	public const float WallLeft = -GameValue.BBTAN_BLOCK_X_START;
	public const float WallRight = GameValue.BBTAN_MAP_WIDTH - GameValue.BBTAN_BLOCK_X_START;
	public const float WallTop = GameValue.BBTAN_BLOCK_Y_START;
	public const float WallBottom = -(GameValue.BBTAN_MAP_HEIGHT - GameValue.BBTAN_BLOCK_Y_START);
	#endregion

	#region Variables
	private UserBall m_userBall;
	private Transform m_trans;
	private int m_power = 1;
	private Const.SkillType m_currSkillType = Const.SkillType.None;
	private SkillData m_currSkillData;
	private Vector2 m_velocity;
	private bool m_isMoving = false;
	private bool m_isIgnoreBlock = false;
	private int m_blackholeCount = 0;
	#endregion

	#region Getter/Setter
	public int power { get { return m_power; } }
	public Const.SkillType currSkillType { get { return m_currSkillType; } }
	public SkillData currSkillData { get { return m_currSkillData; } }
	public Transform trans { get { if (m_trans == null) m_trans = transform; return m_trans; } }
	public Vector2 velocity { get { return m_velocity; } }
	public bool isMoving { get { return m_isMoving; } }
	public bool isIgnoreBlock { get { return m_isIgnoreBlock; } }
	public int blackholeCount { get { return m_blackholeCount; } }
	#endregion

	#region Unity Functions
	void Awake()
	{
		m_trans = transform;
	}

	void Update()
	{
		if (m_isMoving == false)
		{
			return;
		}

		Vector3 pos = trans.localPosition + (Vector3)(m_velocity * Time.deltaTime);
		if (pos.x < WallLeft || pos.x > WallRight)
		{
			pos.x = Mathf.Clamp(pos.x, WallLeft, WallRight);
			m_velocity.x = -m_velocity.x;
		}
		if (pos.y > WallTop)
		{
			pos.y = WallTop;
			m_velocity.y = -m_velocity.y;
		}
		trans.localPosition = pos;

		if (pos.y < WallBottom)
		{
			Back();
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (m_isMoving == false || collision == null || collision.gameObject == null)
		{
			return;
		}

		BlockBox box = collision.gameObject.GetComponentInParent<BlockBox>();
		if (box == null)
		{
			return;
		}

		box.CollisionBall(this);

		// A block that stops the ball sends it back the way it came (up or down).
		if (m_isIgnoreBlock == false)
		{
			m_velocity.y = -m_velocity.y;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (m_isMoving == false || other == null)
		{
			return;
		}

		BlockBox box = other.gameObject.GetComponentInParent<BlockBox>();
		if (box != null)
		{
			box.TriggerBall(this);
		}
	}
	#endregion

	#region Shot Functions
	/// <summary>
	/// Readies the ball of a shot: its owner, power and the skill it carries (None for a plain
	/// ball).
	/// </summary>
	public void Init(UserBall userBall, int power, SkillData skillData)
	{
		m_userBall = userBall;
		m_power = power;
		m_currSkillData = skillData;
		m_currSkillType = (skillData != null) ? skillData.skillType : Const.SkillType.None;
		m_isIgnoreBlock = false;
		m_blackholeCount = 0;
		m_isMoving = false;
	}

	public void Shot(Vector3 startLocalPos, Vector2 velocity)
	{
		gameObject.SetActive(true);
		trans.localPosition = startLocalPos;
		m_velocity = velocity;
		m_isMoving = true;
	}

	/// <summary>
	/// The ball is back in the holder: it stops, hides and tells its owner where it landed.
	/// </summary>
	public void Back()
	{
		if (m_isMoving == false)
		{
			return;
		}

		m_isMoving = false;
		Vector3 pos = trans.localPosition;
		gameObject.SetActive(false);

		if (m_userBall != null)
		{
			m_userBall.BallBack(this, pos);
		}
	}
	#endregion

	#region Collide Functions
	/// <summary>
	/// The block just hit lets the ball through: it keeps its way.
	/// </summary>
	public void CollideIgnoreBlock()
	{
		m_isIgnoreBlock = true;
	}

	public void ResetCollideIgnoreBlock()
	{
		m_isIgnoreBlock = false;
	}

	/// <summary>
	/// A black hole takes the ball (it is then put at the white hole and flies on).
	/// </summary>
	public void CollideBlackhole()
	{
		m_blackholeCount++;
		m_isIgnoreBlock = false;
	}
	#endregion
}
