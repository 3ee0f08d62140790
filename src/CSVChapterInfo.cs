/*
 * Row record describing a chapter: its numbers, level, and the background and icon assets and text
 * keys it uses.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CSVChapterInfo
{
	public int chapterNum;
	public string name;
	public int level;
	public int chapterNo;
	public string blockBg;
	public string blockIcon;
	public int blockIconTextKey;
	public int blockTextKey;
	public int gameBgAtlasIdx;
	public string gameBgSpriteName;
	public int chapterBgCount;
}
