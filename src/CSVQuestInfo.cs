/// <summary>
/// QuestInfo row: a daily quest of group groupIdx (0 to 5), questType is a Const.QuestType, count
/// the target; prob weighs the pick within the group.
/// </summary>
public class CSVQuestInfo
{
	public int key;
	public string name = string.Empty;
	public int groupIdx;
	public int questType;
	public int count;
	public int param00;
	public int param01;
	public int param02;
	public int param03;
	public int textKey;
	public int itemCategory;
	public int itemIndex;
	public int itemCount;
	public int nameKey;
	public string iconName = string.Empty;
	public string iconGlowName = string.Empty;
	public int prob;
	public bool isEnable;
}
