/*
 * Paired black and white hole boxes. A hole placed from data creates its partner on a random blank
 * cell the first time IsEndNextTurnEnd runs, and the two are linked through m_pairHole. A ball
 * that touches a black hole is moved next to its partner. When one hole is disabled, its partner
 * is marked used and deactivated as well. Save and load keep the partner's grid cell in the shared
 * param array, read and written in the same order. m_specialType must already be Blackhole or
 * Whitehole when Awake picks the idle effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BlockBoxHole : BlockBoxSpecial
{
    enum TargetPosType
    {
        YMinMax = 0,
        XYPos,
    }

    /// <summary>
    /// Partner hole. It is null until this hole creates a partner, is linked by it, or is restored
    /// by LoadFromParam, and OnDisable clears it again.
    /// </summary>
    BlockBoxHole m_pairHole;

    /// <summary>
    /// These four fields come from CSV params 0 to 3: the key of the partner's block info, the
    /// placement mode, and two placement values.
    /// </summary>
    int m_paramTargetBlockInfoKey;
    int m_paramTargetPosType;
    int m_paramTargetPosParam00;
    int m_paramTargetPosParam01;

    bool    m_isCreated;
    bool    m_isCreating;
    bool    m_isUsed;
    /// <summary>
    /// Set by the creation coroutine or by CreatePairHole. The partner reads it in
    /// IsEndNextTurnEnd.
    /// </summary>
    public bool isCreated { get { return m_isCreated; } set { m_isCreated = value; } }

    EffectParticle  m_goEffectCreate;
    protected Const.EffectType   m_effectDefault;
    EffectParticle  m_goEffectDefault;

    CSVBlockInfo    m_targetCSVBlockInfo;

    protected override void Awake()
    {
        if(m_specialType == Const.BoxSpecialType.Blackhole)
        {
            m_effectDefault = Const.EffectType.BoxHoleBlackDefault;
        }
        else if(m_specialType == Const.BoxSpecialType.Whitehole)
        {
            m_effectDefault = Const.EffectType.BoxHoleWhiteDefault;
        }
        else
        {
            Debug.LogError("[BlockBoxHole] Invalid SpecialType : " + m_specialType);
        }

        base.Awake();
    }

    void OnDisable()
    {
        m_isUsed = true;

        // The used state is passed on to the partner before the link is dropped, so neither hole
        // stays active alone.
        if (m_pairHole != null)
        {
            m_pairHole.SetUsed();
            m_pairHole = null;
        }
    }

    public void SetUsed()
    {
        m_isUsed = true;
        this.gameObject.SetActive(false);
    }

    public override bool IsUsed()
    {
        return m_isUsed;
    }

    public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
    {
        base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

        if (m_goEffectDefault == null)
        {
            Const.Inst.LoadEffect(m_effectDefault, m_effectParent, m_blockList.effectDepth, out m_goEffectDefault);
        }

        if (m_goEffectCreate == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxHoleCreate, m_effectParent, m_blockList.effectDepth, out m_goEffectCreate);
        }
        // Effects are loaded only once per object, but they are hidden on every Init so a reused
        // hole starts idle.
        m_goEffectDefault.gameObject.SetActive(false);
        m_goEffectCreate.gameObject.SetActive(false);

        m_paramTargetBlockInfoKey = m_csvBlockInfo.param[0].Data;
        m_paramTargetPosType = m_csvBlockInfo.param[1].Data;
        m_paramTargetPosParam00 = m_csvBlockInfo.param[2].Data;
        m_paramTargetPosParam01 = m_csvBlockInfo.param[3].Data;

        CheckTargetBlockInfo();

        m_pairHole = null;
        m_isCreated = false;
        m_isCreating = false;
        m_isUsed = false;

        // The hole stays invisible until the creation coroutine or LoadFromParam shows it.
        m_goShowUI.SetActive(false);
    }

    void CheckTargetBlockInfo()
    {
        // On a missing key, TryGetValue leaves m_targetCSVBlockInfo null, and the creation
        // coroutine checks for that. The later checks only log, so a wrong-type entry is still
        // stored.
        if (!CSVManager.Inst.blockInfo.TryGetValue(m_paramTargetBlockInfoKey, out m_targetCSVBlockInfo))
        {
            Debug.LogError("[BlockBoxHole] Invalid target block info key : " + m_paramTargetBlockInfoKey);
            return;
        }

        if (m_targetCSVBlockInfo.blockType != (int)Const.BlockType.BoxSpecial)
        {
            Debug.LogError("[BlockBoxHole] target block info is not BlockType.BoxSpecial, key : " + m_paramTargetBlockInfoKey);
            return;
        }

        // A black hole must point at a white-hole entry and a white hole at a black-hole entry.
        if (m_specialType == Const.BoxSpecialType.Blackhole)
        {
            if (m_targetCSVBlockInfo.blockIndex != (int)Const.BlockSpecialIndex.Whitehole)
            {
                Debug.LogError("[BlockBoxHole] target block info is not BlockType.BoxSpecial, key : " + m_paramTargetBlockInfoKey);
                return;
            }
        }
        else if (m_specialType == Const.BoxSpecialType.Whitehole)
        {
            if (m_targetCSVBlockInfo.blockIndex != (int)Const.BlockSpecialIndex.Blackhole)
            {
                Debug.LogError("[BlockBoxHole] target block info is not BlockType.BoxSpecial, key : " + m_paramTargetBlockInfoKey);
                return;
            }
        }
    }

    /// <summary>
    /// Timeline: 0.5 s wait, then the create effect and sound, 0.5 s more, then the UI and idle
    /// effect appear.
    /// </summary>
    IEnumerator CreateMySelfAndPairHole()
    {
        yield return new WaitForSeconds(0.5f);

        m_goEffectCreate.gameObject.SetActive(true);
        m_goEffectCreate.Play();

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxHoleCreate);

        yield return new WaitForSeconds(0.5f);

        m_goShowUI.SetActive(true);

        m_goEffectDefault.gameObject.SetActive(true);
        m_goEffectDefault.Play();

        // A hole that already has a partner was spawned by that partner. It only marks itself
        // created after 0.2 s and never spawns a third hole.
        if (m_pairHole != null)
        {
            yield return new WaitForSeconds(0.2f);
            m_isCreated = true;
            yield break;
        }

        if (m_targetCSVBlockInfo == null)
        {
            Debug.LogError("[BlockBoxHole] Invalid targetCSVBlockInfo : " + m_paramTargetBlockInfoKey);
            yield break;
        }

        // CreatePairHole sets m_isCreated itself, and only when the partner is spawned.
        CreatePairHole(m_targetCSVBlockInfo);
    }

    public override void LoadFromParam(int[] param)
    {
        base.LoadFromParam(param);

        // Reads the partner's x and then y from m_paramIdx onward, the order SaveToParam writes
        // them.
        int x = param[m_paramIdx]; ++m_paramIdx;
        int y = param[m_paramIdx]; ++m_paramIdx;

        // The grid is indexed row first, as [y, x].
        BlockInfo blockInfo = m_blockList.list[y, x];
        // An explicit cast: a null block gives null and only logs, while a block of another type
        // throws InvalidCastException.
        m_pairHole = (BlockBoxHole)blockInfo.block;
        if (m_pairHole == null)
        {
            Debug.LogError(string.Format("[BlockBoxHole] Invalid BlockBoxHole ({0},{1})",x,y));
        }

        m_goShowUI.SetActive(true);

        m_goEffectDefault.gameObject.SetActive(true);
        m_goEffectDefault.Play();
        m_isCreated = true;
    }

    public override void SaveToParam(int[] param)
    {
        base.SaveToParam(param);

        // Needs m_pairHole to be set, since it dereferences it.
        param[m_paramIdx] = (int)(m_pairHole.posInBlockList.x); ++m_paramIdx;
        param[m_paramIdx] = (int)(m_pairHole.posInBlockList.y); ++m_paramIdx;
    }

    /// <summary>
    /// Example for a fresh hole: it is not used, created or creating, so the first call starts
    /// creation and returns false. Later calls keep returning false until this hole and its partner
    /// both report isCreated. A used hole defers to the base right away.
    /// </summary>
    public override bool IsEndNextTurnEnd()
    {
        if (m_isUsed == true)
        {
            return base.IsEndNextTurnEnd();
        }

        // m_pairHole is tested with Unity's object-to-bool conversion, which is also false for a
        // destroyed object.
        if (m_isCreated == true && m_pairHole && m_pairHole.isCreated == true)
        {
            return base.IsEndNextTurnEnd();
        }

        if (m_isCreating == false)
        {
            SetCreating();
            return false;
        }

        return false;
    }

    public void SetCreating()
    {
        m_isCreating = true;
        StartCoroutine("CreateMySelfAndPairHole");
    }

    void CreatePairHole(CSVBlockInfo targetCSVBlockInfo)
    {
        // The defaults cover the whole board, 0..6 by 0..8, and are kept when the placement mode
        // is unknown.
        int minX = 0;
        int maxX = 6;
        int minY = 0;
        int maxY = 8;

        switch ((TargetPosType)m_paramTargetPosType)
        {
            // YMinMax: the full width across rows param[2] to param[3].
            case TargetPosType.YMinMax:
                minX = 0;
                maxX = 6;
                minY = m_paramTargetPosParam00;
                maxY = m_paramTargetPosParam01;
                break;

            // XYPos: exactly one cell, (param[2], param[3]).
            case TargetPosType.XYPos:
                minX = m_paramTargetPosParam00;
                maxX = m_paramTargetPosParam00;
                minY = m_paramTargetPosParam01;
                maxY = m_paramTargetPosParam01;
                break;

            default:
                Debug.LogError("[BlockBoxHole] Invalid TargetPosType : " + m_paramTargetPosType);
                break;
        }

        List<Vector2> list = m_blockList.GetBlockBlankPosList(minX, maxX, minY, maxY);
        if (list.Count > 0)
        {
            // Random.Range with int arguments excludes the maximum, so idx always falls within the
            // list.
            int idx = Random.Range(0, list.Count);
            Vector2 pos = list[idx];

            int x = (int)pos.x;
            int y = (int)pos.y;

            // The partner takes over the blank cell and gets this hole's durations, so both halves
            // share the same values.
            Block block = m_blockList.ChangeBlock(x, y, targetCSVBlockInfo, m_initDuration, m_duration, true);
            m_pairHole = block as BlockBoxHole;

            // If the new block is not a hole, this hole is deactivated. OnDisable then marks it
            // used.
            if (m_pairHole == null)
            {
                Debug.Log("[BlockBoxHole] Invalid target block info key : " + m_paramTargetBlockInfoKey);
                this.gameObject.SetActive(false);
                return;
            }

            // Links the partner back to this hole and starts its coroutine. It sees m_pairHole is
            // set and only marks itself created.
            m_pairHole.SetTargetHole(this);
            m_pairHole.SetCreating();
            m_isCreated = true;
        }
        else
        {
            // With no blank cell, nothing is spawned and m_isCreated stays false.
            Debug.LogError("[BlockBoxHole] Cannot Find Blank");
        }
    }

    public override void TriggerBall(Ball ball)
    {
        base.TriggerBall(ball);

        // Only a black hole moves balls. A white hole is just the exit.
        if(m_specialType == Const.BoxSpecialType.Blackhole)
        {
            if (m_pairHole != null)
            {
                Vector3 target = m_pairHole.transform.position;


                // The partner's world position is converted into the ball parent's local space,
                // then shifted 57 units right and 57 down.
                Vector2 localPos = ball.transform.parent.InverseTransformPoint(target);
                localPos.x += 57f;
                localPos.y -= 57f;

                // CollideBlackhole runs before the ball's position is set.
                ball.CollideBlackhole();

                ball.transform.localPosition = localPos;
            }
        }

    }

    /// <summary>
    /// Holes never take discounts.
    /// </summary>
    public override bool IsEnableDiscount()
    {
        return false;
    }

    public void SetTargetHole(BlockBoxHole pairHole)
    {
        m_pairHole = pairHole;
    }

    public override bool PlayCreateTween(float duration, bool forward)
    {
        // Returns true only when the base tween and the partner's tween both return true. With no
        // partner it returns false even if the base tween succeeded.
        if (base.PlayCreateTween(duration, forward) == false)
        {
            return false;
        }

        if (m_pairHole)
        {
            return m_pairHole.PlayCreateTween(duration, forward);
        }

        return false;
    }
}
