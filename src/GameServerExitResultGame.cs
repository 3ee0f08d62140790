/// <summary>
/// Requests the result of a finished game as soon as the job is initialized. When the server's
/// session-exit-result packet arrives while the job is still waiting, it decodes the player's final
/// slot state, rank, level score, grade before and after, and win streak into the local player's
/// game slot. The acknowledgement byte decides whether the job succeeds. On a negative
/// acknowledgement nothing further is decoded.
/// </summary>
public class GameServerExitResultGame : GameServerJob
{
    #region OVERRIDE
    /// <summary>
    /// GameServerExitResultGame 초기화
    /// </summary>
    /// <param name="param00">param00 : </param>
    /// <param name="param01"></param>
    /// <param name="param02"></param>
    /// <param name="param03"></param>
    public override void Init(int param00 = 0, int param01 = 0, int param02 = 0, int param03 = 0)
    {
        base.Init(param00, param01, param02, param03);

        // The request goes out right after base initialization, and its reply is matched in
        // OnPacket below.
        GameServerManager.Inst.SendReqExitResultGame();
    }

    public override void OnPacket(ReceivePacket packet)
    {
        // Packets that arrive once the job has stopped waiting are dropped without being decoded.
        if (m_isWaiting == false)
            return;

        enGeneralServerPacket type = packet.packetType;
        switch (type)
        {
            case enGeneralServerPacket.ksSessionExitResult:
                {
                    // Only a byte of exactly 1 counts as acknowledged; any other value skips the
                    // payload and reports failure.
                    bool ack = packet.Decode1() == 1;
                    if (ack == true)
                    {
                        GameSlot.State state = (GameSlot.State)packet.Decode1();
                        int gameResult = packet.Decode1();
                        int level = packet.Decode1();
                        int levelScore = (int)packet.Decode4();
                        int beforeUserGrade = (int)packet.Decode4();
                        int afterUserGrade = (int)packet.Decode4();
                        int winStreakCount = (int)packet.Decode4();
                        // The state is set before the result, and both calls take the game result
                        // as the rank.
                        GameStage.Inst.gameSlotMySelf.SetState(state, gameResult);
                        GameStage.Inst.gameSlotMySelf.SetGameResult(gameResult, levelScore, beforeUserGrade, afterUserGrade, winStreakCount);
                    }
                    SetSuccess(ack);
                }
                break;
        }
    }
    #endregion
}
