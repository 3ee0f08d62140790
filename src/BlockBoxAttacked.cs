/*
 * Runs a normal box with an animated face that keeps cycling through random idle animations. Init
 * starts the first one, and LateUpdate plays a new random pick each time the current one's hold
 * time has passed.
 */
using UnityEngine;

//-----------------------------------------------------------------------------

public class BlockBoxAttacked : BlockBoxNormal 
{
    #region GameObject or Components

    public Animator m_goAniFace;
    #endregion 

    #region Variables
    /// <summary>
    /// Zero means no face animation has been scheduled yet, so LateUpdate does nothing before Init.
    /// </summary>
    private float m_aniFaceNextTime = 0f;
    private string[] AniFaceName = new string[]{
        "Ani_block_box_attack_face_00",
        "Ani_block_box_attack_face_01",
    };
    /// <summary>
    /// Parallel to AniFaceName: the same index gives each animation its hold time before the next
    /// pick.
    /// </summary>
    private float[] AniFaceTime = new float[]{
        1.5f,
        2.5f,
    };
    #endregion

    #region Unity Functions
    public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
        base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

        ShowFaceRandomAni();
	}

    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (m_aniFaceNextTime != 0 && Time.time > m_aniFaceNextTime)
        {
            ShowFaceRandomAni();
        }
    }
    #endregion

    #region Other Functions

    private void ShowFaceRandomAni()
    {
        // The upper bound of the int Random.Range is exclusive, so the index is 0 or 1. Picking 1
        // schedules the next change 2.5s later.
        int idx = Random.Range(0, AniFaceName.Length);
        m_goAniFace.Play(AniFaceName[idx]);
        m_aniFaceNextTime = Time.time + AniFaceTime[idx];
    }
    #endregion
}
