
/// <summary>
/// A saved board cell (GameTurnData): which BlockInfo row stands there, its starting duration
/// and the values the block wrote with SaveToParam. blockInfoKey 0 is a blank cell.
/// </summary>
public class BlockData
{
	public const int ParamMax = 8;

	public int blockInfoKey;
	public int initDuration;
	public int[] param = new int[ParamMax];

	public void Reset()
	{
		blockInfoKey = 0;
		initDuration = 0;
		for (int i = 0; i < ParamMax; ++i)
		{
			param[i] = 0;
		}
	}

	public void Copy(BlockData data)
	{
		blockInfoKey = data.blockInfoKey;
		initDuration = data.initDuration;
		for (int i = 0; i < ParamMax; ++i)
		{
			param[i] = data.param[i];
		}
	}
}
