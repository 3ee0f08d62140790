using UnityEngine;

/// <summary>
/// Holds the UI atlases that table rows refer to by index (SkillInfo.iconAtlasIdx). The skill icon
/// atlases are the prefabs Atlas/SkillIcon00, Atlas/SkillIcon01, ... loaded when first asked for
/// (and again if one was destroyed).
/// </summary>
public class AtlasManager
{
	public const int SkillIconAtlasCount = 2;

	private static AtlasManager m_inst = null;

	private UIAtlas[] m_skillIcons = new UIAtlas[SkillIconAtlasCount];

	public static AtlasManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new AtlasManager();
			}

			return m_inst;
		}
	}

	public UIAtlas[] skillIcons
	{
		get
		{
			for (int i = 0; i < m_skillIcons.Length; ++i)
			{
				if (m_skillIcons[i] == null)
				{
					string path = string.Format("Atlas/SkillIcon{0:00}", i);
					m_skillIcons[i] = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
					if (m_skillIcons[i] == null)
					{
						Debug.LogError("[AtlasManager] Invalid atlas : " + path);
					}
				}
			}

			return m_skillIcons;
		}
	}
}
