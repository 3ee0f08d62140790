/*
 * Runs a breakable grid box that holds a hit counter (duration), lowers it on ball hits, percent
 * discounts and skill effects, and removes itself when the counter reaches zero. A ball hit goes
 * CollisionBall → GetDiscount → Discount → SetDuration/SetDurationUI. Discount then raises a
 * BoxHit point event and switches the status to DurationZero at zero. CollisionBall then plays the
 * hit sound, the scale tween and any skill handling. Init must run first: it sets the collider
 * layer, the starting duration and the Enable status. Save and load write the duration into the
 * shared int param array after the base block's entries.
 */
using UnityEngine;

//-----------------------------------------------------------------------------

public class BlockBox : Block 
{
	#region Defines
	/// <summary>
	/// Only Enable lets Discount change the counter, through IsEnableDiscount. Once a box is in
	/// DurationZero, later hits on it are ignored.
	/// </summary>
	public enum Status
	{
		Enable,				// 사용 가능
		DurationZero,		// 지속시간 0
	}
	#endregion

	#region Protected Variables
	protected Status m_status;
	#endregion

	#region Public Variables
	/// <summary>
	/// Turning off this collider's GameObject in SetStatusDurationZero stops balls from hitting a
	/// finished box.
	/// </summary>
	public Collider2D m_collider;
	public GameObject m_goShowUI;
	public GameObject m_goBg;
	public UIImageLabel m_goDuration;
	protected int m_initDuration;
	/// <summary>
	/// Remaining hits, kept at zero or above by Discount. m_initDuration keeps the starting value
	/// so that DiscountByPercent can measure percents against it.
	/// </summary>
	protected int m_duration;
	protected TweenController m_ballHitTween;
	/// <summary>
	/// Hit punch: the background scales from 1 up to 1.06 over 0.01s, then back to 1 over another
	/// 0.01s, so the whole pulse lasts 0.02s.
	/// </summary>
	protected const float m_hitScale = 1.06f;
	protected const float m_hitStartDuration = 0.01f;
	protected const float m_hitEndDuration = 0.01f;
	private EffectParticle m_effectElectricHit;
	private EffectParticle m_effectElectricShock;
	/// <summary>
	/// Inspector toggle for testing: LateUpdate clears it and plays the hit tween once.
	/// </summary>
	public bool testShowHit = false;
	protected Const.SoundType m_ballHitSound = Const.SoundType.BoxHit;
	#endregion
	
	#region Getter/Setter
	public int initDuration { get { return m_initDuration; } }
	public int duration { get { return m_duration; } }
	#endregion
	
	#region Unity Functions
	protected override void Awake()
    {
        base.Awake();

		if (m_goBg != null)
		{
			m_ballHitTween = m_goBg.GetComponent<TweenController>();
			// A TweenController already on the background is used as it is. The two-step scale
			// tween is built only when none exists.
			if (m_ballHitTween == null)
			{
				TweenScale tweenScaleStart = m_goBg.AddComponent<TweenScale>();
				tweenScaleStart.duration = m_hitStartDuration;
                tweenScaleStart.from = new Vector3(1f, 1f, 1f);
                tweenScaleStart.to = new Vector3(m_hitScale, m_hitScale, m_hitScale);
				// Both tweens start disabled so they do not play on spawn. The controller plays
				// them through tweenOpenAnim, and the second one's delay makes it start as the
				// first ends.
				tweenScaleStart.enabled = false;

				TweenScale tweenScaleEnd = m_goBg.AddComponent<TweenScale>();
				tweenScaleEnd.delay = m_hitStartDuration;
				tweenScaleEnd.duration = m_hitEndDuration;
                tweenScaleEnd.from = new Vector3(m_hitScale, m_hitScale, m_hitScale);
                tweenScaleEnd.to = new Vector3(1f, 1f, 1f);
				tweenScaleEnd.enabled = false;

				m_ballHitTween = m_goBg.AddComponent<TweenController>();
				m_ballHitTween.tweenOpenAnim = new TweenAnimList();
				m_ballHitTween.tweenOpenAnim.tweenScaleList = new TweenScale[2];
				m_ballHitTween.tweenOpenAnim.tweenScaleList[0] = tweenScaleStart;
				m_ballHitTween.tweenOpenAnim.tweenScaleList[1] = tweenScaleEnd;
			}
		}
    }

	protected virtual void LateUpdate()
	{
		if (testShowHit)
		{
			// The flag is cleared before the effect plays, so one toggle gives exactly one hit
			// tween.
			testShowHit = false;

			ShowEffectHit();
		}
	}
	#endregion

	#region Status Functions
	public void SetStatus(Status status)
	{
		switch (status)
		{
			case Status.Enable:
			SetStatusEnable();
			break;

			case Status.DurationZero:
			SetStatusDurationZero();
			break;

			default:
			Debug.LogError("[BlockBox] Invalid Status : " + status);
			break;
		}
	}

	public virtual void SetStatusEnable()
	{
		m_status = Status.Enable;

		if (m_collider != null)
		{
			m_collider.gameObject.SetActive(true);
		}

		if (m_goShowUI != null)
		{
			m_goShowUI.SetActive(true);
		}
	}

	/// <summary>
	/// Order matters: the status is set first, so IsEnableDiscount rejects further hits. Visuals
	/// and the collider are shut off next, and removal from the block list comes last. Subclasses
	/// call this base first and then add their own work.
	/// </summary>
	public virtual void SetStatusDurationZero()
	{
		m_status = Status.DurationZero;

		ShowEffectDestroy();

		if (m_collider != null)
		{
			m_collider.gameObject.SetActive(false);
		}

		if (m_goShowUI != null)
		{
			m_goShowUI.SetActive(false);
		}

		if(m_effectElectricHit != null)
		{
			m_effectElectricHit.Stop();
			m_effectElectricHit.gameObject.SetActive(false);
		}

		if (m_effectElectricShock != null)
		{
			m_effectElectricShock.Stop();
			m_effectElectricShock.gameObject.SetActive(false);
		}

		m_blockList.DestroyBox(this);
	}

	protected virtual void ShowEffectDestroy()
	{
		if (m_effectDestory != null)
		{
			m_effectDestory.gameObject.SetActive(true);
			m_effectDestory.Play();
		}
	}
	#endregion

	#region Discount Functions
	/// <summary>
	/// Sets both the reference value for percent discounts and the current counter. Use SetDuration
	/// alone to change only the counter, as loading does.
	/// </summary>
	public void InitDuration(int duration)
	{
		m_initDuration = duration;
		SetDuration(duration);
	}

	public void SetDuration(int duration)
	{
		m_duration = duration;

		SetDurationUI();
	}

	protected virtual void SetDurationUI()
	{
		if (m_goDuration != null)
		{
			m_goDuration.text = m_duration.ToString();
		}
	}
	
	/// <summary>
	/// Integer math on the starting duration, with a minimum of 1: initDuration 30 at 10% gives 3,
	/// while initDuration 5 at 10% gives 50/100 = 0, which is raised to 1.
	/// </summary>
	public void DiscountByPercent(int percent)
	{
		int discount = m_initDuration * percent / 100;
		if (discount <= 0)
		{
			discount = 1;
		}

		Discount(discount, false);
	}
	
	// 볼에 맞음
	public void Discount(int discount, bool ballHit)
	{
		Discount(discount, ballHit, true, false);
	}

	/// <summary>
	/// Overshoot is clamped: a duration of 3 hit for 5 gives -2, which becomes 0 and then
	/// DurationZero. The point event is raised for every accepted discount, including the one that
	/// finishes the box.
	/// </summary>
	public virtual void Discount(int discount, bool ballHit, bool sharePair, bool electric)
	{
		if (IsEnableDiscount() == false)
		{
			return;
		}

		m_duration -= discount;

		if (m_duration < 0)
		{
			m_duration = 0;
		}

		SetDuration(m_duration);

		m_blockList.gameSlot.AddGamePointEvent(GameStage.GamePointEvent.BoxHit);

		if (m_duration == 0)
		{
			SetStatus(Status.DurationZero);
		}

		// The shock effect plays only for discounts that come from an electric chain.
		if (electric == true && m_effectElectricShock != null)
		{
			m_effectElectricShock.gameObject.SetActive(true);
			m_effectElectricShock.Play();
		}
	}
	#endregion

	#region Load Save Functions
	public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

		int layer = m_blockList.gameSlot.GetLayerBlock();
		// -1 from GetLayerBlock means no layer is assigned, so the collider keeps its own layer.
		if (layer != -1)
		{
			m_collider.gameObject.layer = layer;
		}

		InitDuration(initDuration);
		SetStatus(Status.Enable);
	}

	public override void LoadFromParam(int[] param)
	{
		base.LoadFromParam(param);

		// m_paramIdx is a cursor shared with the base class. LoadFromParam and SaveToParam must
		// read and write in the same order, or later entries shift.
		SetDuration(param[m_paramIdx]);
		m_paramIdx++;
	}

    public override void SaveToParam(int[] param)
	{
		base.SaveToParam(param);

		param[m_paramIdx] = m_duration;
		m_paramIdx++;
	}

	public override bool IsUsed()
	{
		// A box with zero duration counts as used whatever the base class reports.
		if (m_duration == 0)
		{
			return true;
		}

		return base.IsUsed();
	}
	#endregion

	#region Other Functions

	#region Collision Ball Functions
	/// <summary>
	/// Base mapping is one point of duration per point of ball power. Subclasses may override it to
	/// weaken or strengthen hits.
	/// </summary>
	protected virtual int GetDiscount(int ballPower)
	{
		return ballPower;
	}

	public virtual void CollisionBall(Ball ball)
	{
		int discount = GetDiscount(ball.power);

		Discount(discount, true);

		// The hit sound plays only if the box survives, and only on the local player's slot. The
		// scale tween below plays on every hit.
		if (m_duration > 0)
		{
			if (m_blockList.gameSlot.isMySelf == true)
			{
				SoundManager.Inst.PlaySfx(m_ballHitSound);
			}
		}

		ShowEffectHit();

		if (ball.currSkillType != Const.SkillType.None)
		{
			// The discount passed on is the value computed before clamping, so electric chains use
			// the full ball power.
			SetSkillBall(ball, discount);
		}

		// The ball's ignore-block state is set or reset on every hit, based on this box's
		// IsIgnoreBlock.
		if (IsIgnoreBlock() == true)
		{
			ball.CollideIgnoreBlock();
		}
		else
		{
			ball.ResetCollideIgnoreBlock();
		}
	}
	#endregion

	protected void SetSkillBall(Ball ball, int discount)
	{
		if (ball.currSkillType == Const.SkillType.Electric)
		{
			if (m_effectElectricHit != null)
			{
				// The electric hit effect runs 0.2s if this hit finished the box and 0.8s
				// otherwise.
				float effectPlayingTime = 0.8f;
				if(m_duration == 0)
				{
					effectPlayingTime = 0.2f;
				}
				else
				{
					effectPlayingTime = 0.8f;
				}
				m_effectElectricHit.m_playingTime = effectPlayingTime;
				m_effectElectricHit.gameObject.SetActive(true);
				m_effectElectricHit.Play();
			}
			int range = ball.currSkillData.GetParam(0);
			// Skill param 0 is the chain range. The block list spreads the same discount from this
			// box's grid position.
			m_blockList.SetBlockElectric(posInBlockList, range, discount);
		}
		else if(ball.currSkillType == Const.SkillType.ClaymoreBall)
		{
			// A claymore ball finishes the box by discounting its whole remaining duration. It
			// then hides the ball and spawns skill balls at its position.
			if (m_duration > 0)
			{
				Discount(m_duration, false);
			}
			ball.gameObject.SetActive(false);
			int ballPower = ball.power;
			Vector3 startWorldPos = ball.trans.position;
			// Param 0 is a percent of the stage's starting ball count: 20 balls at 50 gives 10
			// skill balls. Param 2 is passed on as their move range.
			int skillBallCount = m_blockList.GetInitBallCount() * ball.currSkillData.GetParam(0) / 100;
			int ballMoveRange = ball.currSkillData.GetParam(2);
			m_blockList.CollideClaymoreBall(startWorldPos, ballMoveRange, skillBallCount, ballPower);
		}
	}

	/// <summary>
	/// Empty hook for subclasses that react to a ball entering a trigger instead of colliding.
	/// </summary>
	public virtual void TriggerBall(Ball ball)
	{
	}
	#endregion

	#region NextTurnEnd Functions
	public virtual bool IsEnableDiscount()
	{
		if (m_status == Status.Enable)
		{
			return true;
		}

		return false;
	}

	public override void StartNextTurnEnd()
	{
		base.StartNextTurnEnd();

		if (m_duration == 0)
		{
			return;
		}
	}
	#endregion

	#region Other Functions
	/// <summary>
	/// Each electric effect is loaded only once and kept for reuse. SetStatusDurationZero and
	/// SetSkillBall skip whichever effect is still null.
	/// </summary>
	public void CreateElectricEffect()
	{
		if (m_effectElectricHit == null)
		{
			Const.Inst.LoadEffect(Const.EffectType.BoxElectricHit, m_effectParent, m_blockList.effectDepth, out m_effectElectricHit);
		}
		if (m_effectElectricShock == null)
		{
			Const.Inst.LoadEffect(Const.EffectType.BoxElectricShock, m_effectParent, m_blockList.effectDepth, out m_effectElectricShock);
		}
	}

	public virtual void ShowEffectHit()
	{
		if (m_ballHitTween != null)
		{
			m_ballHitTween.PlayTweenOpenAnim();
		}
	}

	public virtual void SetEnableDiscount()
	{
	}
	#endregion
}
