/// <summary>
/// A plain data row for one ball: key, name, speed, size, rotation and sprite name.
/// </summary>
public class CSVBallInfo
{
	public int key;
	public string name = string.Empty;
	public float speed;
	public int size;
	public int rotation;
	public string ballSpriteName = string.Empty;
}
