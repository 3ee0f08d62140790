public class GameDataAttackDiscountByCreateBlock : GameData {
	private int m_sendIdx;
	private int m_discount;
	public
	GameDataAttackDiscountByCreateBlock() {
		SetType(GameDataType.GameDataType_AttackDiscountByCreateBlock);
	}
	public int
	sendIdx {
		get { return m_sendIdx; }
		set { m_sendIdx = value; }
	}
	public int
	discount {
		get { return m_discount; }
		set { m_discount = value; }
	}
	/// <summary>
	/// Reads two 2-byte values after the base header: sender index, then discount amount. The read
	/// order must match the server's field order.
	/// </summary>
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		m_sendIdx = packet.Decode2();
		m_discount = packet.Decode2();
	}
}
public class GameDataUseSkill : GameData {
	private int m_skillIndex;
	private int m_skillId;
	private int m_mirrorTime;
	public
	GameDataUseSkill() {
		SetType(GameDataType.GameDataType_UseSkill);
	}
	public int
	skillIndex {
		get { return m_skillIndex; }
		set { m_skillIndex = value; }
	}
	public int
	skillId {
		get { return m_skillId; }
		set { m_skillId = value; }
	}
	public int
	mirrorTime {
		get { return m_mirrorTime; }
		set { m_mirrorTime = value; }
	}
	/// <summary>
	/// Field widths differ: the skill index takes 1 byte, while the skill id and mirror time take 2
	/// bytes each. Changing a width or the order shifts every later read.
	/// </summary>
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		m_skillIndex = packet.Decode1();
		m_skillId = packet.Decode2();
		m_mirrorTime = packet.Decode2();
	}
}
public class GameDataLose : GameData {
	private int m_rank;
	public
	GameDataLose() {
		SetType(GameDataType.GameDataType_Lose);
	}
	public int
	rank {
		get { return m_rank; }
		set { m_rank = value; }
	}
	/// <summary>
	/// Rank fits in a single byte after the base header.
	/// </summary>
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		m_rank = packet.Decode1();
	}
}
public class GameDataInteractiveTurnCount : GameData {
	private int m_skillId;
	private int m_itemCount;
	public
	GameDataInteractiveTurnCount() {
		SetType(GameDataType.GameDataType_InteractiveTurnCount);
	}
	public int
	skillId {
		get { return m_skillId; }
		set { m_skillId = value; }
	}
	public int
	itemCount {
		get { return m_itemCount; }
		set { m_itemCount = value; }
	}
	/// <summary>
	/// Skill id first, then item count, each decoded as 2 bytes.
	/// </summary>
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		m_skillId = packet.Decode2();
		m_itemCount = packet.Decode2();
	}
}
public class GameDataBlockMove : GameData {
	private int m_fromX;
	private int m_fromY;
	private int m_toX;
	private int m_toY;
	public
	GameDataBlockMove() {
		SetType(GameDataType.GameDataType_BlockMove);
	}
	public int
	fromX {
		get { return m_fromX; }
		set { m_fromX = value; }
	}
	public int
	fromY {
		get { return m_fromY; }
		set { m_fromY = value; }
	}
	public int
	toX {
		get { return m_toX; }
		set { m_toX = value; }
	}
	public int
	toY {
		get { return m_toY; }
		set { m_toY = value; }
	}
	/// <summary>
	/// Reads four 1-byte coordinates in from-x, from-y, to-x, to-y order, so each coordinate is
	/// limited to what one byte holds.
	/// </summary>
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		m_fromX = packet.Decode1();
		m_fromY = packet.Decode1();
		m_toX = packet.Decode1();
		m_toY = packet.Decode1();
	}
}
