using UnityEngine;

/// <summary>
/// EffectInfo row (key = Const.EffectType). The prefab is Prefabs/prefabName (Resources); an
/// empty name has none.
/// </summary>
public class CSVEffectInfo
{
	public int key;
	public string name = string.Empty;
	public string prefabName = string.Empty;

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
