using UnityEngine;
using System.Collections.Generic;
using Tapjoy;         

/// <summary>
/// Base class for match events. DecodeGameData reads a 2-byte type, then the matching subclass
/// reads its own fields in a fixed order.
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

        // Each subclass Init must read exactly the fields the server writes, in the same order, or
        // every later read shifts.
        GameDataType type = (GameDataType)packet.Decode2();
        switch(type) {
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
            default: Debug.LogError("[GameData] Invalid GameDataType : " + type); return null;
        }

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

        // The position is two floats, x then y.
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
        SetType(GameDataType.GameDataType_ShotStart);
    }
}

public class GameDataShotEnd : GameData {

    public GameDataShotEnd() {
        SetType(GameDataType.GameDataType_ShotEnd);
    }

    public override void Init(ReceivePacket packet) {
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

        // Layout: combo (2 bytes), count (2 bytes), then for each block x (1), y (1), key (4),
        // initDuration (2), duration (2).
        m_combo = packet.Decode2();

        // Cleared so that a reused object does not keep blocks from an earlier packet.
        m_mapData.Clear();
        int dataCount = packet.Decode2();
        for(int i = 0;i < dataCount; ++i) {
            MapData mapData;
            mapData = new MapData();
            mapData.x = packet.Decode1();
            mapData.y = packet.Decode1();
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
        // Same per-block layout as the map event, without the leading combo.
        int dataCount = packet.Decode2();
        for(int i = 0;i < dataCount; ++i) {
            MapData mapData;
            mapData = new MapData();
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

        // Layout: combo (2 bytes), count (2 bytes), then count pairs of 1-byte x and y.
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

        // Six 2-byte fields in fixed order, followed by four 1-byte mirror flags.
        m_sendIdx = packet.Decode2();
        m_combo = packet.Decode2();        

        m_attackAllCount = packet.Decode2();
        m_attackedCount = packet.Decode2();
        m_discountAttackedCount = packet.Decode2();

        m_attackCount = packet.Decode2();
        if(m_isMirror == null)
            m_isMirror = new List<bool>();

        for(int i = 0; i < 4; ++i) {
            // Only a byte value of 1 counts as true.
            m_isMirror.Add(packet.Decode1() == 1 ? true : false);
        }
    }
}
