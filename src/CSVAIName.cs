/// <summary>
/// AIName row: the nickname is the localised string of nickNameKey.
/// </summary>
public class CSVAIName
{
	public int key;
	public string name = string.Empty;
	public int nickNameKey;
	public string countryCode = string.Empty;
}
