using UnityEngine;

/// <summary>
/// BlockInfo row. blockType is a Const.BlockType, blockIndex the kind within it
/// (Const.BlockSpecialIndex, Const.ItemType). The prefab is Prefabs/prefabName
/// (Resources); an empty name has none.
/// </summary>
public class CSVBlockInfo
{
	public int key;
	public string name = string.Empty;
	public int blockType;
	public int demolitionManType;
	public int blockIndex;
	public string prefabName = string.Empty;
	public SecInt[] param;

	public CSVBlockInfo()
	{
		param = new SecInt[(int)Const.BlockParamType.ENUM_COUNT];
		for (int i = 0; i < param.Length; ++i)
		{
			param[i] = new SecInt(0);
		}
	}

	public GameObject prefab
	{
		get
		{
			if (prefabName.Length == 0)
			{
				return null;
			}

			return Resources.Load("Prefabs/" + prefabName, typeof(GameObject)) as GameObject;
		}
	}
}
