
/// <summary>
/// One cell of a board as it travels in a Map or BlockCreate packet.
/// </summary>
public class MapData
{
	public int x;
	public int y;
	public int blockInfoKey;
	public int initDuration;
	public int duration;
}
