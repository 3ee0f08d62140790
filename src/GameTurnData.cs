/*
 * Snapshot of one turn's board and counters: a 9-row by 7-column grid of block data, the ball
 * start, coin and box counts and three skill-used flags. Copy overwrites this snapshot in place
 * from another, and ToString prints the scalar fields for logging.
 */
using UnityEngine;

public class GameTurnData {
    public int turn;
    public int blockMapLineIdx; // -1 이면 동일한 줄에서 처리.
    public Vector2 ballStartPos = new Vector2();

    /// <summary>
    /// Indexed [y, x]; every cell is allocated in the constructor, so Copy can fill cells without
    /// null checks.
    /// </summary>
    public BlockData[,] blockDataList = new BlockData[GameValue.BBTAN_BLOCK_COUNT_Y, GameValue.BBTAN_BLOCK_COUNT_X];

    public int userDataCoin;            // TAN CHEST Item 에서 사용.
    public int boxCount;                // Tool1에서 사용. TAN CHEST Item 에서 사용.
    public int boxDestroyCount;         // Tool1에서 사용. TAN CHEST Item 에서 사용.
    public bool[] skillUsed = new bool[3];

    public GameTurnData() {
        for(int i = 0; i < GameValue.BBTAN_BLOCK_COUNT_Y; ++i) {
            for(int j = 0; j < GameValue.BBTAN_BLOCK_COUNT_X; ++j) {
                blockDataList[i, j] = new BlockData();
            }
        }
    }

    public void Copy(GameTurnData data) {
        turn = data.turn;
        blockMapLineIdx = data.blockMapLineIdx;

        userDataCoin = data.userDataCoin;
        boxCount = data.boxCount;
        boxDestroyCount = data.boxDestroyCount;
        ballStartPos.x = data.ballStartPos.x;
        ballStartPos.y = data.ballStartPos.y;
        
        for(int i = 0; i < GameValue.BBTAN_BLOCK_COUNT_Y; ++i) {
            for(int j = 0; j < GameValue.BBTAN_BLOCK_COUNT_X; ++j) {
                // Copies through each existing cell's own Copy method instead of assigning the
                // source's cell objects.
                blockDataList[i, j].Copy(data.blockDataList[i, j]);
            }
        }

        for(int i = 0; i < 3; ++i) {
            skillUsed[i] = data.skillUsed[i];
        }
    }


    /// <summary>
    /// Only turn and line index are reset; grid, counts, ball position and skill flags keep their
    /// values.
    /// </summary>
    public void Reset() {
        turn = 0;
        blockMapLineIdx = -1;
    }

    public override string ToString() {
        return string.Format(
            "turn={0}, blockMapLineIdx={1}, userDataCoin={2}, boxCount={3}, boxDestroyCount={4}, skillUsed[0]={5}, skillUsed[1]={6}, skillUsed[2]={7}",
            turn, blockMapLineIdx, userDataCoin, boxCount, boxDestroyCount, skillUsed[0], skillUsed[1], skillUsed[2]);
    }
}
