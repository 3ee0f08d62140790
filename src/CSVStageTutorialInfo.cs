/// <summary>
/// Holds one tutorial row: a stage number, a game turn, a length and an angle.
/// </summary>
public class CSVStageTutorialInfo
{
    public int stageNum;
    public int gameTurn;
    public float length;
    public float angle;
} 
