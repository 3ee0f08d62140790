using UnityEngine;

/// <summary>
/// One card of the in-game skill hand. NGUI's press and drag on it go to the owning GameSkillList,
/// which decides what they do; the slot shows its card, scales and turns with the fan and brings the
/// card back when a drag is cancelled.
/// </summary>
public class GameSkillSlot : MonoBehaviour
{
	public const int MAX_SLOT_COUNT = 3;
	/// <summary>
	/// Each card of the hand can be used once per game.
	/// </summary>
	const int GameUseCount = 1;
	const float MoveBackDuration = 0.15f;

	public SkillCard m_skillCard;
	public GameObject m_goLock;

	GameSkillList m_parent;
	int m_slot = -1;
	SkillData m_initSkillData;
	SkillData m_currSkillData;
	bool m_isEnabled;
	int m_gameCount;

	Vector3 m_cardPos;
	Motion m_scale = new Motion();
	Motion m_rotation = new Motion();
	Motion m_moveBack = new Motion();

	/// <summary>
	/// A value that runs from one vector to another over a duration, stepped by Update.
	/// </summary>
	class Motion
	{
		public Vector3 from;
		public Vector3 to;
		public Vector3 value;
		float m_duration;
		float m_elapsed;
		public bool isPlaying;

		public void Set(Vector3 v)
		{
			from = to = value = v;
			isPlaying = false;
		}

		public void Play(Vector3 from, Vector3 to, float duration)
		{
			this.from = value = from;
			this.to = to;
			m_duration = duration;
			m_elapsed = 0f;
			isPlaying = true;
		}

		public void Step(float deltaTime)
		{
			m_elapsed += deltaTime;
			float t = m_duration > 0f ? Mathf.Clamp01(m_elapsed / m_duration) : 1f;
			value = Vector3.Lerp(from, to, t);
			isPlaying = t < 1f;
		}
	}

	public SkillData initSkillData { get { return m_initSkillData; } }
	public SkillData currSkillData { get { return m_currSkillData; } }
	public bool isEnabled { get { return m_isEnabled; } }
	public int gameCount { get { return m_gameCount; } }
	public int slot { get { return m_slot; } }

	void Awake()
	{
		m_cardPos = m_skillCard.transform.localPosition;
	}

	/// <summary>
	/// skillData may be null (no skill put in this slot): the slot is then hidden, which the list
	/// counts as a used card.
	/// </summary>
	public void Init(GameSkillList parent, int slot, SkillData skillData, bool isEnabled, Vector3 rotation)
	{
		m_parent = parent;
		m_slot = slot;
		m_initSkillData = skillData;
		m_currSkillData = skillData;
		m_isEnabled = isEnabled;
		m_gameCount = skillData != null ? GameUseCount : 0;

		m_rotation.Set(rotation);
		transform.localEulerAngles = rotation;
		m_moveBack.Set(m_cardPos);
		m_skillCard.transform.localPosition = m_cardPos;
		m_skillCard.gameObject.SetActive(true);
		gameObject.SetActive(skillData != null);
		UpdateCard();
	}

	void UpdateCard()
	{
		// An empty slot (a SkillData with no table row) shows no card.
		if (m_currSkillData == null || m_currSkillData.csv == null)
			return;

		bool isCopy = m_initSkillData.skillType == Const.SkillType.CopySkill && m_currSkillData.skillType != Const.SkillType.CopySkill;
		m_skillCard.Init(m_currSkillData, SkillCard.State.GameSkillSlot, m_isEnabled, isCopy, m_gameCount, m_currSkillData.csv.iconAtlasIdx);
	}

	public void SetLock(bool isLocked)
	{
		m_goLock.SetActive(isLocked);
	}

	public void InitScale(Vector3 scale)
	{
		m_scale.Set(scale);
		transform.localScale = scale;
	}

	public void PlayScale(Vector3 from, Vector3 to, float duration)
	{
		m_scale.Play(from, to, duration);
		transform.localScale = from;
	}

	public void Rotate(Vector3 rotation, float duration)
	{
		m_rotation.Play(m_rotation.value, rotation, duration);
	}

	/// <summary>
	/// The card leaves the hand: the list's pressed card stands in for it while it is dragged.
	/// </summary>
	public void Select()
	{
		m_skillCard.gameObject.SetActive(false);
	}

	/// <summary>
	/// The card shows again at the world position where the drag ended and slides back into place.
	/// </summary>
	public void CancelAndMoveBack(Vector3 pos)
	{
		m_skillCard.gameObject.SetActive(true);
		m_moveBack.Play(transform.InverseTransformPoint(pos), m_cardPos, MoveBackDuration);
		m_skillCard.transform.localPosition = m_moveBack.value;
	}

	public void DiscountSkillCard()
	{
		if (m_gameCount > 0)
		{
			--m_gameCount;
			UpdateCard();
		}
	}

	/// <summary>
	/// A copy skill takes on the skill used last (a copy skill itself is not copied).
	/// </summary>
	public void SetLastSkill(SkillData skillData)
	{
		if (m_initSkillData == null || skillData == null)
			return;
		if (m_initSkillData.skillType != Const.SkillType.CopySkill || skillData.skillType == Const.SkillType.CopySkill)
			return;

		m_currSkillData = skillData;
		UpdateCard();
	}

	void Update()
	{
		if (m_scale.isPlaying)
		{
			m_scale.Step(Time.deltaTime);
			transform.localScale = m_scale.value;
		}
		if (m_rotation.isPlaying)
		{
			m_rotation.Step(Time.deltaTime);
			transform.localEulerAngles = m_rotation.value;
		}
		if (m_moveBack.isPlaying)
		{
			m_moveBack.Step(Time.deltaTime);
			m_skillCard.transform.localPosition = m_moveBack.value;
		}
	}

	#region NGUI
	void OnPress(bool isPressed)
	{
		if (m_parent == null)
			return;

		if (isPressed)
			m_parent.SetPressSkillCard(m_slot, GetTouchWorldPos());
		else
			m_parent.SetNoPressSkillCard(m_slot);
	}

	void OnDrag(Vector2 delta)
	{
		if (m_parent == null)
			return;

		m_parent.SetDragSkillCard(m_slot, GetTouchWorldPos());
	}

	/// <summary>
	/// The touch on the UI camera in world space; without a touch, the slot's own position.
	/// </summary>
	Vector3 GetTouchWorldPos()
	{
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if (touch == null)
			return transform.position;

		return UICamera.currentCamera.ScreenToWorldPoint(touch.pos);
	}
	#endregion
}
