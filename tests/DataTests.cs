using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// Game data: the shipped tables through CSVManager, the slot-type rules, XML resources,
/// and the rules and error paths they rest on.
/// </summary>
public class DataTests
{
	/// <summary>
	/// Clean engine, the editor's data path (Assets/ found from the working directory), tables loaded.
	/// </summary>
	static void LoadShipped()
	{
		EngineHost.Reset();
		Application.isEditor = true;
		Application.dataPath = null;
		CSVManager.Inst.Load();
	}

	/// <summary>
	/// A copy of Assets/ in a temp folder, used as dataPath, so a test can change files.
	/// </summary>
	static string CopyAssets()
	{
		Application.dataPath = null;
		string src = Application.dataPath;
		string dst = Path.Combine(Path.GetTempPath(), "data-tests-" + System.Guid.NewGuid().ToString("N"), "Assets");
		foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(dst, Path.GetRelativePath(src, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		Application.dataPath = dst;
		return dst;
	}

	static void Restore(string copiedDataPath)
	{
		Directory.Delete(Path.GetDirectoryName(copiedDataPath), true);
		Application.dataPath = null;
	}

	static string Excel(string dataPath, string table)
	{
		return Path.Combine(dataPath, "DevResources", "Excels", table + ".csv");
	}

	[Fact]
	public void LoadFillsEveryTableWithoutError()
	{
		LoadShipped();

		CSVManager m = CSVManager.Inst;
		int[] counts = {
			m.systemValue.Count, m.blockInfo.Count, m.skillLevelInfo.Count, m.skillInfo.Count, m.aiLevelInfo.Count,
			m.ballInfo.Count, m.inAppPurchaseInfo.Count, m.packageInfo.Count, m.chapterInfo.Count, m.stageTable.Count,
			m.stageFixedTable.Count, m.stagePVPTable.Count, m.stageTutorialInfo.Count, m.effectInfo.Count,
			m.gamePointMultiTable.Count, m.soundInfo.Count, m.achiInfo.Count, m.inGameContinueInfo.Count,
			m.countItemInfo.Count, m.comboBlockInfo.Count, m.questInfo.Count, m.attendInfo.Count, m.aiName.Count };
		Assert.Equal(23, counts.Length);
		Assert.All(counts, c => Assert.True(c > 0));
		Assert.Empty(EngineHost.Errors);

		// Every sound and effect the code plays has its row, clip and prefab.
		foreach (Const.SoundType t in System.Enum.GetValues(typeof(Const.SoundType)))
		{
			if (t != Const.SoundType.None) Assert.NotNull(m.soundInfo[(int)t].clip);
		}
		foreach (Const.EffectType t in System.Enum.GetValues(typeof(Const.EffectType)))
		{
			if (t != Const.EffectType.Empty) Assert.NotNull(m.GetEffectPrefab(t));
		}
		// Quests fill the six groups; packages 1000 and 1001 have contents.
		Assert.All(m.questInfoGroup, g => Assert.NotEmpty(g));
		Assert.NotEmpty(m.packageInfo[1000]);
		Assert.NotEmpty(m.packageInfo[1001]);
	}

	[Fact]
	public void ReloadKeepsTheSameRows()
	{
		LoadShipped();
		int china = CSVManager.Inst.aiNameChina.Count;
		int names = CSVManager.Inst.aiName.Count;

		// A second Load (back to login) refills, it does not add to the pools.
		CSVManager.Inst.Load();

		Assert.Equal(3, china);
		Assert.Equal(china, CSVManager.Inst.aiNameChina.Count);
		Assert.Equal(names, CSVManager.Inst.aiName.Count);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void QueriesGiveWhatTheShippedRowsImply()
	{
		LoadShipped();
		CSVManager m = CSVManager.Inst;

		Assert.Equal(1f, m.GetSystemValue(CSVSystemValue.Key.BallTimeScale));
		// Combo rows of FFA2: 3→1, 6→2, 10→3; FFA1 has none.
		Assert.Equal(0, m.GetComboToBlockCount(GameSlotType.SlotType.FFA2, 2));
		Assert.Equal(2, m.GetComboToBlockCount(GameSlotType.SlotType.FFA2, 9));
		Assert.Equal(3, m.GetComboToBlockCount(GameSlotType.SlotType.FFA2, 40));
		Assert.Equal(0, m.GetComboToBlockCount(GameSlotType.SlotType.FFA1, 40));
		// Elo ranges 0-999, 1000-1399, 1400-1799, 1800+; AI_LV20 (range 0-0) only by key.
		Assert.Equal(1, m.GetAILevelInfo(0).key);
		Assert.Equal(2, m.GetAILevelInfo(1399).key);
		Assert.Equal(4, m.GetAILevelInfo(5000).key);
		Assert.Equal(20, m.GetAILevelInfo(CSVAILevelInfo.Key.AI_LV20).key);
		Assert.Equal(3, m.GetAILevelInfo(1).skillListNoInteractive.Count);
		// AI names: three "cn" ones; the nickname test is a case-blind substring test.
		Assert.All(m.GetAINameRandomChina(3), n => Assert.Equal("cn", n.countryCode));
		Assert.Equal(m.aiName.Count, m.GetAINameRandom(m.aiName.Count).Distinct().Count());
		Assert.True(m.IsSameAIName("the_panda_7"));
		Assert.False(m.IsSameAIName("Nobody"));
		// Skill grades from SystemValue: Normal counts 1+2+4+8+16, Rare to level 2 1+2.
		Assert.Equal(31, m.GetSkillCountMax(Const.SkillGrade.Normal));
		Assert.Equal(3, m.GetSkillCountForLevel(Const.SkillGrade.Rare, 2));
		Assert.Equal(50, m.GetSkillCardToCoin(Const.SkillGrade.Epic));
		Assert.Equal(100, m.GetSkillLevelUpPrice(Const.SkillGrade.Normal, 1));
		Assert.Equal(2, m.GetStageTutorialInfo(1).Count);
		Assert.Equal((int)Const.BlockType.Item, m.GetBlockInfoRandom(Const.BlockType.Item).blockType);
		Assert.Empty(EngineHost.Errors);
		Assert.Null(m.GetBlockInfoRandom((Const.BlockType)99));
		Assert.Single(EngineHost.Errors);

		// Stage 2: boxes 30 + triangle 2 + double 2 + 2.5x 1 + half 1, plus one angel and one bomb;
		// the fixed stage 1 counts its key rows' boxes (4 + 2 + 7).
		Assert.Equal(38, m.stageTable[2].blockCount);
		Assert.Equal(13, m.stageFixedTable[1].blockCount);
	}

	[Fact]
	public void SkillDataAndEffectsFollowTheTables()
	{
		LoadShipped();

		SkillData shrink = new SkillData();
		shrink.Init((int)Const.SkillType.Shrink, 4, 2);
		Assert.Equal(Const.SkillType.Shrink, shrink.skillType);
		Assert.Equal(20, shrink.GetParam((int)Const.SkillParamIndex.PARAM00));
		Assert.False(shrink.isLevelMax);
		shrink.level = 5;
		Assert.True(shrink.isLevelMax);
		Assert.Same(AtlasManager.Inst.skillIcons[shrink.csv.iconAtlasIdx], shrink.csv.iconAtlas);

		GameObject parent = new GameObject("parent");
		EffectParticle effect;
		Const.Inst.LoadEffect(Const.EffectType.BoxHoleCreate, parent, null, out effect);
		Assert.NotNull(effect);
		Assert.Same(parent.transform, effect.transform.parent);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SlotTypeRules()
	{
		LoadShipped();
		GameSlotType s = GameSlotType.Inst;

		Assert.Equal(2, s.GetAttackedBlockCountByCombo(GameSlotType.SlotType.FFA4, 8));
		Assert.Equal(ColorManager.Inst.teamColor[1], s.GetTeamColor(GameSlotType.SlotType.Team4, 1));
		Assert.Equal(ColorManager.Inst.FFAColor, s.GetTeamColor(GameSlotType.SlotType.FFA4, 1));
		Assert.Equal(new[] { 2, 0, 1 }, s.GetGameOtherSlotIdx(GameSlotType.SlotType.Team4, 0));
		Assert.Null(s.GetGameOtherSlotIdx(GameSlotType.SlotType.None, 0));

		// Team4 multiplier 4 (SystemValue 714): 7 destroyed → 2 discounts; with only 1 left → (4, 1).
		var discount = typeof(GameSlotType).GetMethod("GetDiscountForDestroyAttackedBlock",
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.Equal(new Vector2(7, 2), (Vector2)discount.Invoke(s, new object[] { GameSlotType.SlotType.Team4, 7, 5 }));
		Assert.Equal(new Vector2(4, 1), (Vector2)discount.Invoke(s, new object[] { GameSlotType.SlotType.Team4, 7, 1 }));
	}

	[Fact]
	public void XmlResourceReadsTypedAttributes()
	{
		EngineHost.Reset();
		string dataPath = CopyAssets();
		try
		{
			Directory.CreateDirectory(Path.Combine(dataPath, "Resources", "Settings"));
			File.WriteAllText(Path.Combine(dataPath, "Resources", "Settings", "DataTest.xml"),
				"<Root><Item name=\"box\" count=\"12\" rate=\"0.5\" on=\"true\" off=\"True\"/></Root>");

			XmlDocument doc = BaseXmlHelper.LoadInResource("Settings/DataTest");
			XmlNode item = doc.SelectSingleNode("Root/Item");
			string name; int count; double rate; bool on, off; int missing;
			Assert.True(BaseXmlHelper.GetValue(item, "name", out name));
			Assert.True(BaseXmlHelper.GetValue(item, "count", out count));
			Assert.True(BaseXmlHelper.GetValue(item, "rate", out rate));
			Assert.True(BaseXmlHelper.GetValue(item, "on", out on));
			Assert.Equal(("box", 12, 0.5, true), (name, count, rate, on));
			// Only lowercase words are booleans; a missing number reads -1.
			Assert.False(BaseXmlHelper.GetValue(item, "off", out off));
			Assert.False(BaseXmlHelper.GetValue(item, "size", out missing));
			Assert.Equal(-1, missing);
			Assert.Null(BaseXmlHelper.LoadInResource("Settings/NoSuchFile"));
		}
		finally
		{
			Restore(dataPath);
		}
	}

	[Fact]
	public void CsvFileKeepsOnlyRowsWithPositiveIntegerKey()
	{
		CSVFile csv = new CSVFile();
		csv.Load("key,name\n0,zero\n-3,neg\nabc,x\n5\n7,seven\r\n12,twelve,\n");

		Assert.Equal(new[] { "7", "12" }, csv.Data.Select(r => r[0]));
		Assert.Equal("seven", csv.Data[0][1]);
		Assert.Equal(3, csv.Data[1].Length);
	}

	[Fact]
	public void MissingFilesGiveNullWithAnErrorAndTheEncryptedPathStaysClosed()
	{
		EngineHost.Reset();
		Application.dataPath = null;

		Assert.Null(BaseCSVHelper.LoadInResource("CSV/NoSuchTable"));
		Assert.Null(BaseCSVHelper.Load("DevResources/Excels/NoSuchTable.csv"));
		Assert.Equal(2, EngineHost.Errors.Count);
		// No plain copy of the encrypted tables ships, and Decrypt decodes nothing.
		Assert.Null(BaseCSVHelper.LoadEncInResource("CSV/SystemValue"));
		Assert.Empty(SecurityPlayerPrefs.Decrypt(new byte[] { 1, 2, 3 }));
	}

	[Fact]
	public void BadRowsAreLoggedAsTheCodeSays()
	{
		EngineHost.Reset();
		Application.isEditor = true;
		string dataPath = CopyAssets();
		try
		{
			// A duplicate block key (the first row wins), an unknown PVP slot type (kept, logged), a gap
			// in Electric's levels (level 3 removed), a skill on a missing atlas and an AI name without
			// its string.
			File.AppendAllText(Excel(dataPath, "BlockInfo"), "2,BoxDup,3,0,0,,0,0,0,0\n");
			File.AppendAllText(Excel(dataPath, "StagePVPTable"), "99,7,30,5,5,40,25,3,3,2,3,2,2,10,2,11,2,14,1\n");
			File.AppendAllText(Excel(dataPath, "SkillInfo"), "40,BadAtlas,1,0,0,99,2001,2101,9,skill_bad,,\n");
			File.AppendAllText(Excel(dataPath, "AIName"), "99,NoString,3999,us\n");
			string levels = Excel(dataPath, "SkillLevelInfo");
			File.WriteAllLines(levels, File.ReadAllLines(levels).Where(l => !l.StartsWith("103,")));

			CSVManager.Inst.Load();
			List<string> errors = EngineHost.Errors;

			Assert.Contains("[CSV] LoadBlockInfo, duplicate block name(2, BoxDup)", errors);
			Assert.Equal("Box", CSVManager.Inst.blockInfo[2].name);
			Assert.Contains("[CSV] LoadStagePVPTable Invalid SlotType : 7", errors);
			Assert.Single(CSVManager.Inst.stagePVPTable[7]);
			Assert.Contains("[CSV] Invalid CSVSkillLevelInfo key:103 (SkillType:1 Level:3)", errors);
			Assert.Contains("[CSV] Invalid CSVSkillInfo key:40 IconAtlasIdx:9/2", errors);
			Assert.Contains("[CSV] AIName Invalid StringKey:3999", errors);
			Assert.Equal(5, errors.Count);
		}
		finally
		{
			Restore(dataPath);
			CSVManager.Inst.Load();
		}
	}
}
