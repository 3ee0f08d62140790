using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// The cells of one board, list[y, x] (9 rows of 7), with the blocks standing in them. Blocks are
/// made from their BlockInfo row's prefab under the board's block parent and pooled per row key.
/// Also flies the mini angels, bees and ice flowers of the special boxes: each lands after
/// FlyDuration seconds and then does its work, so the IsPlaying* checks end in finite time.
/// </summary>
public class BlockList
{
	#region Defines
	public const float FlyDuration = 0.5f;

	enum FlyType
	{
		MiniAngel = 0,
		HiveBee,
		IceFlower,
	}

	class Fly
	{
		public FlyType type;
		public GameObject go;
		public Vector3 from;
		public Vector3 to;
		public Vector2 targetPos;
		public int value;
		public float startTime;
	}
	#endregion

	#region Variables
	private GameSlot m_gameSlot;
	private GameObject m_parentBlock;
	private GameObject m_effectDepth;
	private BlockInfo[,] m_list = new BlockInfo[GameValue.BBTAN_BLOCK_COUNT_Y, GameValue.BBTAN_BLOCK_COUNT_X];
	private Dictionary<int, List<Block>> m_pool = new Dictionary<int, List<Block>>();
	private List<Fly> m_flyList = new List<Fly>();
	#endregion

	#region Getter/Setter
	public GameSlot gameSlot { get { return m_gameSlot; } }
	public GameObject effectDepth { get { return m_effectDepth; } }
	public GameObject parentBlock { get { return m_parentBlock; } }
	public BlockInfo[,] list { get { return m_list; } }
	#endregion

	public BlockList(GameSlot gameSlot, GameObject parentBlock, GameObject effectDepth)
	{
		m_gameSlot = gameSlot;
		m_parentBlock = parentBlock;
		m_effectDepth = effectDepth;
	}

	#region Cell Functions
	public static bool IsInBlockList(int x, int y)
	{
		return x >= 0 && x < GameValue.BBTAN_BLOCK_COUNT_X && y >= 0 && y < GameValue.BBTAN_BLOCK_COUNT_Y;
	}

	public BlockBox GetBlockBox(int x, int y)
	{
		if (IsInBlockList(x, y) == false || m_list[y, x].block == null)
		{
			return null;
		}

		return m_list[y, x].block as BlockBox;
	}

	/// <summary>
	/// A live box: still on the board with duration left.
	/// </summary>
	static bool IsEnableBox(BlockBox box)
	{
		return box != null && box.gameObject.activeSelf && box.duration > 0;
	}

	/// <summary>
	/// Puts a new block of the row csv in cell (x, y), whatever stood there before (released).
	/// A blank row (or none) leaves the cell blank and gives null. A box starts at initDuration
	/// and then shows duration.
	/// </summary>
	public Block ChangeBlock(int x, int y, CSVBlockInfo csv, int initDuration, int duration, bool showCreateEffect)
	{
		if (IsInBlockList(x, y) == false)
		{
			Debug.LogError(string.Format("[BlockList] ChangeBlock Invalid Pos : {0}, {1}", x, y));
			return null;
		}

		m_list[y, x].Release();

		if (csv == null || Const.Inst.IsBlockBlank((Const.BlockType)csv.blockType))
		{
			return null;
		}

		Block block = GetBlockFromPool(csv);
		if (block == null)
		{
			return null;
		}

		block.gameObject.SetActive(true);
		m_list[y, x].Set(csv, block);
		block.Init(this, x, y, csv, initDuration, showCreateEffect);

		BlockBox box = block as BlockBox;
		if (box != null && duration != initDuration)
		{
			box.SetDuration(duration);
		}

		return block;
	}

	Block GetBlockFromPool(CSVBlockInfo csv)
	{
		List<Block> pool;
		if (m_pool.TryGetValue(csv.key, out pool))
		{
			for (int i = 0; i < pool.Count; ++i)
			{
				if (pool[i] != null && pool[i].gameObject.activeSelf == false && IsOnBoard(pool[i]) == false)
				{
					return pool[i];
				}
			}
		}

		return CreateBlock(csv);
	}

	bool IsOnBoard(Block block)
	{
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				if (m_list[y, x].block == block)
				{
					return true;
				}
			}
		}
		return false;
	}

	Block CreateBlock(CSVBlockInfo csv)
	{
		GameObject prefab = csv.prefab;
		if (prefab == null)
		{
			Debug.LogError("[BlockList] CreateBlock, no prefab : " + csv.prefabName);
			return null;
		}

		GameObject go = NGUITools.AddChild(m_parentBlock, prefab);
		Block block = go.GetComponent<Block>();
		if (block == null)
		{
			Debug.LogError("[BlockList] CreateBlock, prefab has no Block : " + csv.prefabName);
			Object.Destroy(go);
			return null;
		}
		if (m_effectDepth != null)
		{
			go.layer = m_effectDepth.layer;
		}
		go.SetActive(false);

		List<Block> pool;
		if (m_pool.TryGetValue(csv.key, out pool) == false)
		{
			pool = new List<Block>();
			m_pool.Add(csv.key, pool);
		}
		pool.Add(block);

		return block;
	}

	/// <summary>
	/// Makes count blocks of the row ahead of time (hidden, in its pool).
	/// </summary>
	public void PreloadBlock(CSVBlockInfo csv, int count)
	{
		if (csv == null)
		{
			return;
		}

		List<Block> pool;
		int have = m_pool.TryGetValue(csv.key, out pool) ? pool.Count : 0;
		for (int i = have; i < count; ++i)
		{
			if (CreateBlock(csv) == null)
			{
				break;
			}
		}
	}

	public void ReleaseAll()
	{
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				m_list[y, x].Release();
			}
		}

		for (int i = 0; i < m_flyList.Count; ++i)
		{
			Object.Destroy(m_flyList[i].go);
		}
		m_flyList.Clear();
	}
	#endregion

	#region Box Functions
	/// <summary>
	/// Hands a box that reached zero to the slot (combo, points). It stays in its cell, showing its
	/// destroy effect, until the used blocks are released at turn end.
	/// </summary>
	public void DestroyBox(BlockBox box)
	{
		m_gameSlot.DestroyBox(box);
	}

	public int GetInitBallCount()
	{
		return m_gameSlot.GetInitBallCount();
	}

	/// <summary>
	/// An electric ball's hit spreads the same discount to every live box within range cells
	/// (rows and columns) of pos, the hit box excepted.
	/// </summary>
	public void SetBlockElectric(Vector2 pos, int range, int discount)
	{
		int cx = (int)pos.x;
		int cy = (int)pos.y;

		for (int y = cy - range; y <= cy + range; ++y)
		{
			for (int x = cx - range; x <= cx + range; ++x)
			{
				if (x == cx && y == cy)
				{
					continue;
				}

				BlockBox box = GetBlockBox(x, y);
				if (IsEnableBox(box) == false)
				{
					continue;
				}

				box.CreateElectricEffect();
				box.Discount(discount, false, true, true);
			}
		}
	}

	/// <summary>
	/// A claymore ball bursts into ballCount balls of ballPower that fly at most moveRange cells
	/// from where it burst (startPos, world). They hit the live boxes in that range in turn,
	/// nearest first.
	/// </summary>
	public void CollideClaymoreBall(Vector3 startPos, int moveRange, int ballCount, int ballPower)
	{
		Vector3 local = m_parentBlock.transform.InverseTransformPoint(startPos);
		int cx = Mathf.RoundToInt(local.x / GameValue.BBTAN_BLOCK_WIDTH);
		int cy = Mathf.RoundToInt(-local.y / GameValue.BBTAN_BLOCK_HEIGHT);

		for (int i = 0; i < ballCount; ++i)
		{
			BlockBox target = null;
			int targetDist = int.MaxValue;
			for (int y = cy - moveRange; y <= cy + moveRange; ++y)
			{
				for (int x = cx - moveRange; x <= cx + moveRange; ++x)
				{
					BlockBox box = GetBlockBox(x, y);
					if (IsEnableBox(box) == false || box.IsEnableDiscount() == false)
					{
						continue;
					}

					int dist = Mathf.Abs(x - cx) + Mathf.Abs(y - cy);
					if (dist < targetDist)
					{
						target = box;
						targetDist = dist;
					}
				}
			}

			if (target == null)
			{
				return;
			}

			target.Discount(ballPower, true);
		}
	}

	/// <summary>
	/// A bomb takes percent of their starting duration off every live box within range cells of
	/// (x, y).
	/// </summary>
	public void SetCollisionBomb(int x, int y, int range, int percent)
	{
		for (int by = y - range; by <= y + range; ++by)
		{
			for (int bx = x - range; bx <= x + range; ++bx)
			{
				if (bx == x && by == y)
				{
					continue;
				}

				BlockBox box = GetBlockBox(bx, by);
				if (IsEnableBox(box) == false)
				{
					continue;
				}

				box.DiscountByPercent(percent);
			}
		}
	}

	/// <summary>
	/// Percent damage to the box in (x, y), if any; showHit plays its hit pulse too.
	/// </summary>
	public void SetBlockDiscountPercent(int x, int y, int percent, bool showHit)
	{
		BlockBox box = GetBlockBox(x, y);
		if (IsEnableBox(box) == false)
		{
			return;
		}

		box.DiscountByPercent(percent);
		if (showHit == true)
		{
			box.ShowEffectHit();
		}
	}

	public void SetBlockDiscountPercentAll(int percent, bool showHit)
	{
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				SetBlockDiscountPercent(x, y, percent, showHit);
			}
		}
	}
	#endregion

	#region List Functions
	/// <summary>
	/// The ranges are inclusive cell ranges, clamped to the board: (minX, maxX, minY, maxY).
	/// </summary>
	public List<BlockInfo> GetBlockBoxEnableList(int minX, int maxX, int minY, int maxY)
	{
		List<BlockInfo> result = new List<BlockInfo>();
		ForRange(minX, maxX, minY, maxY, (x, y) => {
			if (IsEnableBox(GetBlockBox(x, y)))
			{
				result.Add(m_list[y, x]);
			}
		});
		return result;
	}

	/// <summary>
	/// Live plain boxes (frozen ones included) in the inclusive ranges.
	/// </summary>
	public List<BlockInfo> GetBlockBoxNormalEnableList(int minX, int maxX, int minY, int maxY)
	{
		List<BlockInfo> result = new List<BlockInfo>();
		ForRange(minX, maxX, minY, maxY, (x, y) => {
			BlockBox box = GetBlockBox(x, y);
			if (box is BlockBoxNormal && IsEnableBox(box))
			{
				result.Add(m_list[y, x]);
			}
		});
		return result;
	}

	/// <summary>
	/// Blank cells in the inclusive ranges (minX, maxX, minY, maxY), row by row.
	/// </summary>
	public List<Vector2> GetBlockBlankPosList(int minX, int maxX, int minY, int maxY)
	{
		List<Vector2> result = new List<Vector2>();
		ForRange(minX, maxX, minY, maxY, (x, y) => {
			if (Const.Inst.IsBlockBlank(m_list[y, x].blockType))
			{
				result.Add(new Vector2(x, y));
			}
		});
		return result;
	}

	void ForRange(int minX, int maxX, int minY, int maxY, System.Action<int, int> action)
	{
		minX = Mathf.Max(minX, 0);
		minY = Mathf.Max(minY, 0);
		maxX = Mathf.Min(maxX, GameValue.BBTAN_BLOCK_COUNT_X - 1);
		maxY = Mathf.Min(maxY, GameValue.BBTAN_BLOCK_COUNT_Y - 1);

		for (int y = minY; y <= maxY; ++y)
		{
			for (int x = minX; x <= maxX; ++x)
			{
				action(x, y);
			}
		}
	}

	/// <summary>
	/// How far down column x is filled: the row under its lowest non-blank cell (0 when empty).
	/// </summary>
	public int GetBlockListTopBlankPos(int x)
	{
		for (int y = GameValue.BBTAN_BLOCK_COUNT_Y - 1; y >= 0; --y)
		{
			if (Const.Inst.IsBlockBlank(m_list[y, x].blockType) == false)
			{
				return y + 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Row y holds a box that counts (a live one).
	/// </summary>
	public bool IsExistEnableBox(int y)
	{
		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
		{
			BlockInfo info = m_list[y, x];
			if (Const.Inst.IsEnableBoxCount(info.csvBlockInfo, info.block) && IsEnableBox(info.block as BlockBox))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The game is over once a box stands in the bottom row.
	/// </summary>
	public bool IsGameOver()
	{
		return IsExistEnableBox(GameValue.BBTAN_BLOCK_COUNT_Y - 1);
	}

	public bool IsEmpty()
	{
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			if (IsExistEnableBox(y))
			{
				return false;
			}
		}
		return true;
	}
	#endregion

	#region Turn Functions
	/// <summary>
	/// Releases every block that is used up (a box at zero, a hole whose pair went, ...).
	/// </summary>
	public void DestroyUsedBlock()
	{
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				Block block = m_list[y, x].block;
				if (block != null && block.IsUsed())
				{
					m_list[y, x].Release();
				}
			}
		}
	}

	public void DestroyUsedBlockAI()
	{
		DestroyUsedBlock();
	}

	/// <summary>
	/// What is not a box (items) does not stay in the bottom row: it is released there.
	/// </summary>
	public void ReleaseBlockByPosY()
	{
		int y = GameValue.BBTAN_BLOCK_COUNT_Y - 1;
		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
		{
			BlockInfo info = m_list[y, x];
			if (info.block != null && Const.Inst.IsEnableBoxCount(info.csvBlockInfo, info.block) == false)
			{
				m_list[y, x].Release();
			}
		}
	}

	public void ReleaseBlockByPosYAI()
	{
		ReleaseBlockByPosY();
	}

	/// <summary>
	/// Moves every row one down (row 0 becomes blank); what stood in the bottom row is released.
	/// tween: the blocks slide over Block.MoveDuration, else they jump.
	/// </summary>
	public void SetNextTurnChangePos(bool tween)
	{
		int bottom = GameValue.BBTAN_BLOCK_COUNT_Y - 1;
		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
		{
			m_list[bottom, x].Release();
		}

		for (int y = bottom; y > 0; --y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				m_list[y, x] = m_list[y - 1, x];
				if (m_list[y, x].block != null)
				{
					m_list[y, x].block.MoveToPos(x, y, tween ? Block.MoveDuration : 0f);
				}
			}
		}

		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
		{
			m_list[0, x].Reset();
		}
	}

	public void StartTurnEnd()
	{
		ForEachBlock(block => block.StartTurnEnd());
	}

	public bool IsEndTurnEnd()
	{
		bool end = true;
		ForEachBlock(block => { if (block.IsEndTurnEnd() == false) end = false; });
		return end;
	}

	public void StartNextTurnEnd()
	{
		ForEachBlock(block => block.StartNextTurnEnd());
	}

	public bool IsEndNextTurnEnd()
	{
		bool end = true;
		ForEachBlock(block => { if (block.IsEndNextTurnEnd() == false) end = false; });
		return end;
	}

	/// <summary>
	/// Over a copy of the cells, since a block's work may change the board.
	/// </summary>
	void ForEachBlock(System.Action<Block> action)
	{
		List<Block> blocks = new List<Block>();
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				if (m_list[y, x].block != null)
				{
					blocks.Add(m_list[y, x].block);
				}
			}
		}

		for (int i = 0; i < blocks.Count; ++i)
		{
			action(blocks[i]);
		}
	}
	#endregion

	#region Save Load Functions
	public void SaveToBlockData(BlockData[,] data)
	{
		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				BlockData cell = data[y, x];
				cell.Reset();

				Block block = m_list[y, x].block;
				if (block == null || block.IsUsed() || m_list[y, x].csvBlockInfo == null)
				{
					continue;
				}

				cell.blockInfoKey = m_list[y, x].csvBlockInfo.key;
				BlockBox box = block as BlockBox;
				cell.initDuration = (box != null) ? box.initDuration : 0;
				block.SaveToParam(cell.param);
			}
		}
	}

	/// <summary>
	/// Rebuilds the board: every block first, then each reads its values (a hole finds its pair).
	/// </summary>
	public void LoadFromBlockData(BlockData[,] data)
	{
		ReleaseAll();

		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				CSVBlockInfo csv;
				if (data[y, x].blockInfoKey == 0 || CSVManager.Inst.blockInfo.TryGetValue(data[y, x].blockInfoKey, out csv) == false)
				{
					continue;
				}

				ChangeBlock(x, y, csv, data[y, x].initDuration, data[y, x].initDuration, false);
			}
		}

		for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; ++y)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				if (m_list[y, x].block != null)
				{
					m_list[y, x].block.LoadFromParam(data[y, x].param);
				}
			}
		}
	}
	#endregion

	#region Fly Functions
	public void ShowMiniAngel(Vector3 from, Vector3 to, Vector2 targetPos, int blockInfoKey)
	{
		AddFly(FlyType.MiniAngel, from, to, targetPos, blockInfoKey);
	}

	public void ShowBee(Vector3 from, Vector3 to, Vector2 targetPos, int discountPercent)
	{
		AddFly(FlyType.HiveBee, from, to, targetPos, discountPercent);
	}

	public void ShowIceFlower(Vector3 from, Vector3 to, Vector2 targetPos, int iceTurnMax)
	{
		AddFly(FlyType.IceFlower, from, to, targetPos, iceTurnMax);
	}

	public bool IsPlayingMiniAngel()
	{
		return IsPlayingFly(FlyType.MiniAngel);
	}

	public bool IsPlayingHiveBee()
	{
		return IsPlayingFly(FlyType.HiveBee);
	}

	public bool IsPlayingIceFlower()
	{
		return IsPlayingFly(FlyType.IceFlower);
	}

	void AddFly(FlyType type, Vector3 from, Vector3 to, Vector2 targetPos, int value)
	{
		Fly fly = new Fly();
		fly.type = type;
		fly.from = from;
		fly.to = to;
		fly.targetPos = targetPos;
		fly.value = value;
		fly.startTime = Time.time;
		fly.go = new GameObject(type.ToString());
		fly.go.transform.parent = m_parentBlock.transform;
		fly.go.transform.localPosition = from;
		m_flyList.Add(fly);
	}

	bool IsPlayingFly(FlyType type)
	{
		Update();

		for (int i = 0; i < m_flyList.Count; ++i)
		{
			if (m_flyList[i].type == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the flights on; each that has arrived does its work and goes. The slot calls this
	/// every frame, and every IsPlaying* check does too.
	/// </summary>
	public void Update()
	{
		for (int i = 0; i < m_flyList.Count; )
		{
			Fly fly = m_flyList[i];
			float t = (Time.time - fly.startTime) / FlyDuration;
			if (t < 1f)
			{
				if (fly.go != null)
				{
					fly.go.transform.localPosition = Vector3.Lerp(fly.from, fly.to, t);
				}
				++i;
				continue;
			}

			m_flyList.RemoveAt(i);
			Object.Destroy(fly.go);
			Land(fly);
		}
	}

	void Land(Fly fly)
	{
		int x = (int)fly.targetPos.x;
		int y = (int)fly.targetPos.y;
		if (IsInBlockList(x, y) == false)
		{
			return;
		}

		switch (fly.type)
		{
			case FlyType.MiniAngel:
			{
				// The angel's item goes only into a cell that is still blank.
				CSVBlockInfo csv;
				if (Const.Inst.IsBlockBlank(m_list[y, x].blockType) && CSVManager.Inst.blockInfo.TryGetValue(fly.value, out csv))
				{
					ChangeBlock(x, y, csv, 1, 1, true);
				}
				break;
			}

			case FlyType.HiveBee:
				SetBlockDiscountPercent(x, y, fly.value, true);
				break;

			case FlyType.IceFlower:
			{
				BlockBoxNormal box = GetBlockBox(x, y) as BlockBoxNormal;
				if (IsEnableBox(box))
				{
					box.SetStateIce(fly.value);
				}
				break;
			}
		}
	}
	#endregion
}
