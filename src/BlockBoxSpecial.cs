using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// Base of the special boxes (angel, bomb, jelly, hive, hole, ice, jellyfish). m_specialType is
/// set on the prefab; the holes read it in Awake to tell black from white.
/// </summary>
public class BlockBoxSpecial : BlockBox 
{
	#region Public Variables
	public Const.BoxSpecialType m_specialType = Const.BoxSpecialType.None;
	#endregion

	#region Getter/Setter
	public Const.BoxSpecialType specialType { get { return m_specialType; } }
	#endregion
}
