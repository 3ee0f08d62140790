/*
 * Decodes one game event from a received packet into a typed object. DecodeGameData reads a
 * two-byte type code, creates the matching subclass and calls its Init, which reads that event's
 * fields from the packet in a fixed order; an unknown code is logged and yields null without
 * reading further. Each subclass sets its type in the constructor, so the base type property is
 * valid before Init runs. Because the fields are read in sequence from one packet, each Init's
 * read order and widths have to match what the sender writes, or every later field shifts.
 */
using UnityEngine;
using System.Collections.Generic;
using Tapjoy;         

/// <summary>
/// Base for all decoded events; it holds only the type code, and its Init reads nothing from the
/// packet.
/// </summary>
public class GameData {

    /** GameDataType */
    private GameDataType m_type;
    public GameDataType type {
        get { return m_type; }
    }

    public void SetType(GameDataType type) {
        m_type = type;
    }

    public virtual void Init(ReceivePacket packet) {
         
    }

    public static GameData DecodeGameData(ReceivePacket packet) {
        GameData retData = null;

        // The type code comes first in every event, so it is read here rather than in any subclass
        // Init.
        GameDataType type = (GameDataType)packet.Decode2();
        switch(type) {
            // Each case only constructs; field reading is left to the subclass's Init called
            // below.
            case GameDataType.GameDataType_CharacterPos:            retData = new GameDataCharacterPos();               break;
            case GameDataType.GameDataType_ShotStart:               retData = new GameDataShotStart();                  break;
            case GameDataType.GameDataType_ShotEnd:                 retData = new GameDataShotEnd();                    break;
            case GameDataType.GameDataType_Map:                     retData = new GameDataMap();                        break;
            case GameDataType.GameDataType_BlockCreate:             retData = new GameDataBlockCreate();                break;
            case GameDataType.GameDataType_BlockDestroy:            retData = new GameDataBlockDestroy();               break;
            case GameDataType.GameDataType_BlockDurationZero:       retData = new GameDataBlockDurationZero();          break;
            case GameDataType.GameDataType_ComboAttack:             retData = new GameDataComboAttack();                break;
            case GameDataType.GameDataType_AttackDiscountByCreateBlock: retData = new GameDataAttackDiscountByCreateBlock(); break;
            case GameDataType.GameDataType_UseSkill:                retData = new GameDataUseSkill();                   break;
            case GameDataType.GameDataType_Lose:                    retData = new GameDataLose();                       break;
            case GameDataType.GameDataType_InteractiveTurnCount:    retData = new GameDataInteractiveTurnCount();       break;
            case GameDataType.GameDataType_BlockMove: retData = new GameDataBlockMove(); break;
            // Returning here skips Init, leaving the rest of this event's bytes unread in the
            // packet.
            default: Debug.LogError("[GameData] Invalid GameDataType : " + type); return null;
        }

        // Init is virtual, so this dispatches to the subclass reader chosen above.
        retData.Init(packet);
        return retData;
    }
}

public class GameDataCharacterPos : GameData {

    public GameDataCharacterPos() {
        SetType(GameDataType.GameDataType_CharacterPos);
    }

    //---------
    Vector2 m_pos = Vector2.zero;
    public Vector2 pos {
        get { return m_pos; }
    }

    public override void Init(ReceivePacket packet) {
        base.Init(packet);

        // x is read before y; swapping these reads would transpose the position.
        m_pos.x = packet.DecodeFloat();
        m_pos.y = packet.DecodeFloat();
    }
}

public class GameDataShotStart : GameData {

    public GameDataShotStart() {
        SetType(GameDataType.GameDataType_ShotStart);
    }

    public override void Init(ReceivePacket packet) {
        base.Init(packet);
        // Setting the type again leaves it unchanged, since the constructor already set the same
        // value; the event carries no fields of its own.
        SetType(GameDataType.GameDataType_ShotStart);
    }
}

public class GameDataShotEnd : GameData {

    public GameDataShotEnd() {
        SetType(GameDataType.GameDataType_ShotEnd);
    }

    public override void Init(ReceivePacket packet) {
        // No fields follow the type code for this event.
        base.Init(packet);
    }
}

public class GameDataMap : GameData {
    
    public GameDataMap() {
        SetType(GameDataType.GameDataType_Map);
    }

    //---------
    /** 한 이닝에서 보드판이 몇개가 터졌나 */
    private int m_combo;
    /// <summary>
    /// The setter lets callers overwrite the decoded combo afterwards.
    /// </summary>
    public int combo {
        get { return m_combo; }
        set { m_combo = value; }
    }

    /** 각 블록 정보 */
    private List<MapData> m_mapData = new List<MapData>();
    public List<MapData> mapData {
        get { return m_mapData; }
    }

    public override void Init(ReceivePacket packet) {
        base.Init(packet);

        // Layout: a two-byte combo count, a two-byte entry count, then per entry one-byte x and y,
        // a four-byte block key and two-byte initial and current durations.
        m_combo = packet.Decode2();

        // The list is cleared first, so calling Init again on the same object replaces the
        // entries.
        m_mapData.Clear();
        int dataCount = packet.Decode2();
        for(int i = 0;i < dataCount; ++i) {
            MapData mapData = new MapData();
            mapData.x = packet.Decode1();
            mapData.y = packet.Decode1();
            // Under the default unchecked conversion, keys at or above 2^31 become negative ints.
            mapData.blockInfoKey = (int)packet.Decode4(); // uint -> int casting;
            mapData.initDuration = packet.Decode2();
            mapData.duration = packet.Decode2();
            m_mapData.Add(mapData);
        }
    }
}

public class GameDataBlockCreate : GameData {

    public GameDataBlockCreate() {
        SetType(GameDataType.GameDataType_BlockCreate);
    }

    /** 각 블록 정보 */
    private List<MapData> m_mapData = new List<MapData>();
    public List<MapData> mapData {
        get { return m_mapData; }
    }

    public override void Init(ReceivePacket packet) {
        base.Init(packet);

        m_mapData.Clear();
        // Same per-entry layout as the map event but without the leading combo field.
        int dataCount = packet.Decode2();
        for(int i = 0;i < dataCount; ++i) {
            MapData mapData = new MapData();
            mapData.x = packet.Decode1();
            mapData.y = packet.Decode1();
            mapData.blockInfoKey = (int)packet.Decode4(); // uint -> int casting;
            mapData.initDuration = packet.Decode2();
            mapData.duration = packet.Decode2();
            m_mapData.Add(mapData);
        }
    }
}

public class GameDataBlockDestroy : GameData {

    public GameDataBlockDestroy() {
        SetType(GameDataType.GameDataType_BlockDestroy);
    }

    //---------
    private int m_combo;
    public int combo {
        get { return m_combo; }
        set { m_combo = value; }
    }

    private List<Vector2> m_pos = new List<Vector2>();
    public List<Vector2> pos {
        get { return m_pos; }
    }


    public override void Init(ReceivePacket packet) {
        base.Init(packet);

        // Reads combo, an entry count, then one-byte x and y per position, stored as Vector2.
        m_combo = packet.Decode2();

        int dataCount = packet.Decode2();
        for(int i = 0; i < dataCount; ++i) {
            Vector2 curr = Vector2.zero;
            curr.x = packet.Decode1();
            curr.y = packet.Decode1();
            m_pos.Add(curr);
        }
    }
}

public class GameDataBlockDurationZero : GameData {

    public GameDataBlockDurationZero() {
        SetType(GameDataType.GameDataType_BlockDurationZero);
    }

    //---------
    private int m_combo;
    public int combo {
        get { return m_combo; }
        set { m_combo = value; }
    }

    private List<Vector2> m_pos = new List<Vector2>();
    public List<Vector2> pos {
        get { return m_pos; }
    }


    public override void Init(ReceivePacket packet) {
        base.Init(packet);

        // Same layout as the destroy event: combo, count, then byte x and y pairs.
        m_combo = packet.Decode2();

        int dataCount = packet.Decode2();
        for(int i = 0; i < dataCount; ++i) {
            Vector2 curr = Vector2.zero;
            curr.x = packet.Decode1();
            curr.y = packet.Decode1();
            m_pos.Add(curr);
        }
    }
}

public class GameDataComboAttack : GameData {

    public GameDataComboAttack() {
        SetType(GameDataType.GameDataType_ComboAttack);
    }

    /// <summary>
    /// Fields in the order Init reads them; the property setters let callers adjust them after
    /// decoding.
    /// </summary>
    private int m_sendIdx;
    private int m_combo;

    private int m_attackAllCount;
    private int m_attackedCount;
    private int m_discountAttackedCount;

    private int m_attackCount;
    private List<bool> m_isMirror;

    public int sendIdx {
        get { return m_sendIdx; }
        set { m_sendIdx = value; }
    }

    public int combo {
        get { return m_combo; }
        set { m_combo = value; }
    }

    public int attackAllCount {
        get { return m_attackAllCount; }
        set { m_attackAllCount = value; }
    }

    public int attackedCount {
        get { return m_attackedCount; }
        set { m_attackedCount = value; }
    }

    public int discountAttackedCount {
        get { return m_discountAttackedCount; }
        set { m_discountAttackedCount = value; }
    }

    public int attackCount {
        get { return m_attackCount; }
        set { m_attackCount = value; }
    }

    public List<bool> isMirror {
        get { return m_isMirror; }
        set { m_isMirror = value; }
    }

    public override void Init(ReceivePacket packet) {
        base.Init(packet);

        // Six two-byte fields in this order, then one byte per slot for GameStage.MaxSlotCount
        // slots, where 1 means true and any other value false.
        m_sendIdx = packet.Decode2();
        m_combo = packet.Decode2();        

        m_attackAllCount = packet.Decode2();
        m_attackedCount = packet.Decode2();
        m_discountAttackedCount = packet.Decode2();

        m_attackCount = packet.Decode2();
        // The list is created on the first Init and reused afterwards.
        if(m_isMirror == null)
            m_isMirror = new List<bool>();

        for(int i = 0; i < GameStage.MaxSlotCount; ++i) {
            m_isMirror.Add(packet.Decode1() == 1);
        }
    }
}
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
	/// Two two-byte fields: sender index, then discount.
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
	/// Skill index is one byte, while skill id and mirror time are two bytes each.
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
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		// The only field is a one-byte rank.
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
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		// Skill id and item count, two bytes each.
		m_skillId = packet.Decode2();
		m_itemCount = packet.Decode2();
	}
}
public class GameDataBlockMove : GameData {
	private int m_fromX;
	private int m_fromY;
	/// <summary>
	/// Coordinates are stored as ints though each arrives as a single byte.
	/// </summary>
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
	public override void Init(ReceivePacket packet) {
		base.Init(packet);
		// Four one-byte board coordinates: source x and y, then target x and y.
		m_fromX = packet.Decode1();
		m_fromY = packet.Decode1();
		m_toX = packet.Decode1();
		m_toY = packet.Decode1();
	}
}
