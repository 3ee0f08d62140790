/*
 * Shows a tutorial message by text key and, depending on the param's state, highlights either a
 * block or the skill list. Block state spawns a copy of the block's prefab at its grid position
 * with an effect over it, replacing any block left from an earlier open. Skill state plays its
 * effect tweens and fills the skill list with the given skill data.
 */
using UnityEngine;

public class TutorialGameNoticeParam : PopupParam
{
	int m_textKey;
	TutorialGameNoticePopup.State m_state;

	BlockInfo m_blockInfo;
	SkillData[] m_skillData;

	public TutorialGameNoticeParam(PopupManager.PopupType popupType, int textKey, TutorialGameNoticePopup.State state,
		BlockInfo blockInfo, SkillData[] skillData, Popup.Callback func = null) : base(popupType, func)
	{
		m_textKey = textKey;
		m_state = state;
		m_blockInfo = blockInfo;
		m_skillData = skillData;
	}

	public int textKey { get { return m_textKey; } }
	public TutorialGameNoticePopup.State state { get { return m_state; } }
	public BlockInfo blockInfo { get { return m_blockInfo; } }
	public SkillData[] skillData { get { return m_skillData; } }
}

public class TutorialGameNoticePopup : Popup
{
	public enum State
	{
		Default,
		Block,
		Skill,
		Max,
	}

	public UILabel m_message;

	public GameObject m_goBlockInfo;
	public GameObject m_goBlockEffect;
	public TweenController[] m_goBlockEffectTween;
	public GameObject m_parentBlock;
	Block m_block;

	public GameObject m_goSkill;
	public GameSkillList m_goGameSkillList;
	public GameObject m_goSkillEffect;
	public TweenController[] m_goSkillEffectTween;

	public override void Init(int panelDepth, PopupParam param)
	{
		base.Init(panelDepth, param);

		TutorialGameNoticeParam p = param as TutorialGameNoticeParam;
		if(p != null)
		{
			m_message.SetKey(p.textKey.ToString());
		}

		switch(p.state)
		{
		case State.Default:
			// all disable
			m_goBlockInfo.SetActive(false);
			m_goSkill.SetActive(false);
			break;

		case State.Block:
			m_goBlockInfo.SetActive(true);
			m_goSkill.SetActive(false);

			//block effect
			for(int i=0; i<m_goBlockEffectTween.Length; ++i)
			{
				m_goBlockEffectTween[i].PlayTweenOpenAnim();
			}

			// init block info
			if(m_block != null)
			{
				// Destroyed immediately so the old block is gone before the new one is added under
				// the same parent.
				NGUITools.DestroyImmediate(m_block.gameObject);
				m_block = null;
			}
			GameObject go = NGUITools.AddChild(m_parentBlock, p.blockInfo.csvBlockInfo.prefab);
			int x = (int)p.blockInfo.block.posInBlockList.x;
			int y = (int)p.blockInfo.block.posInBlockList.y;
			// Rows grow downward: grid position (2, 3) is placed at (2 × width, -3 × height).
			Vector3 pos = new Vector3(x * GameValue.BBTAN_BLOCK_WIDTH, -y * GameValue.BBTAN_BLOCK_HEIGHT, 0);
			go.transform.localPosition = pos;
			m_block = go.GetComponent<Block>();

			//set effect position
			m_goBlockEffect.transform.localPosition = pos;

			break;

		case State.Skill:
			m_goBlockInfo.SetActive(false);
			m_goSkill.SetActive(true);

			//skill effect
			for(int i=0; i<m_goSkillEffectTween.Length; ++i)
			{
				m_goSkillEffectTween[i].PlayTweenOpenAnim();
			}

			// init skill
			bool[] isButtonLock = new bool[3] { true, false, false };
			m_goGameSkillList.Init(null, p.skillData, isButtonLock);

			break;

		// Max, or any other value, only logs.
		default:
			Debug.LogError("[TutorialGamePopup] Invalid State : " + p.state);
			break;

		}
	}
}
