/// <summary>
/// AttendInfo row: the reward of attendance day idx between startDate and endDate (yyyyMMdd).
/// </summary>
public class CSVAttendInfo
{
	public int key;
	public string name = string.Empty;
	public int startDate;
	public int endDate;
	public int idx;
	public int itemCategory;
	public int itemIndex;
	public int itemCount;
	public int nameKey;
	public string iconName = string.Empty;
	public string iconGlowName = string.Empty;
}
