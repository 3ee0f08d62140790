/*
 * Row record for an achievement: its type, parameter, name and per-platform keys.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CSVAchievementInfo
{
	public int key;
	public int achiType;
	public int param;
	public string googleKey;
	public string iosKey;
	public string name = string.Empty;
}
