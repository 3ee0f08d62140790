/// <summary>
/// StageTable row. gamePointPercent holds one value per Const.GamePoint (star); fixedTable == 1
/// places the rows of StageFixedTable.
/// </summary>
public class CSVStageTable
{
	public int stageNum;
	public int chapterNum;
	public int chapterStageNum;
	public int blackOut;
	public int combo;
	public SecInt[] gamePointPercent;
	public int guideBallCollisionCount;
	public int fixedTable;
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
	public int firstRowCnt;
	public int turnRowCnt;
	public int durationOpt;
	/// <summary>
	/// Each row gets its own array from CreateArray, sized by Const.GAME_BLOCK_SPECIAL_ARRAY_SIZE,
	/// before the constructor body runs.
	/// </summary>
	public CSVStageBlockSpecial[] block_special = CSVStageBlockSpecial.CreateArray(Const.GAME_BLOCK_SPECIAL_ARRAY_SIZE);
	public int gameTurnMin;
	public int gameTurnMax;
	public int blockCount;

	public CSVStageTable()
	{
		// There is one slot for each Const.GamePoint value below ENUM_COUNT, and the loop fills
		// every slot with a zero SecInt, so a row never holds a null entry even if no percent is
		// ever assigned.
		gamePointPercent = new SecInt[(int)Const.GamePoint.ENUM_COUNT];
		for (int i = 0; i < gamePointPercent.Length; ++i)
		{
			gamePointPercent[i] = new SecInt(0);
		}
	}
}
