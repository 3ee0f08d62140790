
/// <summary>
/// A block that an event puts on the board: where, and which BlockInfo row.
/// </summary>
public class GameEventBlockData
{
	public int x;
	public int y;
	public CSVBlockInfo csv;

	public GameEventBlockData(int x, int y, CSVBlockInfo csv)
	{
		this.x = x;
		this.y = y;
		this.csv = csv;
	}
}
