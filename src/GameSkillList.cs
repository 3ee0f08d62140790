/*
 * Runs the in-game fan of skill cards for one player slot. The fan starts folded, and the first
 * allowed press only opens it with position, scale and rotation tweens. A later press on an
 * enabled card picks it up as a separate dragged copy whose local position is clamped to a box.
 * LateUpdate switches the copy's usable or unusable visuals by its height. A release at or above
 * that height runs UpdateUseSkill, which hands the skill to the GameSlot, and a lower release
 * sends the card back; slots whose game object is inactive count as used and leave the fan.
 */
using UnityEngine;
using System.Collections;

public class GameSkillList : MonoBehaviour {
	private GameSlot			m_gameSlot;
	public GameSkillSlot[] 		m_goGameSkillSlot;
	/// <summary>
	/// While true, SetPressSkillCard ignores every press; it is set from outside through
	/// SetWaiting.
	/// </summary>
	private bool				m_waiting				= false;
	private const float			GameSkillOnOffDuration	= 0.075f;
	private const float			GameSkillUseRotDuration	= 0.3f;
	private bool				m_isGameSkillOn			= false;
	public TweenPosition		m_goGameSkillOnOffPos;
	public GameObject			m_goPressedMove;
	public GameObject			m_goPressedSkillCardMovePos;

	private Transform			m_transParentPressedMove;
	public GameObject			m_parentPressedSkillCard;
	public GameObject			m_prefabPressedSkillCard;	// SkillCard prefab
	private SkillCard			m_pressedSkillCard;			// SkillCard
	public GameObject			m_goPressedSkillCardUseDisable;
	public GameObject			m_goPressedSkillCardUseEnable;
	public EffectParticle		m_goPressedSkillCardUseEnableEffect;
	/// <summary>
	/// Local y of the dragged copy at or above which a release uses the skill; it lies inside the
	/// clamp range of 1102 to 2148 below.
	/// </summary>
	private const float			PressedSkillCardEnablePosY	= 1370f;
	private bool				m_isUpdateUseSkill			= false;
	public TweenController		m_goPressedSkillCardTween;
	public TweenPosition		m_goPressedSkillCardPos;
	public EffectParticle		m_goEffectPressedSkillCardUsing;
	/// <summary>
	/// Slot index of the card being held, or -1 when none; drag, release and LateUpdate handling
	/// all check this first.
	/// </summary>
	private	int					m_pressedSkillCardIndex		= -1;
	public GameObject			m_goTooltipDisableSkillSpecial;
	public GameObject[] 		m_goTooltipDisableSkillSpecialArrow;
	/// <summary>
	/// Time.time deadline after which LateUpdate hides the lock tooltip; 0 means no tooltip is
	/// pending.
	/// </summary>
	private float				m_tooltipDisableSkillSpecialTime	= 0f;
	private float				TooltipDisableSkillSpecialDuration			= 2f;

	private bool				m_isLocked					= false;

	private Vector3[] 	GameSkillRotationOff	= new Vector3[5] { 
		new Vector3(0,0,6.5f), new Vector3(0,0,3.25f), new Vector3(0,0,0), new Vector3(0,0,-3.25f), new Vector3(0,0,-6.5f) };
	private Vector3[] 	GameSkillRotationOn		= new Vector3[5] { 
		new Vector3(0,0,9.5f), new Vector3(0,0,4.75f), new Vector3(0,0,0), new Vector3(0,0,-4.75f), new Vector3(0,0,-9.5f) };
	/// <summary>
	/// Row n-1 gives the rotation-array indices for n visible cards, so three cards use 0, 2 and 4,
	/// which are z angles 6.5, 0 and -6.5 when folded and 9.5, 0 and -9.5 when open. The table is 3
	/// by 3, so a lookup for more than three cards would fall out of range.
	/// </summary>
	private int[,]		GameSkillRotationIdx	= new int[3,3]{ { 0, -1, -1 }, { 0, 2, -1 }, { 0, 2, 4 } };
	/// <summary>
	/// Clamp box for the dragged copy's local position, applied in SetPressedMove.
	/// </summary>
	private Vector2		m_pressedSkillCardPosMin	= new Vector2(-261f, 1102f);
	private Vector2		m_pressedSkillCardPosMax	= new Vector2( 338f, 2148f);
	private Vector3		GameSkillPosOff			= new Vector3(292, -1149, 0);
	private Vector3		GameSkillPosOn			= new Vector3(393, -947, 0);
	private Vector3		GameSkillScaleOff 		= new Vector3(1.0f, 1.0f, 1.0f);
	private Vector3		GameSkillScaleOn		= new Vector3(1.3f, 1.3f, 1.0f);


	public 
	GameSkillList() {
	}
	public GameSlot
	gameSlot {
		get { return m_gameSlot; }
	}
	public bool
	isGameSkillOn {
		get { return m_isGameSkillOn; }
	}
	public bool
	isUpdateUseSkill {
		get { return m_isUpdateUseSkill; }
	}
	public bool
	isLocked {
		get { return m_isLocked; }
	}
	/// <summary>
	/// Must run before presses are handled, since LateUpdate and SetPressSkillCard do nothing
	/// without a GameSlot. skillDataList and isEnabled need at least MAX_SLOT_COUNT entries. Every
	/// slot is reactivated and laid out as if all are visible, any running use coroutine is
	/// stopped, and the lock is cleared.
	/// </summary>
	public void Init(GameSlot gameSlot, SkillData[] skillDataList, bool[] isEnabled) {
		m_gameSlot			= gameSlot;
		for (int slot = 0; slot < GameSkillSlot.MAX_SLOT_COUNT; ++slot) {
			int rotIdx		= GameSkillRotationIdx[GameSkillSlot.MAX_SLOT_COUNT - 1, slot];
			ResetGameSkillSlot(slot);
			m_goGameSkillSlot[slot].Init(this, slot, skillDataList[slot], isEnabled[slot], GameSkillRotationOff[rotIdx]);
		}
		
		m_pressedSkillCardIndex = -1;
		// The dragged copy is created once under its parent and reused on later Init calls.
		if (m_goPressedMove != null && m_pressedSkillCard == null) {
			GameObject goPressedSkillCard	= NGUITools.AddChild (m_parentPressedSkillCard, m_prefabPressedSkillCard);
			NGUITools.SetLayer(goPressedSkillCard, m_parentPressedSkillCard.layer);
			m_pressedSkillCard	= goPressedSkillCard.GetComponent<SkillCard> ();
		}
		if (m_goPressedMove != null) {
			m_transParentPressedMove	= m_goPressedMove.transform;
			m_goPressedMove.SetActive(false);
			m_transParentPressedMove.localRotation	= Quaternion.identity;
		}
		m_goPressedSkillCardTween.Reset();

		InitGameSkillOnOff();
		m_isUpdateUseSkill					= false;
		m_goEffectPressedSkillCardUsing.gameObject.SetActive(false);
		// The routine is started by name elsewhere, so this string-based stop cancels it.
		StopCoroutine("UpdateUseSkill");

		ResetTooltipInStageMode();
		
		SetLock(false);
	}
	public void SetWaiting(bool waiting) {
		m_waiting = waiting;
	}
	public void SetLock(bool isLocked) {
		m_isLocked	= isLocked;
		for (int slot = 0; slot < m_goGameSkillSlot.Length; ++slot) {
			m_goGameSkillSlot[slot].SetLock(isLocked);
		}
	}
	void LateUpdate() {
		if (m_gameSlot == null)
			return;

		// If the GameSlot stops allowing skills mid-drag, the held card goes back and the fan
		// folds.
		if (!m_gameSlot.IsEnableUseSkill()) {
			if (m_pressedSkillCardIndex != -1) {
				ResetPressSkillCard();
			}
		}
		
		if (m_pressedSkillCardIndex != -1) {
			// Every frame a card is held, the use-disabled and use-enabled visuals are swapped by
			// the copy's current height, and Play is called on each frame it stays above the line.
			if (m_goPressedSkillCardMovePos.transform.localPosition.y >= PressedSkillCardEnablePosY) {
				m_goPressedSkillCardUseDisable.SetActive(false);
				m_goPressedSkillCardUseEnable.SetActive(true);
				m_goPressedSkillCardUseEnableEffect.gameObject.SetActive(true);
				m_goPressedSkillCardUseEnableEffect.Play();
			}
			else {
				m_goPressedSkillCardUseEnableEffect.Stop();
				m_goPressedSkillCardUseEnableEffect.gameObject.SetActive(false);
				m_goPressedSkillCardUseDisable.SetActive(true);
				m_goPressedSkillCardUseEnable.SetActive(false);
			}
		}
		
		// The tooltip hides itself once its deadline passes.
		if (m_tooltipDisableSkillSpecialTime > 0f && Time.time > m_tooltipDisableSkillSpecialTime) {
			ResetTooltipInStageMode();
		}
	}

	/// <summary>
	/// Cancels a drag without a release: it hides the copy, returns the held card to its slot from
	/// the copy's world position, and folds the fan.
	/// </summary>
	public void ResetPressSkillCard() {
		m_goPressedMove.SetActive(false);
		if (m_pressedSkillCardIndex != -1) {
			m_goGameSkillSlot[m_pressedSkillCardIndex].CancelAndMoveBack(m_goPressedSkillCardMovePos.transform.position);
			m_pressedSkillCardIndex = -1;
		}
		SetGameSkillOff();
	}
	/// <summary>
	/// Release handler, and only the held card's release counts. Above the threshold the skill is
	/// used through UpdateUseSkill; below it the card moves back and the tutorial hint returns
	/// after 0.2 s. The held index is cleared either way, so the coroutine gets the index as its
	/// argument.
	/// </summary>
	public void SetNoPressSkillCard(int index) {
		if (m_pressedSkillCardIndex == index) {
			// local position
			if (m_goPressedSkillCardMovePos != null) {
				if (m_goPressedSkillCardMovePos.transform.localPosition.y >= PressedSkillCardEnablePosY) {
					StopCoroutine("UpdateUseSkill");
					StartCoroutine("UpdateUseSkill", m_pressedSkillCardIndex);
				}
				else {
					m_goPressedMove.SetActive(false);
					m_goGameSkillSlot[m_pressedSkillCardIndex].CancelAndMoveBack(m_goPressedSkillCardMovePos.transform.position);
					StopCoroutine("CoShowTutorialSkillUsing");
					StartCoroutine("CoShowTutorialSkillUsing", 0.2f);
				}
			}
			m_pressedSkillCardIndex = -1;
		}
	}
	/// <summary>
	/// Dragging moves the copy only while the fan is open and the dragged slot is the one being
	/// held.
	/// </summary>
	public void SetDragSkillCard(int index, Vector3 worldPos) {
		if (!m_isGameSkillOn || m_pressedSkillCardIndex == -1)
			return;
		
		if (m_pressedSkillCardIndex != index)
			return;
		
		SetPressedMove(worldPos);
	}
	/// <summary>
	/// Press handler. Presses are ignored while waiting, while a skill is being used, when skills
	/// are not allowed, while locked, or when the slot is not the local player's. A press on a
	/// folded fan only opens it, so the card is picked up by a later press.
	/// </summary>
	public void SetPressSkillCard(int index, Vector3 worldPos) {
		if (m_waiting || m_isUpdateUseSkill || m_gameSlot == null)
			return;
		
		if (!m_gameSlot.IsEnableUseSkill())
			return;
		
		if (m_isLocked) {
			return;
		}
		
		if (!m_gameSlot.isMySelf)
			return;
		
		if (!m_isGameSkillOn) {
			ChangeGameSkillOnOff();
			return;
		}
		
		// Pressing a disabled card shows the stage-mode lock tooltip. visibleIndex counts only the
		// still-visible slots before this one, so it matches the arrow position.
		if (m_pressedSkillCardIndex == -1) {
			if (!m_goGameSkillSlot[index].isEnabled) {
				SkillData skillData	= m_goGameSkillSlot[index].initSkillData;

				// Example: pressing slot 2 while slot 0 is used gives visibleIndex 1.
				int visibleIndex	= index;
				for (int i = 0; i < index; ++i) {
					if (IsUsedGameSkillSlot(i)) {
						--visibleIndex;
					}
				}

				if (visibleIndex >= 0 && visibleIndex < GameSkillSlot.MAX_SLOT_COUNT) {
					if (GameStage.Inst.gameMode == Const.GameMode.Stage && skillData.csv.isLockedInStageMode) {
						ShowTooltipInStageMode(visibleIndex);
					}
				}
				return;
			}
			
			ResetTooltipInStageMode();
			
			m_pressedSkillCardIndex	= index;
			
			// Picking up a card cancels any pending tutorial hint.
			StopCoroutine("CoShowTutorialSkillUsing");
			m_gameSlot.SetEnableTutorialSkillUsing(false);
			
			// 스킬 UI Select 시작
			m_goGameSkillSlot[index].Select();
			
			// PressedSkillCard의 위치를 설정
			if (m_goPressedSkillCardMovePos != null) {
				m_goPressedMove.SetActive(true);
				// The copy shows the slot's current skill and is flagged when a copy-skill now
				// holds another skill.
				m_pressedSkillCard.Init(GetSkillData(index), SkillCard.State.GameSkillSlot, true, IsByCopySkill(index), 0, GetSkillData(index).csv.iconAtlasIdx);

				m_goPressedSkillCardTween.PlayTweenOpenAnim();
				// PressedSkillCard 드래깅 위치 설정
				SetPressedMove(worldPos);
			}
		}
	}
	/// <summary>
	/// The first pass counts the visible slots, and the second gives each visible slot, in order,
	/// its entry from that count's row, using open or folded angles. With no visible slots the
	/// second loop never reads the table. Example: with only slots 0 and 2 visible, row 1 is used,
	/// so slot 0 gets index 0 and slot 2 gets index 2.
	/// </summary>
	private void UpdateSkillSlotRotation(float duration) {
		int skillCount		= 0;
		for (int idx = 0; idx < GameSkillSlot.MAX_SLOT_COUNT; ++idx) {
			if (IsUsedGameSkillSlot(idx))		continue;
			++skillCount;
		}		
		
		int count			= 0;
		for (int slot = 0; slot < GameSkillSlot.MAX_SLOT_COUNT; ++slot) {
			if (IsUsedGameSkillSlot(slot))		continue;
			
			int rotIdx		= GameSkillRotationIdx[skillCount - 1, count];
			m_goGameSkillSlot[slot].Rotate(m_isGameSkillOn ? GameSkillRotationOn[rotIdx] : GameSkillRotationOff[rotIdx], duration);
			++count;
		}
	}
	public bool IsUsedGameSkillSlot (int index) {			// 사용헀는지 체크 하는 함수(SetActive false가 스킬 사용)
		// Out-of-range indices count as used, so the fan layout skips them.
		if (index < 0 || index >= GameSkillSlot.MAX_SLOT_COUNT)
			return true;
		
		return !m_goGameSkillSlot[index].gameObject.activeSelf;
	}
	public void ResetGameSkillSlot(int index) {
		if (index < 0 || index >= GameSkillSlot.MAX_SLOT_COUNT)
			return;
		
		m_goGameSkillSlot[index].gameObject.SetActive(true);
	}
	/// <summary>
	/// Consumes one use of the slot's card and hides the slot when its count reaches zero, which
	/// drops it from the fan. With showSkillRotation the remaining cards re-fan over 0.3 s and the
	/// fan folds. Every slot is then given the skill just used.
	/// </summary>
	public void UseGameSkillSlot(int index, bool showSkillRotation) {
		if (index < 0 || index >= GameSkillSlot.MAX_SLOT_COUNT)
			return;
		
		m_goGameSkillSlot[index].DiscountSkillCard();
		if (m_goGameSkillSlot[index].gameCount == 0) {
			m_goGameSkillSlot[index].gameObject.SetActive(false);
		}
		
		if (showSkillRotation) {
			UpdateSkillSlotRotation(GameSkillUseRotDuration);
			SetGameSkillOff(); // 사용했으니 스킬슬롯 내려가고 컨트롤을 다시 가져옴
		}

		for (int slot = 0; slot < m_goGameSkillSlot.Length; ++slot) {
			m_goGameSkillSlot[slot].SetLastSkill(m_goGameSkillSlot[index].currSkillData);
		}
	}
	public SkillData GetSkillData(int index) {
		if (index < 0 || index >= GameSkillSlot.MAX_SLOT_COUNT)
			return null;
		
		return m_goGameSkillSlot[index].currSkillData;
	}
	/// <summary>
	/// True only when the slot started as a CopySkill and now holds a skill of another type.
	/// </summary>
	private bool IsByCopySkill(int index) {
		if (index < 0 || index >= GameSkillSlot.MAX_SLOT_COUNT)
			return false;
		
		if (m_goGameSkillSlot[index].initSkillData.skillType != Const.SkillType.CopySkill)
			return false;
		if (m_goGameSkillSlot[index].currSkillData.skillType == Const.SkillType.CopySkill)
			return false;
		return true;
	}
	/// <summary>
	/// Uses the released skill. It sets m_isUpdateUseSkill to block new presses and resets the
	/// stage's input wait timers, then plays the effect and sound after 0.2 s. After another 0.5 s
	/// it registers and triggers the skill on the GameSlot. The flag clears 0.1 s before the effect
	/// and copy are hidden.
	/// </summary>
	private

	IEnumerator UpdateUseSkill(int index) {
		m_isUpdateUseSkill			= true;
		GameStage.Inst.ResetWaitInputTime();
		GameStage.Inst.ResetWaitInputBallShotTime();

		yield return new WaitForSeconds(0.2f);
		m_goEffectPressedSkillCardUsing.gameObject.SetActive(true);
		m_goEffectPressedSkillCardUsing.Play();
		SoundManager.Inst.PlaySfx(Const.SoundType.SkillcardUse);
		yield return new WaitForSeconds(0.5f);

		if (m_gameSlot != null) {
			m_gameSlot.AddUseSkillList(index, GetSkillData(index));
			m_gameSlot.UseSkillList();
		}
		
		// The close tween starts from where the copy was dropped, not from its stored
		// from-position.
		m_goPressedSkillCardPos.from	= m_goPressedSkillCardMovePos.transform.localPosition;
		m_goPressedSkillCardTween.PlayTweenCloseAnim();
		m_isUpdateUseSkill				= false;

		yield return new WaitForSeconds(0.1f);
		
		m_goEffectPressedSkillCardUsing.Stop();
		m_goEffectPressedSkillCardUsing.gameObject.SetActive(false);
		m_goPressedMove.SetActive(false);
	}
	/// <summary>
	/// Turns the world point into this object's local space and clamps each axis to the box, so a y
	/// of 900 becomes 1102; the z from the conversion is kept.
	/// </summary>
	private void SetPressedMove(Vector3 worldPos) {
		if (m_goPressedSkillCardMovePos != null) {
			Vector3 localPos	= transform.InverseTransformPoint(worldPos);
			Vector3 oldPos		= m_goPressedSkillCardMovePos.transform.localPosition;
			if (localPos.x < m_pressedSkillCardPosMin.x) {
				localPos.x		= m_pressedSkillCardPosMin.x;
			}
			else if (localPos.x > m_pressedSkillCardPosMax.x) {
				localPos.x		= m_pressedSkillCardPosMax.x;
			}
			
			if (localPos.y < m_pressedSkillCardPosMin.y) {
				localPos.y		= m_pressedSkillCardPosMin.y;
			}
			else if (localPos.y > m_pressedSkillCardPosMax.y) {
				localPos.y		= m_pressedSkillCardPosMax.y;
			}
			
			m_goPressedSkillCardMovePos.transform.localPosition	= localPos;
		}
	}
	/// <summary>
	/// Snaps the fan to its folded position and base scale with no tween.
	/// </summary>
	public void InitGameSkillOnOff() {
		m_isGameSkillOn			= false;
		if (m_goGameSkillOnOffPos == null)
			return;
		
		m_goGameSkillOnOffPos.transform.localPosition	= GameSkillPosOff;
		for (int slot = 0; slot < GameSkillSlot.MAX_SLOT_COUNT; ++slot) {
			m_goGameSkillSlot[slot].InitScale(GameSkillScaleOff);
		}
	}
	/// <summary>
	/// Toggles the fan. It tweens the fan's position between the folded and open points and each
	/// slot's scale between 1 and 1.3 over 0.075 s, then re-fans the angles. Opening schedules the
	/// tutorial hint for when the tween ends and turns off the tutorial skill effect; closing
	/// cancels the hint.
	/// </summary>
	public void ChangeGameSkillOnOff() {
		m_isGameSkillOn				= !m_isGameSkillOn;
		SoundManager.Inst.PlaySfx(Const.SoundType.SkillcardTouch);

		if (m_isGameSkillOn) {
			m_goGameSkillOnOffPos.from		= GameSkillPosOff;
			m_goGameSkillOnOffPos.to		= GameSkillPosOn;
			m_goGameSkillOnOffPos.duration	= GameSkillOnOffDuration;
			m_goGameSkillOnOffPos.enabled	= true;
			m_goGameSkillOnOffPos.ResetToBeginning();
			for (int slot = 0; slot < GameSkillSlot.MAX_SLOT_COUNT; ++slot) {
				m_goGameSkillSlot[slot].PlayScale(GameSkillScaleOff, GameSkillScaleOn, GameSkillOnOffDuration);
			}
			UpdateSkillSlotRotation(GameSkillOnOffDuration);
			
			StopCoroutine("CoShowTutorialSkillUsing");
			StartCoroutine("CoShowTutorialSkillUsing", GameSkillOnOffDuration);
			
			m_gameSlot.SetEnableTutorialSkillEffect(false);
		}
		else {
			m_goGameSkillOnOffPos.from		= GameSkillPosOn;
			m_goGameSkillOnOffPos.to		= GameSkillPosOff;
			m_goGameSkillOnOffPos.duration	= GameSkillOnOffDuration;
			m_goGameSkillOnOffPos.enabled	= true;
			m_goGameSkillOnOffPos.ResetToBeginning();
			for (int slot = 0; slot < GameSkillSlot.MAX_SLOT_COUNT; ++slot) {
				m_goGameSkillSlot[slot].PlayScale(GameSkillScaleOn, GameSkillScaleOff, GameSkillOnOffDuration);
			}
			UpdateSkillSlotRotation(GameSkillOnOffDuration);

			StopCoroutine("CoShowTutorialSkillUsing");
			m_gameSlot.SetEnableTutorialSkillUsing(false);
		}
	}
	/// <summary>
	/// Acts only while the fan is open, so on a folded fan it does nothing; it also hides the
	/// tooltip.
	/// </summary>
	public void SetGameSkillOff() {
		if (m_isGameSkillOn) {
			ResetTooltipInStageMode();
			ChangeGameSkillOnOff();
		}
	}

	/// <summary>
	/// Turns on the tutorial hint after delay seconds; it is stopped by name when a card is picked
	/// up or the fan closes.
	/// </summary>
	IEnumerator CoShowTutorialSkillUsing(float delay) {
		yield return new WaitForSeconds(delay);
		
		m_gameSlot.SetEnableTutorialSkillUsing(true);
	}

	/// <summary>
	/// index is the visible position, so only the arrow at that position is shown, and the tooltip
	/// stays for 2 s.
	/// </summary>
	private void ShowTooltipInStageMode(int index) {	// 주의 인덱스가 스킬카드가 아닌 인덱스
		if (m_goTooltipDisableSkillSpecial != null) {
			m_goTooltipDisableSkillSpecial.SetActive(true);
			for (int i = 0; i < m_goTooltipDisableSkillSpecialArrow.Length; ++i) {
				m_goTooltipDisableSkillSpecialArrow[i].SetActive(index == i);
			}
			m_tooltipDisableSkillSpecialTime					= Time.time + TooltipDisableSkillSpecialDuration;
		}
	}
	/// <summary>
	/// Setting the deadline to 0 keeps LateUpdate from hiding it again.
	/// </summary>
	private void ResetTooltipInStageMode() {
		if (m_goTooltipDisableSkillSpecial != null) {
			m_goTooltipDisableSkillSpecial.SetActive(false);
			m_tooltipDisableSkillSpecialTime					= 0f;
		}
	}
}
