
/// <summary>
/// Tint of a box.
/// </summary>
public enum BoxColor
{
	None = -1,
	Red,
	Yellow,
	Green,
	Blue,
	Purple,
}
