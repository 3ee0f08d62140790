/// <summary>
/// StagePVPTable row of a slot type (GameSlotType.SlotType or a Const.EventSlotType); PVP rows
/// hold 3 special blocks.
/// </summary>
public class CSVStagePVPTable
{
	public const int BlockSpecialSize = 3;

	public int key;
	public int slotType;
	public int rowCnt;
	public int ballCnt;
	public int durationNum;
	public int box;
	public int blank;
	public int triangle;
	public int item;
	public int coin;
	public int boxDouble;
	public int boxDoublepointfive;
	public int boxHalf;
	public CSVStageBlockSpecial[] block_special = CSVStageBlockSpecial.CreateArray(BlockSpecialSize);
}
