/*
 * Loads every game data table from CSV rows into in-memory dictionaries and lists on one shared
 * instance, then serves lookups over them. Load calls the table loaders in a fixed order, then
 * cross-checks the tables in CheckCSV, then builds per-grade skill summaries in InitData. Each
 * loader clears its own containers, gets rows through LoadCSVFile, reads columns by position with
 * a running index, and stores entries, often logging instead of throwing on duplicate keys or bad
 * references. Some loaders read tables filled by earlier ones, so the order inside Load matters.
 * Lookups afterwards return null or 0, usually with a logged error, when a key is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVManager
{
	/// <summary>
	/// Created on the first read of Inst and reused after that; Load fills this same object in
	/// place.
	/// </summary>
	private static CSVManager m_inst = null;

	/// <summary>
	/// Largest stageNum seen in StageTable; LoadStageTable resets it to 0, so it stays 0 when the
	/// table is empty or Load has not run.
	/// </summary>
	private int m_stageNumMax;
	private Dictionary<int, CSVSystemValue> m_systemValue = new Dictionary<int, CSVSystemValue>();
	private Dictionary<int, CSVStageTable> m_stageTable = new Dictionary<int, CSVStageTable>();
	/// <summary>
	/// Stage rows grouped by chapterNum, each list kept in file row order.
	/// </summary>
	private Dictionary<int, List<CSVStageTable>> m_stageTableGroup = new Dictionary<int, List<CSVStageTable>>();
	private Dictionary<int, CSVStageFixedTable> m_stageFixedTable = new Dictionary<int, CSVStageFixedTable>();
	/// <summary>
	/// PVP rows grouped by slotType, including slot values that LoadStagePVPTable logs as invalid.
	/// </summary>
	private Dictionary<int, List<CSVStagePVPTable>> m_stagePVPTable = new Dictionary<int, List<CSVStagePVPTable>>();
	/// <summary>
	/// Kept in file order; several rows may share a stageNum, which GetStageTutorialInfo relies on.
	/// </summary>
	private List<CSVStageTutorialInfo> m_stageTutorialInfo = new List<CSVStageTutorialInfo>();
	private Dictionary<int, CSVQuestInfo> m_questInfo = new Dictionary<int, CSVQuestInfo>();
	/// <summary>
	/// Six quest groups indexed by groupIdx 0 to 5; the slots stay null until LoadQuestInfo creates
	/// the lists.
	/// </summary>
	private List<CSVQuestInfo>[] m_questInfoGroup = new List<CSVQuestInfo>[6];
	/// <summary>
	/// Plain list with no key check, so rows with the same key are all kept in file order.
	/// </summary>
	private List<CSVAttendInfo> m_attendInfo = new List<CSVAttendInfo>();
	private Dictionary<int, CSVChapterInfo> m_chapterInfo = new Dictionary<int, CSVChapterInfo>();
	private Dictionary<int, CSVBlockInfo> m_blockInfo = new Dictionary<int, CSVBlockInfo>();
	/// <summary>
	/// Block infos grouped by BlockType so GetBlockInfoRandom can pick among the blocks of one
	/// type.
	/// </summary>
	private Dictionary<Const.BlockType, List<CSVBlockInfo>> m_blockGroup = new Dictionary<Const.BlockType, List<CSVBlockInfo>>();
	private Dictionary<int, CSVSkillInfo> m_skillInfo = new Dictionary<int, CSVSkillInfo>();
	/// <summary>
	/// Outer index is the skill grade value; LoadSkillInfo rebuilds it with one empty list per
	/// grade before reading rows.
	/// </summary>
	private List<List<CSVSkillInfo>> m_skillInfoInSkillGrade = new List<List<CSVSkillInfo>>();
	private Dictionary<int, CSVSkillLevelInfo> m_skillLevelInfo = new Dictionary<int, CSVSkillLevelInfo>();
	/// <summary>
	/// Holds only AI level rows whose enable column is 1.
	/// </summary>
	private Dictionary<int, CSVAILevelInfo> m_aiLevelInfo = new Dictionary<int, CSVAILevelInfo>();
	private List<CSVAIName> m_aiName = new List<CSVAIName>();
	/// <summary>
	/// Subset of m_aiName whose countryCode is exactly "cn"; both lists hold the same objects.
	/// </summary>
	private List<CSVAIName> m_aiNameChina = new List<CSVAIName>();
	private Dictionary<int, CSVBallInfo> m_ballInfo = new Dictionary<int, CSVBallInfo>();
	private Dictionary<int, CSVEffectInfo> m_effectInfo = new Dictionary<int, CSVEffectInfo>();
	private Dictionary<int, CSVInAppPurchaseInfo> m_inAppPurchaseInfo = new Dictionary<int, CSVInAppPurchaseInfo>();
	/// <summary>
	/// Package rows grouped by inAppPurchaseKey; the key is not checked against
	/// m_inAppPurchaseInfo.
	/// </summary>
	private Dictionary<int, List<CSVPackageInfo>> m_packageInfo = new Dictionary<int, List<CSVPackageInfo>>();
	/// <summary>
	/// Kept in file order with two integer columns per row.
	/// </summary>
	private List<CSVGamePointMultiTable> m_gamePointMultiTable = new List<CSVGamePointMultiTable>();
	private Dictionary<int, CSVSoundInfo> m_soundInfo = new Dictionary<int, CSVSoundInfo>();
	private List<CSVAchievementInfo> m_achiInfo = new List<CSVAchievementInfo>();
	private List<CSVInGameContinueInfo> m_inGameContinueInfo = new List<CSVInGameContinueInfo>();
	private List<CSVCountItemInfo> m_countItemInfo = new List<CSVCountItemInfo>();

	/// <summary>
	/// Combo rows grouped by type; GetComboToBlockCount reads each list in file order and expects
	/// rising combo thresholds.
	/// </summary>
	private Dictionary<int, List<CSVComboBlockInfo>> m_comboBlockInfo = new Dictionary<int, List<CSVComboBlockInfo>>();

	/// <summary>
	/// One entry per skill grade, created by InitData; every entry is null until Load has run.
	/// </summary>
	private SkillGradeInfo[] m_skillGradeInfo = new SkillGradeInfo[(int)Const.SkillGrade.ENUM_COUNT];

	/// <summary>
	/// Lazily creates the single instance; there is no lock around the null check.
	/// </summary>
	public static CSVManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new CSVManager();
			}

			return m_inst;
		}
	}

	/// <summary>
	/// Every getter hands out the live container, so callers see the data the next Load clears and
	/// refills.
	/// </summary>
	public Dictionary<int, CSVSystemValue> systemValue
	{
		get
		{
			return m_systemValue;
		}
	}

	public Dictionary<int, CSVStageTable> stageTable
	{
		get
		{
			return m_stageTable;
		}
	}

	public Dictionary<int, List<CSVStageTable>> stageTableGroup
	{
		get
		{
			return m_stageTableGroup;
		}
	}

	/// <summary>
	/// Read this only after Load; it is 0 before.
	/// </summary>
	public int stageNumMax
	{
		get
		{
			return m_stageNumMax;
		}
	}

	public Dictionary<int, CSVStageFixedTable> stageFixedTable
	{
		get
		{
			return m_stageFixedTable;
		}
	}

	public Dictionary<int, List<CSVStagePVPTable>> stagePVPTable
	{
		get
		{
			return m_stagePVPTable;
		}
	}

	public List<CSVStageTutorialInfo> stageTutorialInfo
	{
		get
		{
			return m_stageTutorialInfo;
		}
	}

	public Dictionary<int, CSVQuestInfo> questInfo
	{
		get
		{
			return m_questInfo;
		}
	}

	/// <summary>
	/// Array slots are null until LoadQuestInfo has run once.
	/// </summary>
	public List<CSVQuestInfo>[] questInfoGroup
	{
		get
		{
			return m_questInfoGroup;
		}
	}

	public List<CSVAttendInfo> attendInfo
	{
		get
		{
			return m_attendInfo;
		}
	}

	public Dictionary<int, CSVChapterInfo> chapterInfo
	{
		get
		{
			return m_chapterInfo;
		}
	}

	public Dictionary<int, CSVBlockInfo> blockInfo
	{
		get
		{
			return m_blockInfo;
		}
	}

	public Dictionary<Const.BlockType, List<CSVBlockInfo>> blockGroup
	{
		get
		{
			return m_blockGroup;
		}
	}

	public Dictionary<int, CSVSkillInfo> skillInfo
	{
		get
		{
			return m_skillInfo;
		}
	}

	/// <summary>
	/// Index with a grade value below SkillGrade.ENUM_COUNT; a higher index throws.
	/// </summary>
	public List<List<CSVSkillInfo>> skillInfoInSkillGrade
	{
		get
		{
			return m_skillInfoInSkillGrade;
		}
	}

	public Dictionary<int, CSVSkillLevelInfo> skillLevelInfo
	{
		get
		{
			return m_skillLevelInfo;
		}
	}

	public Dictionary<int, CSVAILevelInfo> aiLevelInfo
	{
		get
		{
			return m_aiLevelInfo;
		}
	}

	public List<CSVAIName> aiName
	{
		get
		{
			return m_aiName;
		}
	}

	/// <summary>
	/// May be empty; GetAINameRandomChina then falls back to the full name list.
	/// </summary>
	public List<CSVAIName> aiNameChina
	{
		get 
		{
			return m_aiNameChina;
		}
	}

	public Dictionary<int, CSVBallInfo> ballInfo
	{
		get
		{
			return m_ballInfo;
		}
	}

	public Dictionary<int, CSVEffectInfo> effectInfo
	{
		get
		{
			return m_effectInfo;
		}
	}

	public Dictionary<int, CSVInAppPurchaseInfo> inAppPurchaseInfo
	{
		get
		{
			return m_inAppPurchaseInfo;
		}
	}

	public Dictionary<int, List<CSVPackageInfo>> packageInfo
	{
		get
		{
			return m_packageInfo;
		}
	}

	public List<CSVGamePointMultiTable> gamePointMultiTable
	{
		get
		{
			return m_gamePointMultiTable;
		}
	}

	public Dictionary<int, CSVSoundInfo> soundInfo
	{
		get
		{
			return m_soundInfo;
		}
	}

	public List<CSVAchievementInfo> achiInfo
	{
		get
		{
			return m_achiInfo;
		}
	}

	public List<CSVInGameContinueInfo> inGameContinueInfo
	{
		get
		{
			return m_inGameContinueInfo;
		}
	}

	public List<CSVCountItemInfo> countItemInfo
	{
		get
		{
			return m_countItemInfo;
		}
	}

	public Dictionary<int, List<CSVComboBlockInfo>> comboBlockInfo
	{
		get
		{
			return m_comboBlockInfo;
		}
	}

	/// <summary>
	/// Reloads every table from scratch; can be called again, since each loader clears its own
	/// containers first.
	/// </summary>
	public void Load()
	{
		Debug.Log("[CSVManager] Load!!");

		// BlockInfo loads before StageTable and StageFixedTable, which look up m_blockInfo;
		// SkillLevelInfo before SkillInfo, whose rows call LoadLevelInfo; SkillInfo before
		// AILevelInfo, which reads skillInfo through Inst.
		LoadSystemValue();
		LoadBlockInfo();
		LoadSkillLevelInfo();
		LoadSkillInfo();
		LoadAILevelInfo();
		LoadBallInfo();
		LoadInAppPurchaseInfo();
		LoadPackageInfo();
		LoadChapterInfo();
		LoadStageTable();
		LoadStageFixedTable();
		LoadStagePVPTable();
		LoadStageTutorialInfo();
		LoadEffectInfo();
		LoadGamePointMultiTable();
		LoadSoundInfo();
		LoadAchievementInfo();
		LoadInGameContinueInfo();
		LoadCountItemInfo();
		LoadComboBlockInfo();
		LoadQuestInfo();
		LoadAttendInfo();
		LoadAIName();

		// Runs only after all tables exist, because it cross-references AI levels, skills, skill
		// levels, PVP rows, names and fixed stage tables; it only logs and never removes rows.
		CheckCSV();

		// Runs last so grade summaries are built after every table is in place.
		InitData();
	}

	/// <summary>
	/// Replaces each grade's SkillGradeInfo with a new one on every Load, so values cached from an
	/// earlier load are dropped.
	/// </summary>
	void InitData()
	{
		for (int grade = 0; grade < (int)Const.SkillGrade.ENUM_COUNT; ++grade)
		{
			m_skillGradeInfo[grade] = new SkillGradeInfo();
			m_skillGradeInfo[grade].Init((Const.SkillGrade)grade);
		}
	}

	/// <summary>
	/// Picks the source by environment: in the editor with useCSVEnc false, "SkillInfo" becomes
	/// DevResources/Excels/SkillInfo.csv; in builds, or with encryption on, it becomes the resource
	/// path CSV/SkillInfo read by the encrypted loader.
	/// </summary>
	CSVFile LoadCSVFile(string fileName)
	{
		CSVFile csv = null;

		// Application.isEditor is false in builds, so built players always take the encrypted
		// branch.
		if (Application.isEditor == true
			&& Const.Inst.useCSVEnc == false)
		{
			csv = BaseCSVHelper.Load("DevResources/Excels/" + fileName + ".csv");
		}
		else
		{
			csv = BaseCSVHelper.LoadEncInResource("CSV/" + fileName);
		}

		// Every caller reads csv.Data straight away with no null check.
		return csv;
	}

	/// <summary>
	/// Keyed by the first column; rows parse as key, name, value with value as float.
	/// </summary>
	void LoadSystemValue() 
	{ 
		m_systemValue.Clear();

		string fileName = "SystemValue";
		CSVFile csv = LoadCSVFile(fileName);

		// Each entry of csv.Data is one row as a string array of columns.
		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVSystemValue systemValue = new CSVSystemValue();
			string[] context = csv.Data[i];

			// Columns are read strictly by position, so the file's column order must match these
			// steps; a short row throws IndexOutOfRangeException and a non-number throws
			// FormatException, which stops the whole Load.
			int idx = 0;
			systemValue.key = int.Parse(context[idx]);
			idx++;

			systemValue.name = context[idx];
			idx++;

			// float.Parse follows the current culture, so the decimal separator in the file has to
			// match it.
			systemValue.value = float.Parse(context[idx]);
			idx++;

			// On a duplicate key the first row wins and the later one is logged and dropped.
			if (m_systemValue.ContainsKey(systemValue.key) == true)
			{
				Debug.LogError("[CSV] LoadSystemValue, duplicate block name(" + systemValue.key + ", " + systemValue.name + ")");
			}
			else
			{
				m_systemValue.Add(systemValue.key, systemValue);
			}
		}
	}

	/// <summary>
	/// Reads 18 columns per quest and fills both the key map and the six group lists.
	/// </summary>
	void LoadQuestInfo() 
	{ 
		m_questInfo.Clear();

		// The lists are created on the first load and only cleared on later loads.
		for (int i = 0; i < 6; ++i)
		{
			if (m_questInfoGroup[i] == null)
			{
				m_questInfoGroup[i] = new List<CSVQuestInfo>();
			}
			m_questInfoGroup[i].Clear();
		}

		string fileName = "QuestInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVQuestInfo questInfo = new CSVQuestInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			questInfo.key = int.Parse(context[idx]);
			idx++;

			questInfo.name = context[idx];
			idx++;

			questInfo.groupIdx = int.Parse(context[idx]);
			idx++;

			questInfo.questType = int.Parse(context[idx]);
			idx++;

			questInfo.count = int.Parse(context[idx]);
			idx++;

			questInfo.param00 = int.Parse(context[idx]);
			idx++;

			questInfo.param01 = int.Parse(context[idx]);
			idx++;

			questInfo.param02 = int.Parse(context[idx]);
			idx++;

			questInfo.param03 = int.Parse(context[idx]);
			idx++;

			questInfo.textKey = int.Parse(context[idx]);
			idx++;

			questInfo.itemCategory = int.Parse(context[idx]);
			idx++;

			questInfo.itemIndex = int.Parse(context[idx]);
			idx++;

			questInfo.itemCount = int.Parse(context[idx]);
			idx++;

			questInfo.nameKey = int.Parse(context[idx]);
			idx++;

			questInfo.iconName = context[idx];
			idx++;

			questInfo.iconGlowName = context[idx];
			idx++;

			questInfo.prob = int.Parse(context[idx]);
			idx++;

			// Only the value 1 counts as enabled; any other number reads as false.
			questInfo.isEnable = int.Parse(context[idx]) == 1;
			idx++;

			// Added before the group check, so a quest with a bad groupIdx stays reachable by key;
			// a repeated key makes Add throw.
			m_questInfo.Add(questInfo.key, questInfo);

			// Valid groups are 0 to 5 to match the array size; other values are logged and the
			// quest joins no group.
			if (questInfo.groupIdx < 0 ||
				questInfo.groupIdx >= 6)
			{
				Debug.LogError(string.Format("[CSV] LoadQuestInfo Invalid GroupIdx{0}", questInfo.groupIdx));
			}
			else
			{
				m_questInfoGroup[questInfo.groupIdx].Add(questInfo);
			}
		}
	}

	/// <summary>
	/// Reads 11 columns per row into a list; no key map and no duplicate check.
	/// </summary>
	void LoadAttendInfo() 
	{ 
		m_attendInfo.Clear();

		string fileName = "AttendInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVAttendInfo attendInfo = new CSVAttendInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			attendInfo.key = int.Parse(context[idx]);
			idx++;

			attendInfo.name = context[idx];
			idx++;

			// Both dates are read as plain integers with no range or order check against each
			// other.
			attendInfo.startDate = int.Parse(context[idx]);
			idx++;

			attendInfo.endDate = int.Parse(context[idx]);
			idx++;

			attendInfo.idx = int.Parse(context[idx]);
			idx++;

			attendInfo.itemCategory = int.Parse(context[idx]);
			idx++;

			attendInfo.itemIndex = int.Parse(context[idx]);
			idx++;

			attendInfo.itemCount = int.Parse(context[idx]);
			idx++;

			attendInfo.nameKey = int.Parse(context[idx]);
			idx++;

			attendInfo.iconName = context[idx];
			idx++;

			attendInfo.iconGlowName = context[idx];
			idx++;


			m_attendInfo.Add(attendInfo);
		}
	}

	/// <summary>
	/// Keyed by the first column, chapterNum, which StageTable rows refer to; a repeated chapterNum
	/// makes Add throw.
	/// </summary>
	void LoadChapterInfo() 
	{ 
		m_chapterInfo.Clear();

		string fileName = "ChapterInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVChapterInfo chapterInfo = new CSVChapterInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			chapterInfo.chapterNum = int.Parse(context[idx]);
			idx++;

			chapterInfo.name = context[idx];
			idx++;

			chapterInfo.level = int.Parse(context[idx]);
			idx++;

			chapterInfo.chapterNo = int.Parse(context[idx]);
			idx++;

			chapterInfo.blockBg = context[idx];
			idx++;

			chapterInfo.blockIcon = context[idx];
			idx++;

			chapterInfo.blockIconTextKey = int.Parse(context[idx]);
			idx++;

			chapterInfo.blockTextKey = int.Parse(context[idx]);
			idx++;

			chapterInfo.gameBgAtlasIdx = int.Parse(context[idx]);
			idx++;

			chapterInfo.gameBgSpriteName = context[idx];
			idx++;

			chapterInfo.chapterBgCount = int.Parse(context[idx]);
			idx++;

			m_chapterInfo.Add(chapterInfo.chapterNum, chapterInfo);
		}
	}

	/// <summary>
	/// Each row is stageNum, gameTurn, and two floats for length and angle.
	/// </summary>
	void LoadStageTutorialInfo() 
	{
		m_stageTutorialInfo.Clear();

		string fileName = "StageTutorialInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVStageTutorialInfo stageTutoInfo = new CSVStageTutorialInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			stageTutoInfo.stageNum = int.Parse(context[idx]);
			idx++;

			stageTutoInfo.gameTurn = int.Parse(context[idx]);
			idx++;

			stageTutoInfo.length = float.Parse(context[idx]);
			idx++;

			stageTutoInfo.angle = float.Parse(context[idx]);
			idx++;

			// No grouping here; GetStageTutorialInfo scans this list by stageNum.
			m_stageTutorialInfo.Add(stageTutoInfo);
		}
	}

	/// <summary>
	/// Each row pairs a boxDestroyMin threshold with a multiplePercent, kept in file order.
	/// </summary>
	void LoadGamePointMultiTable() 
	{
		m_gamePointMultiTable.Clear();

		string fileName = "GamePointMultiTable";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVGamePointMultiTable gamePointMultiTable = new CSVGamePointMultiTable();
			string[] context = csv.Data[i];

			int idx = 0;
			gamePointMultiTable.boxDestroyMin = int.Parse(context[idx]);
			idx++;

			gamePointMultiTable.multiplePercent = int.Parse(context[idx]);
			idx++;

			m_gamePointMultiTable.Add(gamePointMultiTable);
		}
	}

	/// <summary>
	/// Keyed by effect key; GetEffectPrefab casts an EffectType to int to look rows up here.
	/// </summary>
	void LoadEffectInfo()
	{ 
		m_effectInfo.Clear();

		string fileName = "EffectInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVEffectInfo effectInfo = new CSVEffectInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			effectInfo.key = int.Parse(context[idx]);
			idx++;

			effectInfo.name = context[idx];
			idx++;

			effectInfo.prefabName = context[idx];
			idx++;

			// An empty prefab name skips the check.
			if (effectInfo.prefabName.Length > 0)
			{
				string prefabName = "Prefabs/" + effectInfo.prefabName;
				// The prefab is loaded only to confirm it exists; the result is not stored on
				// effectInfo here.
				GameObject obj = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
				if (obj == null)
				{
					Debug.LogError("[CSV] LoadBlockInfo, invaild prefab : " + prefabName);
				}
			}

			// On a duplicate key the first row wins and the later one is logged.
			if (m_effectInfo.ContainsKey(effectInfo.key) == true)
			{
				Debug.LogError("[CSV] LoadEffectInfo, duplicate block name(" + effectInfo.key + ", " + effectInfo.name + ")");
			}
			else
			{
				m_effectInfo.Add(effectInfo.key, effectInfo);
			}
		}
	}

	/// <summary>
	/// Reads key, name, type, param and two store key strings into a list with no duplicate check.
	/// </summary>
	void LoadAchievementInfo() 
	{ 
		m_achiInfo.Clear();

		string fileName = "AchievementInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVAchievementInfo achiInfo = new CSVAchievementInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			achiInfo.key = int.Parse(context[idx]);
			idx++;

			achiInfo.name = context[idx];
			idx++;

			achiInfo.achiType = int.Parse(context[idx]);
			idx++;

			achiInfo.param = int.Parse(context[idx]);
			idx++;

			achiInfo.googleKey = context[idx];
			idx++;

			achiInfo.iosKey = context[idx];
			idx++;

			m_achiInfo.Add(achiInfo);
		}
	}

	/// <summary>
	/// Reads key, name and two cash prices into a list in file order.
	/// </summary>
	void LoadInGameContinueInfo()
	{ 
		m_inGameContinueInfo.Clear();

		string fileName = "InGameContinueInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVInGameContinueInfo continueInfo = new CSVInGameContinueInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			continueInfo.key = int.Parse(context[idx]);
			idx++;

			continueInfo.name = context[idx];
			idx++;

			continueInfo.priceCash = int.Parse(context[idx]);
			idx++;

			continueInfo.priceCashOrigin = int.Parse(context[idx]);
			idx++;

			m_inGameContinueInfo.Add(continueInfo);
		}
	}

	/// <summary>
	/// Reads fixed columns, then one param column per BlockParamType, and fills both the key map
	/// and the per-type groups.
	/// </summary>
	void LoadBlockInfo() 
	{ 
		m_blockInfo.Clear();
		// The group map is cleared with the key map so the two stay in step.
		m_blockGroup.Clear();

		string fileName = "BlockInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVBlockInfo blockInfo = new CSVBlockInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			blockInfo.key = int.Parse(context[idx]);
			idx++;

			blockInfo.name = context[idx];
			idx++;

			blockInfo.blockType = int.Parse(context[idx]);
			idx++;

			blockInfo.demolitionManType = int.Parse(context[idx]);
			idx++;

			blockInfo.blockIndex = int.Parse(context[idx]);
			idx++;

			blockInfo.prefabName = context[idx];
			idx++;

			if (blockInfo.prefabName.Length > 0)
			{
				string prefabName = "Prefabs/" + blockInfo.prefabName;
				GameObject obj = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
				if (obj == null)
				{
					Debug.LogError("[CSV] LoadBlockInfo, invaild prefab : " + prefabName);
				}
			}

			// Reads exactly BlockParamType.ENUM_COUNT more columns; adding a param type needs a
			// matching column in the file.
			for (int j = 0; j < (int)Const.BlockParamType.ENUM_COUNT; ++j)
			{
				blockInfo.param[j].Data = int.Parse(context[idx]);
				idx++;
			}

			// A duplicate key is logged and skipped in both maps, so every grouped block is also
			// in m_blockInfo.
			if (m_blockInfo.ContainsKey(blockInfo.key) == true)
			{
				Debug.LogError("[CSV] LoadBlockInfo, duplicate block name(" + blockInfo.key + ", " + blockInfo.name + ")");
			}
			else
			{
				m_blockInfo.Add(blockInfo.key, blockInfo);

				// The raw int is cast to BlockType; unknown values still form their own group. A
				// group is only created together with its first block, so no group is empty.
				List<CSVBlockInfo> blockGroup = null;
				if (m_blockGroup.TryGetValue((Const.BlockType)blockInfo.blockType, out blockGroup) == true)
				{
					blockGroup.Add(blockInfo);
				}
				else
				{
					blockGroup = new List<CSVBlockInfo>();
					blockGroup.Add(blockInfo);
					m_blockGroup.Add((Const.BlockType)blockInfo.blockType, blockGroup);
				}
			}
		}
	}

	/// <summary>
	/// Loads each clip from Resources at the path given in the sixth column.
	/// </summary>
	void LoadSoundInfo() 
	{ 
		m_soundInfo.Clear();

		string fileName = "SoundInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVSoundInfo soundInfo = new CSVSoundInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			soundInfo.key = int.Parse(context[idx]);
			idx++;

			soundInfo.name = context[idx];
			idx++;

			soundInfo.volume = float.Parse(context[idx]);
			idx++;

			soundInfo.loop = int.Parse(context[idx]) == 1;
			idx++;

			soundInfo.maxCount = int.Parse(context[idx]);
			idx++;

			string clipStr = context[idx];
			idx++;

			// A missing clip is logged, but the row is still added with a null clip.
			soundInfo.clip = Resources.Load(clipStr, typeof(AudioClip)) as AudioClip;
			if (soundInfo.clip == null)
			{
				Debug.LogError("[CSV] Invalid AudioClip : " + clipStr);
			}

			// On a duplicate key the first row wins and the later one is logged.
			if (m_soundInfo.ContainsKey(soundInfo.key) == true)
			{
				Debug.LogError("[CSV] LoadskillInfo, duplicate block name(" + soundInfo.key + ", " + soundInfo.name + ")");
			}
			else
			{
				m_soundInfo.Add(soundInfo.key, soundInfo);
			}
		}
	}

	/// <summary>
	/// Accepts only rows whose key equals GetKey(skillType, level), then stamps each accepted row
	/// with the highest level seen for its skill type.
	/// </summary>
	void LoadSkillLevelInfo() 
	{ 
		m_skillLevelInfo.Clear();

		string filePath = "SkillLevelInfo";
		CSVFile csv = LoadCSVFile(filePath);

		// Tracks the highest accepted level per skillType for the second pass.
		Dictionary<int, int> maxLevelTable = new Dictionary<int, int>();

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVSkillLevelInfo skillLevelInfo = new CSVSkillLevelInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			skillLevelInfo.key = int.Parse(context[idx]);
			idx++;

			skillLevelInfo.name = context[idx];
			idx++;

			skillLevelInfo.skillType = int.Parse(context[idx]);
			idx++;

			skillLevelInfo.level = int.Parse(context[idx]);
			idx++;

			skillLevelInfo.param[(int)Const.SkillParamIndex.PARAM00].Data = int.Parse(context[idx]);
			idx++;

			skillLevelInfo.param[(int)Const.SkillParamIndex.PARAM01].Data = int.Parse(context[idx]);
			idx++;

			skillLevelInfo.param[(int)Const.SkillParamIndex.PARAM02].Data = int.Parse(context[idx]);
			idx++;

			skillLevelInfo.param[(int)Const.SkillParamIndex.PARAM03].Data = int.Parse(context[idx]);
			idx++;

			// A duplicate key is checked first, then the key formula; a row failing either is
			// logged and dropped and does not affect maxLevelTable.
			if (m_skillLevelInfo.ContainsKey(skillLevelInfo.key) == true)
			{
				Debug.LogError(string.Format("[CSV] LoadskillLevelInfo, duplicate block name({0}, {1})", skillLevelInfo.key, skillLevelInfo.name));
			}
			else if (skillLevelInfo.key != CSVSkillLevelInfo.GetKey(skillLevelInfo.skillType, skillLevelInfo.level))
			{
				Debug.LogError(string.Format("[CSV] LoadskillLevelInfo, Error Key, SkillType, Level {0}/{1}", skillLevelInfo.key, CSVSkillLevelInfo.GetKey(skillLevelInfo.skillType, skillLevelInfo.level)));
			}
			else
			{
				m_skillLevelInfo.Add(skillLevelInfo.key, skillLevelInfo);

				// Example: accepted rows for skill type 3 at levels 1, 2 and 5 leave 5 in the
				// table.
				int maxLevel = 0;
				if (maxLevelTable.TryGetValue(skillLevelInfo.skillType, out maxLevel) == true)
				{
					if (skillLevelInfo.level > maxLevel)
					{
						maxLevelTable[skillLevelInfo.skillType] = skillLevelInfo.level;
					}
				}
				else
				{
					maxLevelTable.Add(skillLevelInfo.skillType, skillLevelInfo.level);
				}
			}
		}

		// 각 레벨에 최고 레벨을 기록한다.
		var enumerator = m_skillLevelInfo.GetEnumerator();
		while(enumerator.MoveNext())
		{
			var skillLevelInfo = enumerator.Current.Value;

			int maxLevel = 0;
			// Every accepted row added an entry for its skillType, so this lookup finds one for
			// each row.
			if (maxLevelTable.TryGetValue(skillLevelInfo.skillType, out maxLevel) == true)
			{
				skillLevelInfo.levelMax = maxLevel;
			}
		}
	}

	/// <summary>
	/// Reads 12 columns per skill and files each under its key and its grade.
	/// </summary>
	void LoadSkillInfo() 
	{ 
		m_skillInfo.Clear();
		// Rebuilds one empty list per grade so grade values can be used as indexes below.
		m_skillInfoInSkillGrade.Clear();
		for (int i = 0; i < (int)Const.SkillGrade.ENUM_COUNT; ++i)
		{
			m_skillInfoInSkillGrade.Add(new List<CSVSkillInfo>());
		}

		string filePath = "SkillInfo";
		CSVFile csv = LoadCSVFile(filePath);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVSkillInfo skillInfo = new CSVSkillInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			skillInfo.key = int.Parse(context[idx]);
			idx++;

			skillInfo.name = context[idx];
			idx++;

			skillInfo.skillType = int.Parse(context[idx]);
			idx++;

			skillInfo.grade = int.Parse(context[idx]);
			idx++;

			skillInfo.specialType = int.Parse(context[idx]);
			idx++;

			skillInfo.shopOrder = int.Parse(context[idx]);
			idx++;

			skillInfo.nameKey = int.Parse(context[idx]);
			idx++;

			skillInfo.statKey = int.Parse(context[idx]);
			idx++;

			skillInfo.iconAtlasIdx = int.Parse(context[idx]);
			idx++;

			skillInfo.iconName = context[idx];
			idx++;

			skillInfo.previewURL = context[idx];
			idx++;

			skillInfo.previewURLChina = context[idx];
			idx++;

			// Called while m_skillLevelInfo is already filled, because Load runs
			// LoadSkillLevelInfo first.
			skillInfo.LoadLevelInfo();

			m_skillInfo.Add(skillInfo.key, skillInfo);
			// grade is used as a list index; a value outside 0 to SkillGrade.ENUM_COUNT-1 throws
			// after the skill has already gone into m_skillInfo.
			m_skillInfoInSkillGrade[skillInfo.grade].Add(skillInfo);
		}
	}

	/// <summary>
	/// Reads fixed columns, then AISkillNum groups of skillId, level and lineY, then an enable
	/// flag; only enabled rows are kept.
	/// </summary>
	void LoadAILevelInfo() 
	{ 
		m_aiLevelInfo.Clear();

		string fileName = "AILevelInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVAILevelInfo aiLevelInfo = new CSVAILevelInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			aiLevelInfo.key = int.Parse(context[idx]);
			idx++;

			aiLevelInfo.name = context[idx];
			idx++;

			aiLevelInfo.eloNumMin = int.Parse(context[idx]);
			idx++;

			aiLevelInfo.eloNumMax = int.Parse(context[idx]);
			idx++;

			aiLevelInfo.addBall = int.Parse(context[idx]);
			idx++;

			aiLevelInfo.selectBallPercent = int.Parse(context[idx]);
			idx++;

			// Cleared so skillList ends up with exactly AISkillNum entries, which CheckCSV indexes
			// directly.
			aiLevelInfo.skillList.Clear();

			// Each skill takes three columns, so the file needs 3 * AISkillNum columns here.
			for (int j = 0; j < Const.AISkillNum; ++j)
			{
				AISkillInfo aiSkill = new AISkillInfo();
				aiSkill.skillId = int.Parse(context[idx]);
				idx++;

				aiSkill.level = int.Parse(context[idx]);
				idx++;

				aiSkill.lineY = int.Parse(context[idx]);
				idx++;

				aiLevelInfo.skillList.Add(aiSkill);

				bool isSpecialSkill = false;
				CSVSkillInfo csvSkillInfo = null;
				// Reads through Inst, so this needs LoadSkillInfo to have run on the same instance
				// first.
				if (CSVManager.Inst.skillInfo.TryGetValue(aiSkill.skillId, out csvSkillInfo) == true)
				{
					if (csvSkillInfo.specialType == (int)Const.SKILL_SPECIALTYPE.CHANGE_BALL_POS ||
						csvSkillInfo.specialType == (int)Const.SKILL_SPECIALTYPE.FEVER)
					{
						isSpecialSkill = true;
					}
				}

				// Skills whose special type is CHANGE_BALL_POS or FEVER go only into skillList;
				// all others, including skill ids not found in skillInfo, also go into
				// skillListNoInteractive.
				if (isSpecialSkill == false)
				{
					aiLevelInfo.skillListNoInteractive.Add(aiSkill);
				}
			}

			aiLevelInfo.enable = int.Parse(context[idx]) == 1;
			idx++;


			// Disabled rows are parsed in full and then dropped, so they never reach m_aiLevelInfo
			// or CheckCSV; a repeated enabled key makes Add throw.
			if (aiLevelInfo.enable == false) continue;

			m_aiLevelInfo.Add(aiLevelInfo.key, aiLevelInfo);
		}
	}

	/// <summary>
	/// Reads every name into m_aiName and copies the "cn" rows into m_aiNameChina.
	/// </summary>
	void LoadAIName() 
	{ 
		m_aiName.Clear();
		m_aiNameChina.Clear();

		string fileName = "AIName";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVAIName aiName = new CSVAIName();
			string[] context = csv.Data[i];

			int idx = 0;
			aiName.key = int.Parse(context[idx]);
			idx++;

			aiName.name = context[idx];
			idx++;

			aiName.nickNameKey = int.Parse(context[idx]);
			idx++;

			aiName.countryCode = context[idx];
			idx++;

			m_aiName.Add(aiName);

			// Exact, case-sensitive match; other spellings of the code stay only in the main list.
			if (aiName.countryCode == "cn")
			{
				m_aiNameChina.Add(aiName);
			}
		}
	}

	/// <summary>
	/// Keyed by ball key; speed is a float, size and rotation are ints; a repeated key makes Add
	/// throw.
	/// </summary>
	void LoadBallInfo() 
	{ 
		m_ballInfo.Clear();

		string fileName = "BallInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVBallInfo ballInfo = new CSVBallInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			ballInfo.key = int.Parse(context[idx]);
			idx++;

			ballInfo.name = context[idx];
			idx++;

			ballInfo.speed = float.Parse(context[idx]);
			idx++;

			ballInfo.size = int.Parse(context[idx]);
			idx++;

			ballInfo.rotation = int.Parse(context[idx]);
			idx++;

			ballInfo.ballSpriteName = context[idx];
			idx++;

			m_ballInfo.Add(ballInfo.key, ballInfo);
		}
	}

	/// <summary>
	/// Reads 21 columns per product: won prices as ints, dollar and China prices as floats, then
	/// sprite names, a name key and two store product ids.
	/// </summary>
	void LoadInAppPurchaseInfo() 
	{ 
		m_inAppPurchaseInfo.Clear();

		string filePath = "InAppPurchaseInfo";
		CSVFile csv = LoadCSVFile(filePath);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVInAppPurchaseInfo inAppPurchaseInfo = new CSVInAppPurchaseInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			inAppPurchaseInfo.key = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.name = context[idx];
			idx++;

			inAppPurchaseInfo.itemCategory = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.itemIdx = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.shopOrder = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.count = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.originCount = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.salePlusPercent = int.Parse(context[idx]);
			idx++;

			// Only 1 means shown in the shop.
			inAppPurchaseInfo.showShop = int.Parse(context[idx]) == 1;
			idx++;

			inAppPurchaseInfo.priceWon = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.originPriceWon = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.priceDollar = float.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.originPriceDollar = float.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.priceChina = float.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.originPriceChina = float.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.priceCash = int.Parse(context[idx]);
			idx++;

			inAppPurchaseInfo.spriteName = context[idx]; 
			idx++;

			inAppPurchaseInfo.spriteGlowName = context[idx]; 
			idx++;

			inAppPurchaseInfo.nameKey = int.Parse(context[idx]); 
			idx++;

			inAppPurchaseInfo.googleKey = context[idx];
			idx++;

			inAppPurchaseInfo.iOSKey = context[idx];
			idx++;

			// On a duplicate key the first row wins and the later one is logged.
			if (m_inAppPurchaseInfo.ContainsKey(inAppPurchaseInfo.key) == true)
			{
				Debug.LogError("[CSV] LoadInAppPurcahseInfo, duplicate block name(" + inAppPurchaseInfo.key + ", " + inAppPurchaseInfo.name + ")");
			}
			else
			{
				m_inAppPurchaseInfo.Add(inAppPurchaseInfo.key, inAppPurchaseInfo);
			}
		}
	}

	/// <summary>
	/// Reads nine columns per count item into a list in file order; showShop is true only for 1.
	/// </summary>
	void LoadCountItemInfo() 
	{ 
		m_countItemInfo.Clear();

		string fileName = "CountItemInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVCountItemInfo countItemInfo = new CSVCountItemInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			countItemInfo.key = int.Parse(context[idx]);
			idx++;

			countItemInfo.name = context[idx];
			idx++;

			countItemInfo.type = int.Parse(context[idx]);
			idx++;

			countItemInfo.shopOrder = int.Parse(context[idx]);
			idx++;

			countItemInfo.count = int.Parse(context[idx]);
			idx++;

			countItemInfo.showShop = int.Parse(context[idx]) == 1;
			idx++;

			countItemInfo.priceCash = int.Parse(context[idx]);
			idx++;

			countItemInfo.originPriceCash = int.Parse(context[idx]);
			idx++;

			countItemInfo.salePriceCashPercent = int.Parse(context[idx]);
			idx++;

			m_countItemInfo.Add(countItemInfo);
		}
	}

	/// <summary>
	/// Groups rows by type; the list order is the file order and must rise by combo for
	/// GetComboToBlockCount.
	/// </summary>
	void LoadComboBlockInfo() 
	{
		m_comboBlockInfo.Clear();

		string fileName = "ComboBlockInfo";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVComboBlockInfo comboBlockInfo = new CSVComboBlockInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			comboBlockInfo.key = int.Parse(context[idx]);
			idx++;

			comboBlockInfo.name = context[idx];
			idx++;

			comboBlockInfo.type = int.Parse(context[idx]);
			idx++;

			comboBlockInfo.combo = int.Parse(context[idx]);
			idx++;

			comboBlockInfo.blockCount = int.Parse(context[idx]);
			idx++;

			// Creates the type's list on first sight, then appends, so each list keeps file order.
			List<CSVComboBlockInfo> list;
			if (!m_comboBlockInfo.TryGetValue(comboBlockInfo.type, out list))
			{
				list = new List<CSVComboBlockInfo>();
				m_comboBlockInfo.Add(comboBlockInfo.type, list);
			}
			list.Add(comboBlockInfo);
		}
	}

	/// <summary>
	/// Groups package contents under the purchase key they belong to; one purchase may have many
	/// rows.
	/// </summary>
	void LoadPackageInfo() 
	{ 
		m_packageInfo.Clear();

		string filePath = "PackageInfo";
		CSVFile csv = LoadCSVFile(filePath);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVPackageInfo packageInfo = new CSVPackageInfo();
			string[] context = csv.Data[i];

			int idx = 0;
			packageInfo.key = int.Parse(context[idx]);
			idx++;

			packageInfo.name = context[idx];
			idx++;

			packageInfo.inAppPurchaseKey = int.Parse(context[idx]);
			idx++;

			packageInfo.itemCategory = int.Parse(context[idx]);
			idx++;

			packageInfo.itemIdx = int.Parse(context[idx]);
			idx++;

			packageInfo.count = int.Parse(context[idx]);
			idx++;

			List<CSVPackageInfo> packages;
			if (m_packageInfo.TryGetValue(packageInfo.inAppPurchaseKey, out packages))
			{
				packages.Add(packageInfo);
			}
			else
			{
				packages = new List<CSVPackageInfo>();
				packages.Add(packageInfo);
				m_packageInfo.Add(packageInfo.inAppPurchaseKey, packages);
			}
		}
	}

	/// <summary>
	/// Reads stage rows, derives gameTurnMin, gameTurnMax and blockCount for each, and files it by
	/// stage number and by chapter.
	/// </summary>
	void LoadStageTable()
	{ 
		m_stageTable.Clear();
		m_stageTableGroup.Clear();

		string fileName = "StageTable";
		CSVFile csv = LoadCSVFile(fileName);

		// Reset before the loop so the max is recomputed from this load only.
		m_stageNumMax = 0;

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVStageTable stageTable = new CSVStageTable();
			string[] context = csv.Data[i];

			int idx = 0;
			stageTable.stageNum = int.Parse(context[idx]);
			idx++;

			stageTable.chapterNum = int.Parse(context[idx]);
			idx++;

			stageTable.chapterStageNum = int.Parse(context[idx]);
			idx++;

			stageTable.blackOut = int.Parse(context[idx]);
			idx++;

			stageTable.combo = int.Parse(context[idx]);
			idx++;

			// One percent column per GamePoint value.
			for (int j = 0; j < (int)Const.GamePoint.ENUM_COUNT; ++j)
			{
				stageTable.gamePointPercent[j].Data = int.Parse(context[idx]);
				idx++;
			}

			stageTable.guideBallCollisionCount = int.Parse(context[idx]);
			idx++;

			stageTable.fixedTable = int.Parse(context[idx]);
			idx++;

			stageTable.rowCnt = int.Parse(context[idx]);
			idx++;

			stageTable.ballCnt = int.Parse(context[idx]);
			idx++;

			stageTable.durationNum = int.Parse(context[idx]);
			idx++;

			stageTable.box = int.Parse(context[idx]);
			idx++;

			stageTable.blank = int.Parse(context[idx]);
			idx++;

			stageTable.triangle = int.Parse(context[idx]);
			idx++;

			stageTable.item = int.Parse(context[idx]);
			idx++;

			stageTable.coin = int.Parse(context[idx]);
			idx++;

			stageTable.boxDouble = int.Parse(context[idx]);
			idx++;

			stageTable.boxDoublepointfive = int.Parse(context[idx]);
			idx++;

			stageTable.boxHalf = int.Parse(context[idx]);
			idx++;

			stageTable.firstRowCnt = int.Parse(context[idx]);
			idx++;

			stageTable.turnRowCnt = int.Parse(context[idx]);
			idx++;

			stageTable.durationOpt = int.Parse(context[idx]);
			idx++;

			// Each special slot takes three columns: block key, duration and count.
			for (int gi = 0; gi < Const.GAME_BLOCK_SPECIAL_ARRAY_SIZE; gi++)
			{
				stageTable.block_special[gi].blockKey = int.Parse(context[idx]);
				idx++;

				stageTable.block_special[gi].blockDuration = int.Parse(context[idx]);
				idx++;

				stageTable.block_special[gi].blockCount = int.Parse(context[idx]);
				idx++;
			}

			int row_cnt = stageTable.rowCnt;
			int first_row_cnt = stageTable.firstRowCnt;
			int turn_row_cnt = stageTable.turnRowCnt;

			// (x + t - 1) / t is ceiling division for non-negative x. Example: rowCnt 20,
			// firstRowCnt 5, turnRowCnt 3 gives 1 + 17 / 3 = 6. A turnRowCnt of 0 throws
			// DivideByZeroException.
			stageTable.gameTurnMin = 1 + ((row_cnt - first_row_cnt + turn_row_cnt - 1) / turn_row_cnt);
			// Same ceiling pattern with 7 added to the rows; for the example above, (7 + 15 + 2) /
			// 3 = 8.
			stageTable.gameTurnMax = ((7 + row_cnt - first_row_cnt + turn_row_cnt - 1) / turn_row_cnt);

			// blank, item and coin are not part of the total. Example: box 10 and triangle 2 with
			// the other box kinds at 0 start the sum at 12.
			int blockCountTot = 0;
			blockCountTot += stageTable.box;
			blockCountTot += stageTable.triangle;
			blockCountTot += stageTable.boxDouble;
			blockCountTot += stageTable.boxDoublepointfive;
			blockCountTot += stageTable.boxHalf;

			// Continuing the example, one special slot with count 3 whose block passes
			// IsEnableBoxCount brings blockCount to 15.
			for(int gi = 0; gi < Const.GAME_BLOCK_SPECIAL_ARRAY_SIZE; gi++)
            {
				// A key of 0 marks an unused slot and is skipped quietly; unknown keys are logged
				// and skipped.
				if(stageTable.block_special[gi].blockKey == 0)
                {
					continue;
                }
				CSVBlockInfo blockInfo;
				if( m_blockInfo.TryGetValue(stageTable.block_special[gi].blockKey, out blockInfo) == false )
                {
					Debug.LogError("[StageTable] Invalid BlockSpecial["+ gi + "].blockKey:" + stageTable.block_special[gi].blockKey + " in CSVBlockInfo");
					continue;
                }

				if(Const.Inst.IsEnableBoxCount(blockInfo))
					blockCountTot += stageTable.block_special[gi].blockCount;
			}
			stageTable.blockCount = blockCountTot;

			// A repeated stageNum makes Add throw and stops the load.
			m_stageTable.Add(stageTable.stageNum, stageTable);

			// Chapter lists are created on first use, so each list keeps the stages of its chapter
			// in file order.
			List<CSVStageTable> stageTableGroup = null;
			if (m_stageTableGroup.TryGetValue(stageTable.chapterNum,out stageTableGroup) == false)
			{
				stageTableGroup = new List<CSVStageTable>();
				m_stageTableGroup.Add(stageTable.chapterNum, stageTableGroup);
			}
			stageTableGroup.Add(stageTable);

			if (m_stageNumMax < stageTable.stageNum)
			{
				m_stageNumMax = stageTable.stageNum;
			}
		}
	}

	/// <summary>
	/// Groups PVP stage rows by slotType and logs any slotType outside the accepted set.
	/// </summary>
	void LoadStagePVPTable()
	{ 
		m_stagePVPTable.Clear();

		string fileName = "StagePVPTable";
		CSVFile csv = LoadCSVFile(fileName);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			CSVStagePVPTable stagePVPTable = new CSVStagePVPTable();
			string[] context = csv.Data[i];

			int idx = 0;
			stagePVPTable.key = int.Parse(context[idx]);
			idx++;

			stagePVPTable.slotType = int.Parse(context[idx]);
			idx++;

			stagePVPTable.rowCnt = int.Parse(context[idx]);
			idx++;

			stagePVPTable.ballCnt = int.Parse(context[idx]);
			idx++;

			stagePVPTable.durationNum = int.Parse(context[idx]);
			idx++;

			stagePVPTable.box = int.Parse(context[idx]);
			idx++;

			stagePVPTable.blank = int.Parse(context[idx]);
			idx++;

			stagePVPTable.triangle = int.Parse(context[idx]);
			idx++;

			stagePVPTable.item = int.Parse(context[idx]);
			idx++;

			stagePVPTable.coin = int.Parse(context[idx]);
			idx++;

			stagePVPTable.boxDouble = int.Parse(context[idx]);
			idx++;

			stagePVPTable.boxDoublepointfive = int.Parse(context[idx]);
			idx++;

			stagePVPTable.boxHalf = int.Parse(context[idx]);
			idx++;

			for (int j = 0; j < CSVStagePVPTable.BlockSpecialSize; j++)
			{
				stagePVPTable.block_special[j].blockKey = int.Parse(context[idx]);
				idx++;
				stagePVPTable.block_special[j].blockCount = int.Parse(context[idx]);
				idx++;
			}

			// Rows are stored before validation, so a row with an invalid slotType is still kept
			// under that key.
			List<CSVStagePVPTable> csvGamePVPList;
			if (m_stagePVPTable.TryGetValue(stagePVPTable.slotType,out csvGamePVPList) == true)
			{
				csvGamePVPList.Add(stagePVPTable);
			}
			else
			{
				csvGamePVPList = new List<CSVStagePVPTable>();
				csvGamePVPList.Add(stagePVPTable);
				m_stagePVPTable.Add(stagePVPTable.slotType, csvGamePVPList);
			}

			// Accepted values are 0 to SlotType.Max-1 and the two dummy event slots; anything else
			// reaches the log below.
			if (stagePVPTable.slotType >= 0 && stagePVPTable.slotType < (int)GameSlotType.SlotType.Max)
				continue;
			if (stagePVPTable.slotType == (int)Const.EventSlotType.SLOT_DUMMY_NORMAL)
				continue;
			if (stagePVPTable.slotType == (int)Const.EventSlotType.SLOT_DUMMY_STAGE)
				continue;

			Debug.LogError("[CSV] LoadStagePVPTable Invalid SlotType : " + stagePVPTable.slotType);
		}
	}

	/// <summary>
	/// Each row fills one row of a stage's fixed layout with either block keys or box durations,
	/// depending on its type column.
	/// </summary>
	void LoadStageFixedTable()
	{ 
		m_stageFixedTable.Clear();

		string filePath = "StageFixedTable";
		CSVFile csv = LoadCSVFile(filePath);

		int dataCount = csv.Data.Count;
		for (int i = 0; i < dataCount; i++)
		{
			string[] context = csv.Data[i];

			int idx = 0;

			int stageNum = int.Parse(context[idx]);
			idx++;

			int rowIdx = int.Parse(context[idx]);
			idx++;

			int type = int.Parse(context[idx]);
			idx++;

			// Both arrays start at zero, and only the one matching the type is filled.
			int[] boxDurationArray = new int[(int)Const.GameRowBlockNum.ENUM_COUNT];
			int[] blockKeyArray = new int[(int)Const.GameRowBlockNum.ENUM_COUNT];

			// The first switch parses the values and the second stores them, so the table and row
			// entries are made between the two.
			switch (type)
			{
			case (int)Const.FixedTableType.TYPE_KEY:
				for (int j = 0; j < (int)Const.GameRowBlockNum.ENUM_COUNT; ++j)
				{
					blockKeyArray[j] = int.Parse(context[idx]);
					idx++;
				}
				break;
			case (int)Const.FixedTableType.TYPE_DURATION:
				for (int j = 0; j < (int)Const.GameRowBlockNum.ENUM_COUNT; ++j)
				{
					boxDurationArray[j] = int.Parse(context[idx]);
					idx++;
				}
				break;
			// An unknown type is logged here and again in the second switch, yet the stage and row
			// entries below are still created with nothing written into them.
			default:
				Debug.LogError("[StageFixedTable] Invalid Type : " + type);
				break;
			}

			// A TYPE_KEY row and a TYPE_DURATION row with the same stageNum and rowIdx share one
			// StageRow array, each filling its own field.
			CSVStageFixedTable table = null;
			if (m_stageFixedTable.TryGetValue(stageNum,out table) == false)
			{
				table = new CSVStageFixedTable();
				table.stageNum = stageNum;
				m_stageFixedTable.Add(stageNum, table);
			}

			// The cell array is created on the first row seen for this rowIdx, sized to
			// GameRowBlockNum.ENUM_COUNT.
			CSVStageFixedTable.StageRow[] stageRowArray = null;
			if (table.rows.TryGetValue(rowIdx,out stageRowArray) == false)
			{
				stageRowArray = new CSVStageFixedTable.StageRow[(int)Const.GameRowBlockNum.ENUM_COUNT];
				for (int j = 0; j < stageRowArray.Length; j++)
				{
					stageRowArray[j] = new CSVStageFixedTable.StageRow();
				}
				table.rows.Add(rowIdx, stageRowArray);
			}

			switch (type)
			{
			case (int)Const.FixedTableType.TYPE_KEY:
				for (int j = 0; j < (int)Const.GameRowBlockNum.ENUM_COUNT; ++j)
				{
					stageRowArray[j].blockKey = blockKeyArray[j];
					
					// blockCount grows once per cell whose key is a known block passing
					// IsEnableBoxCount; a second TYPE_KEY row for the same row overwrites the keys
					// but adds to the count again.
					CSVBlockInfo csvBlockInfo;
					if( m_blockInfo.TryGetValue(stageRowArray[j].blockKey, out csvBlockInfo) == true &&
						Const.Inst.IsEnableBoxCount(csvBlockInfo) == true )
                    {
						table.blockCount++;
					}
				}
				break;
			case (int)Const.FixedTableType.TYPE_DURATION:
				for (int j = 0; j < (int)Const.GameRowBlockNum.ENUM_COUNT; ++j)
				{
					stageRowArray[j].boxDuration = boxDurationArray[j];
				}
				break;
			default:
				Debug.LogError("[StageFixedTable] Invalid Type : " + type);
				break;
			}
		}
	}

	/// <summary>
	/// Returns a random block of the type, or null with a log when the type has no group.
	/// </summary>
	public CSVBlockInfo GetBlockInfoRandom(Const.BlockType blockType)
	{
		List<CSVBlockInfo> blockGroup = null;
		if (m_blockGroup.TryGetValue(blockType, out blockGroup) == true)
		{
			// The int overload of Random.Range excludes the maximum, so the index runs 0 to
			// Count-1; groups are never empty.
			int randomIdx = UnityEngine.Random.Range(0, blockGroup.Count);
			return blockGroup[randomIdx];
		}
		else
		{
			Debug.LogError("[CSV] GetBlockInfoRandom, invalid BlockType : " + blockType);
		}

		return null;
	}

	/// <summary>
	/// A missing key is logged and returns 0, so callers cannot tell it from a stored 0.
	/// </summary>
	public float GetSystemValue(CSVSystemValue.Key key)
	{
		CSVSystemValue systemValue;
		if (m_systemValue.TryGetValue((int)key, out systemValue) == true)
		{
			return systemValue.value;
		}
		else
		{
			Debug.LogError("[CSVManager] GetSystemValue Invalid Key : " + key);
		}

		return 0.0f;
	}

	/// <summary>
	/// Cross-checks loaded tables and logs every mismatch; it changes no data.
	/// </summary>
	void CheckCSV()
	{
		// Each enabled AI level must name AISkillNum skill ids that exist in skillInfo.
		var aiLevelIter = m_aiLevelInfo.GetEnumerator();
		while (aiLevelIter.MoveNext())
		{
			CSVAILevelInfo aiLevel = aiLevelIter.Current.Value;
			for (int i = 0; i < Const.AISkillNum; ++i)
			{
				int skillId = aiLevel.skillList[i].skillId;
				if (CSVManager.Inst.skillInfo.ContainsKey(skillId) == false)
				{
					Debug.LogError(string.Format("[CSVAISkillInfo] Key:{0} Inalid Skill, SkillList[{1}], SkillId:{2}", aiLevelIter.Current.Key, i, skillId));
				}
			}
		}

		// For each skill: the icon atlas index must fall inside AtlasManager.Inst.skillIcons, and
		// a level-1 row must exist.
		var skillIter = m_skillInfo.GetEnumerator();
		while (skillIter.MoveNext())
		{
			CSVSkillInfo skillInfo = skillIter.Current.Value;
			if (skillInfo.iconAtlasIdx < 0 ||
				skillInfo.iconAtlasIdx >= AtlasManager.Inst.skillIcons.Length)
			{
				Debug.LogError(string.Format("[CSV] Invalid CSVSkillInfo key:{0} IconAtlasIdx:{1}/{2}", skillInfo.key, skillInfo.iconAtlasIdx, AtlasManager.Inst.skillIcons.Length));
				continue;
			}

			CSVSkillLevelInfo csvSkillLevelInfoMin;
			// levelMax comes from the level-1 row, so that row anchors the range checked below.
			int key = CSVSkillLevelInfo.GetKey(skillInfo.skillType, 1);
			if (CSVManager.Inst.skillLevelInfo.TryGetValue(key, out csvSkillLevelInfoMin) == false)
			{
				Debug.LogError(string.Format("[CSV] Invalid CSVSkillLevelInfo key:{0} (SkillType:{1} Level:{2})", key, skillInfo.skillType, 1));
				continue;
			}

			// Checks levels 1 to levelMax; with levelMax 5, keys for levels 1 to 5 must all be
			// present.
			for (int level = 0; level < csvSkillLevelInfoMin.levelMax; ++level)
			{
				int skillLevel = level + 1;
				int levelKey = CSVSkillLevelInfo.GetKey(skillInfo.skillType, skillLevel);
				if (CSVManager.Inst.skillLevelInfo.ContainsKey(levelKey) == false)
				{
					Debug.LogError(string.Format("[CSV] Invalid CSVSkillLevelInfo key:{0} (SkillType:{1} Level:{2})", levelKey, skillInfo.skillType, skillLevel));
				}
			}
		}

		// Every real slot type 0 to SlotType.Max-1 needs at least one PVP row.
		for (int i = 0; i < (int)GameSlotType.SlotType.Max; ++i)
		{
			List<CSVStagePVPTable> pvpList;
			if (m_stagePVPTable.TryGetValue(i, out pvpList) == false || pvpList.Count == 0)
			{
				Debug.LogError(string.Format("[CSV] Invalid CSVStagePVPTable SlotType:{0} is Empty!", (GameSlotType.SlotType)i));
			}
		}

		for (int i = 0; i < m_aiName.Count; ++i)
		{
			int nickNameKey = m_aiName[i].nickNameKey;
			// Logs when the localized text for the nickname key equals that key's own decimal
			// text.
			if (nickNameKey.ToString() == ExLocalization.Instance.GetString(Const.StringKey(nickNameKey)))
			{
				Debug.LogError(string.Format("[CSV] AIName Invalid StringKey:{0}", nickNameKey));
			}
		}

		// For each fixed stage table: the stage must exist in m_stageTable, rows must be numbered
		// 0, 1, 2 and so on, and the box rows must match the stage's rowCnt.
		var fixedTableIter = m_stageFixedTable.GetEnumerator();
		while (fixedTableIter.MoveNext())
		{
			CSVStageFixedTable csvStageFixedTable = fixedTableIter.Current.Value;
			if (csvStageFixedTable == null)
			{
				Debug.LogError("[StageFixedTable] Invalid CSV : " + fixedTableIter.Current.Key);
				continue;
			}

			if (csvStageFixedTable.rows == null)
			{
				Debug.LogError("[StageFixedTable] Invalid CSV.m_rows : " + fixedTableIter.Current.Key);
				continue;
			}

			CSVStageTable csvStageTable;
			m_stageTable.TryGetValue(csvStageFixedTable.stageNum,out csvStageTable);
			if (csvStageTable == null)
			{
				Debug.LogError(string.Format("[StageFixedTable] Invalid CSV.stageNum{0} in CSVStageTable", csvStageFixedTable.stageNum));
				continue;
			}

			// rowIdxMax ends as one past the last row holding a box block with a positive
			// duration.
			int rowIdxMax = 0;
			int expectedRowIdx = 0;

			// Rows are walked in the dictionary's enumeration order, and each key is compared with
			// a running counter starting at 0.
			var rowIter = csvStageFixedTable.rows.GetEnumerator();
			while (rowIter.MoveNext())
			{
				int rowIdx = rowIter.Current.Key;
				if (expectedRowIdx != rowIdx)
				{
					Debug.LogError("[StageFixedTable] Invalid CSV.rows[" + expectedRowIdx + "] Index Error : " + rowIdx);
				}

				CSVStageFixedTable.StageRow[] stageRowArray = rowIter.Current.Value;
				if (stageRowArray == null)
				{
					Debug.LogError("[StageFixedTable] Invalid CSV.rows[" + expectedRowIdx + "] : " + fixedTableIter.Current.Key);
					continue;
				}

				for (int j = 0; j < (int)Const.GameRowBlockNum.ENUM_COUNT; j++)
				{
					CSVBlockInfo blockInfo;
					if (m_blockInfo.TryGetValue(stageRowArray[j].blockKey,out blockInfo) == false)
					{
						Debug.LogError("[StageFixedTable] LoadStageFixedTable Invalid Key, no BlockInfo, key = " + stageRowArray[j].blockKey);
						continue;
					}

					// A box block with a duration of 0 or less is logged and does not raise
					// rowIdxMax.
					if (Const.Inst.IsBlockBox((Const.BlockType)blockInfo.blockType))
					{
						if (stageRowArray[j].boxDuration <= 0)
						{
							Debug.LogError("[StageFixedTable] LoadStageFixedTable, BlockInfo is Box, but invalid Duration : key = " + stageRowArray[j].blockKey);
							continue;
						}

						// Example: rows 0 to 4 with boxes only in rows 0 to 3 leave rowIdxMax at
						// 4.
						rowIdxMax = expectedRowIdx + 1;
					}
				}

				expectedRowIdx++;
			}

			// Only stages whose fixedTable flag is 1 must match; the log shows the current rowCnt
			// and the value it should take.
			if (csvStageTable.fixedTable == 1 && csvStageTable.rowCnt != rowIdxMax)
			{
				Debug.LogError(string.Format("[StageFixedTable] CSVStageTable row_cnt not match CSVFixedStageTable! Change CSVStageTable stageNum={0}, {1} -> {2}", csvStageTable.stageNum, csvStageTable.rowCnt, rowIdxMax));
			}
		}
	}

	/// <summary>
	/// Returns a new list of the rows for the stage in file order, or an empty list if there are
	/// none.
	/// </summary>
	public List<CSVStageTutorialInfo> GetStageTutorialInfo(int stageNum)
	{
		List<CSVStageTutorialInfo> result = new List<CSVStageTutorialInfo>();
		for (int i = 0; i < m_stageTutorialInfo.Count; ++i)
		{
			if (m_stageTutorialInfo[i].stageNum == stageNum)
			{
				result.Add(m_stageTutorialInfo[i]);
			}
		}

		return result;
	}

	/// <summary>
	/// Returns null with no log when the effect key is missing.
	/// </summary>
	public GameObject GetEffectPrefab(Const.EffectType type)
	{
		CSVEffectInfo effectInfo;
		if (m_effectInfo.TryGetValue((int)type, out effectInfo) == true)
		{
			return effectInfo.prefab;
		}

		return null;
	}

	/// <summary>
	/// Returns the block count of the highest combo threshold reached, or 0 for an unknown slot or
	/// a combo below the first threshold.
	/// </summary>
	public int GetComboToBlockCount(GameSlotType.SlotType slotType, int combo)
	{
		List<CSVComboBlockInfo> list;
		if (!m_comboBlockInfo.TryGetValue((int)slotType, out list))
		{
			return 0;
		}

		int count = 0;
		// Example with thresholds 3→1, 5→2, 8→4: combo 6 passes 3 and 5, stops at 8, and returns
		// 2; combo 2 returns 0.
		for (int i = 0; i < list.Count; ++i)
		{
			if (combo >= list[i].combo)
			{
				count = list[i].blockCount;
			}
			else
			{
				break;
			}
		}

		return count;
	}

	/// <summary>
	/// Finds the AI level whose inclusive Elo range holds eloNum, or logs and returns null.
	/// </summary>
	public CSVAILevelInfo GetAILevelInfo(int eloNum)
	{
		var enumerator = m_aiLevelInfo.GetEnumerator();
		while (enumerator.MoveNext())
		{
			CSVAILevelInfo aiLevelInfo = enumerator.Current.Value;
			// AI_LV20 and AI_LV21 are never picked by Elo; GetAILevelInfo(Key) can still reach
			// them by key.
			if (aiLevelInfo.key == (int)CSVAILevelInfo.Key.AI_LV20 ||
				aiLevelInfo.key == (int)CSVAILevelInfo.Key.AI_LV21)
			{
				continue;
			}

			// Both bounds are inclusive; if ranges overlap, the first match in dictionary
			// enumeration order wins.
			if (eloNum >= aiLevelInfo.eloNumMin &&
				eloNum <= aiLevelInfo.eloNumMax)
			{
				return aiLevelInfo;
			}
		}

		Debug.LogError(string.Format("[CSV] CSVAILevelInfo Invalid EloNum : {0}", eloNum));
		return null;
	}

	/// <summary>
	/// Direct lookup by key; keys of disabled rows are missing and give a logged null.
	/// </summary>
	public CSVAILevelInfo GetAILevelInfo(CSVAILevelInfo.Key key)
	{
		CSVAILevelInfo aiLevelInfo = null;
		if (!m_aiLevelInfo.TryGetValue((int)key, out aiLevelInfo))
		{
			Debug.LogError(string.Format("[CSV] CSVAILevelInfo Invalid Key : {0}", key));
			return null;
		}

		return aiLevelInfo;
	}

	/// <summary>
	/// Returns true when the name contains any AI nickname's localized text, ignoring case; for
	/// example "SuperBob99" matches a nickname "Bob".
	/// </summary>
	public bool IsSameAIName(string name)
	{
		for (int i = 0; i < m_aiName.Count; ++i)
		{
			CSVAIName aiName = m_aiName[i];
			// Both sides are lowered with the current culture before the substring test.
			if (name.ToLower().Contains(ExLocalization.Instance.GetString(Const.StringKey(aiName.nickNameKey)).ToLower()))
			{
				return true;
			}
		}

		return false;
	}
			
	/// <summary>
	/// Returns count names drawn from a shuffled copy order of the shared list.
	/// </summary>
	public CSVAIName[] GetAINameRandom(int count)
	{
		// Shuffles m_aiName in place, so its order changes for every later reader of aiName.
		BaseShuffle.ShuffleList<CSVAIName>(m_aiName);

		// A count above the list size throws ArgumentOutOfRangeException in the loop; a negative
		// count throws OverflowException here.
		CSVAIName[] csvAINameArray = new CSVAIName[count];
		for (int i = 0; i < count; ++i)
		{
			csvAINameArray[i] = m_aiName[i];
		}

		return csvAINameArray;
	}

	public CSVAIName[] GetAINameRandomChina(int count)
	{
		// With no "cn" names loaded, falls back to picking from the full list.
		if (m_aiNameChina.Count == 0)
		{
			return this.GetAINameRandom(count);
		}

		BaseShuffle.ShuffleList<CSVAIName>(m_aiNameChina);

		CSVAIName[] csvAINameArray = new CSVAIName[count];
		for (int i = 0; i < count; ++i)
		{
			csvAINameArray[i] = m_aiNameChina[i];
		}

		return csvAINameArray;
	}

	/// <summary>
	/// Reads the grade summary built by InitData, so it needs Load to have run.
	/// </summary>
	public int GetSkillCountMax(Const.SkillGrade grade)
	{
		return m_skillGradeInfo[(int)grade].skillCountSum;
	}

	/// <summary>
	/// Passes through to the grade summary; level handling is done there.
	/// </summary>
	public int GetSkillCountForLevel(Const.SkillGrade grade, int level)
	{
		return m_skillGradeInfo[(int)grade].GetSkillCountForLevel(level);
	}

	/// <summary>
	/// Same precondition as GetSkillCountMax: InitData must have filled the array.
	/// </summary>
	public int GetSkillCardToCoin(Const.SkillGrade grade)
	{
		return m_skillGradeInfo[(int)grade].skillCardToCoin;
	}

	/// <summary>
	/// The price key is the grade's base key plus currLevel, so each level reads its own
	/// SystemValue row. Example: Rare at level 2 reads SkillCardLevelUpPrice_ToLv1_Rare + 2. A missing
	/// row gives 0 through GetSystemValue.
	/// </summary>
	public int GetSkillLevelUpPrice(Const.SkillGrade grade, int currLevel)
	{
		// Stays Invalid only for grades not listed in the switch.
		int csvSystemValueKey = Const.Invalid;

		switch (grade)
		{
		case Const.SkillGrade.Normal:
			csvSystemValueKey = (int)CSVSystemValue.Key.SkillCardLevelUpPrice_ToLv1_Normal + currLevel;
			break;

		case Const.SkillGrade.Rare:
			csvSystemValueKey = (int)CSVSystemValue.Key.SkillCardLevelUpPrice_ToLv1_Rare + currLevel;
			break;

		case Const.SkillGrade.Epic:
			csvSystemValueKey = (int)CSVSystemValue.Key.SkillCardLevelUpPrice_ToLv1_Epic + currLevel;
			break;

		// Any other grade is logged and gives a price of 0 through the check below.
		default:
			Debug.LogError("[debug] GetSkillLevelUpPrice Invalid Grade : " + grade);
			break;
		}

		if (csvSystemValueKey == Const.Invalid)
		{
			Debug.LogError("[debug] csvSystemValueKey == Const.Invalid");
			return 0;
		}

		// The float is cast to int, which cuts off the fraction: a stored 150.9 becomes 150.
		return (int)CSVManager.Inst.GetSystemValue((CSVSystemValue.Key)csvSystemValueKey);
	}
}
