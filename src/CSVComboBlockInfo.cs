/// <summary>
/// ComboBlockInfo row: from combo on, a slot of this type (GameSlotType.SlotType) sends blockCount
/// blocks.
/// </summary>
public class CSVComboBlockInfo
{
	public int key;
	public string name = string.Empty;
	public int type;
	public int combo;
	public int blockCount;
}
