using UnityEngine;

/// <summary>
/// One card of a pack or reward as the game server answered it. resultCount is the number of
/// cards drawn; a card the player can no longer use comes as coins (addCoin), so only the rest,
/// addCount, goes into the inventory.
/// </summary>
public class CardPackResultData
{
	CSVSkillInfo m_csv = null;
	int m_resultCount = 0;
	int m_addCount = 0;
	int m_addCoin = 0;
	bool m_isNew = false;
	int m_stamina = 0;

	public CardPackResultData(CSVSkillInfo csv, int resultCount, int addCoin, bool isNew, int stamina)
	{
		m_csv = csv;
		m_resultCount = resultCount;
		m_addCoin = addCoin;
		m_isNew = isNew;
		m_stamina = stamina;

		// Each card turned into coins pays the grade's card price.
		int cardToCoin = CSVManager.Inst.GetSkillCardToCoin((Const.SkillGrade)csv.grade);
		int changedCount = cardToCoin > 0 ? addCoin / cardToCoin : 0;
		m_addCount = Mathf.Max(0, resultCount - changedCount);
	}

	public CSVSkillInfo csv { get { return m_csv; } }
	public int resultCount { get { return m_resultCount; } }
	public int addCount { get { return m_addCount; } }
	public int addCoin { get { return m_addCoin; } }
	public bool isNew { get { return m_isNew; } }
	public int stamina { get { return m_stamina; } }
}
