using UnityEngine;

/// <summary>
/// One cell of BlockList.list[y, x]: the block standing there, its type and BlockInfo row.
/// A value type, so cells copy when rows are shifted (list[y, x] = list[y + 1, x]); the default
/// value is a blank cell.
/// </summary>
public struct BlockInfo
{
	public Block block;
	public Const.BlockType blockType;
	public CSVBlockInfo csvBlockInfo;

	public void Set(CSVBlockInfo csv, Block block)
	{
		this.block = block;
		this.csvBlockInfo = csv;
		this.blockType = (csv != null) ? (Const.BlockType)csv.blockType : Const.BlockType.Blank;
	}

	/// <summary>
	/// Takes the block off the board (it goes back to its pool, inactive) and leaves a blank cell.
	/// </summary>
	public void Release()
	{
		if (block != null)
		{
			block.gameObject.SetActive(false);
		}

		Reset();
	}

	/// <summary>
	/// Forgets the cell's contents without touching the block (it has moved to another cell).
	/// </summary>
	public void Reset()
	{
		block = null;
		blockType = Const.BlockType.Blank;
		csvBlockInfo = null;
	}
}
