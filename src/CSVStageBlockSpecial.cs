/// <summary>
/// A special block of a stage row: blockKey (BlockInfo key, 0 = empty slot), its duration and how
/// many are placed.
/// </summary>
public class CSVStageBlockSpecial
{
	public int blockKey;
	public int blockDuration;
	public int blockCount;

	public static CSVStageBlockSpecial[] CreateArray(int size)
	{
		CSVStageBlockSpecial[] array = new CSVStageBlockSpecial[size];
		for (int i = 0; i < size; ++i)
		{
			array[i] = new CSVStageBlockSpecial();
		}

		return array;
	}
}
