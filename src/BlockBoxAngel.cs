/*
 * Runs an angel box that, at every turn end, sends mini angels carrying the Line_UD and Line_LR
 * item blocks to random empty cells. It keeps the turn-end phase open until they land.
 * StartNextTurnEnd sets a wait flag and starts the UpdateWaiting coroutine, and IsEndNextTurnEnd
 * reports not finished while that flag is set. The coroutine looks up each item's CSV row and
 * picks shuffled blank cells within rows bounded by CSV params 1 and 2. It clears the flag once
 * the mini angels and the start effect stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------------

public class BlockBoxAngel : BlockBoxSpecial
{
	#region Variables
    /// <summary>
    /// True from StartNextTurnEnd until UpdateWaiting finishes. It makes IsEndNextTurnEnd return
    /// false in the meantime.
    /// </summary>
    private bool m_isWaitNextTurnEnd = false;
    private EffectParticle m_effectDefault;
    private EffectParticle m_effectStartAttack;
	#endregion

	#region Unity Functions
	void OnDisable()
	{
		// Coroutines stop when the GameObject is deactivated. Without this reset the flag would
		// stay set and the turn end would never complete.
		m_isWaitNextTurnEnd = false;
	}
	#endregion 

	#region Load Save Functions
	/// <summary>
	/// The destroy effect type must be set before base.Init, which loads the destroy
	/// effect.
	/// </summary>
	public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		m_effectDestroyType = Const.EffectType.BoxAngelDevilDestroy;
		
		base.Init(blockList, x, y, csv, initDuration, showCreateEffect);
        m_isWaitNextTurnEnd = false;

        // Effects load only when not already present, so a box that is initialized again keeps its
        // existing effect objects.
        if (m_effectStartAttack == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxAngleMiniCreate, m_effectParent, m_blockList.effectDepth, out m_effectStartAttack);
        }

        if (m_effectDefault == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxAngelDefault, m_effectParent, m_blockList.effectDepth, out m_effectDefault);
        }

        if (m_effectDefault != null)
        {
            m_effectDefault.gameObject.SetActive(true);
            m_effectDefault.Play();
        }
	}
	#endregion

	#region Other Functions
    private IEnumerator UpdateWaiting()
    {
        // A short pause before spawning, so the angel's start plays after the turn's other
        // movement has begun.
        yield return new WaitForSeconds(0.33f);

        int minY = m_csvBlockInfo.param[1].Data;
        int maxY = m_csvBlockInfo.param[2].Data;

        CSVBlockInfo[] csvList = null;
        Const.ItemType[] itemArray = { Const.ItemType.Line_UD, Const.ItemType.Line_LR };
        List<CSVBlockInfo> itemGroup = null;
        if (CSVManager.Inst.blockGroup.TryGetValue(Const.BlockType.Item, out itemGroup))
        {
            csvList = new CSVBlockInfo[itemArray.Length];
            // Builds csvList in the same order as itemArray: slot 0 holds the Line_UD row and slot
            // 1 the Line_LR row.
            for (int i = 0; i < itemArray.Length; i++)
            {
                Const.ItemType currItem = itemArray[i];

                // If an item type has no CSV entry, its slot stays null and no angel carries it.
                for (int j = 0; j < itemGroup.Count; j++)
                {
                    if (currItem == (Const.ItemType)itemGroup[j].blockIndex)
                    {
                        csvList[i] = itemGroup[j];
                        break;
                    }
                }
            }
        }
        SoundManager.Inst.PlaySfx(Const.SoundType.BoxAngelCreate);

        m_effectStartAttack.gameObject.SetActive(true);
        m_effectStartAttack.Play();

        if (csvList != null)
        {
            // The list is shuffled, and angel i takes cell i, so each angel goes to a different
            // random blank cell.
            List<Vector2> blankPosList = m_blockList.GetBlockBlankPosList(0, 6, minY, maxY);
            BaseShuffle.ShuffleList<Vector2>(blankPosList);

            Vector3 startLocalPos = transform.localPosition;
            // The number of angels is capped by the blank cells: with one free cell, only the
            // Line_UD angel spawns.
            for (int i = 0; i < Mathf.Min(csvList.Length, blankPosList.Count); i++)
            {
                if (csvList[i] == null)
                    continue;

                int x = (int)blankPosList[i].x;
                int y = (int)blankPosList[i].y;

                // Rows grow downward on screen, so y is negated when converting grid coordinates
                // to local position.
                Vector3 targetLocalPos = new Vector3(x * GameValue.BBTAN_BLOCK_WIDTH, -y * GameValue.BBTAN_BLOCK_HEIGHT, 0);

                m_blockList.ShowMiniAngel(startLocalPos, targetLocalPos, new Vector2(x, y), csvList[i].key);
            }
        }

        // One frame is skipped before polling so that the mini angel moves started above count as
        // playing.
        yield return 0;
        while (m_blockList.IsPlayingMiniAngel() || m_effectStartAttack.IsPlaying())
        {
            yield return 0;
        }

        m_effectStartAttack.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);

        m_isWaitNextTurnEnd = false;
    }

    public override void StartNextTurnEnd()
    {
        m_isWaitNextTurnEnd = true;
        StartCoroutine("UpdateWaiting");
    }

    public override bool IsEndNextTurnEnd()
    {
        if (m_isWaitNextTurnEnd == true)
        {
            return false;
        }
        return base.IsEndNextTurnEnd();
    }


    public override void SetStatusDurationZero()
    {
        // The base runs first, so the box is already out of the block list when the angel's
        // destroy sound plays.
        base.SetStatusDurationZero();

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxAngelDestroy);
        m_effectDefault.Stop();
        m_effectDefault.gameObject.SetActive(false);
    }

    public int GetMiniAngelCount()
    {
        // CSV param 0 gives the mini angel count; params 1 and 2 give the spawn row range.
        return m_csvBlockInfo.param[0].Data;
    }
	#endregion
}
