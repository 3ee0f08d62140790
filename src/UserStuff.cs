/// <summary>
/// UserData.userStuff: options and one-time flags (sound, terms, rating, new-skill badge,
/// the in-game skill tutorial).
/// </summary>
public class UserStuff
{
    /// <summary>
    /// The sound options start on and every other flag starts off; Reset and the defaults in Load
    /// keep the same starting values.
    /// </summary>
    public bool bgmOn = true;
    public bool sfxOn = true;
    public bool isNewSkill = false;
    public bool showRatingIgnore = false;
    public bool termsGame = false;
    public bool termsUser = false;
    public bool tutorialGameSkill = false;
    public float tutorialGameSkillTime = 0.0f;     // Time.time when the skill tutorial began; not saved

    public void Reset()
    {
        bgmOn = true;
        sfxOn = true;
        isNewSkill = false;
        showRatingIgnore = false;
        termsGame = false;
        termsUser = false;
        tutorialGameSkill = false;
        tutorialGameSkillTime = 0.0f;
    }

    public void Save()
    {
        // Each flag is stored as 1 or 0 under its own key, and Load reads back the same key
        // strings.
        SecurityPlayerPrefs.SetInt("Stuff_Bgm", bgmOn ? 1 : 0);
        // This key is spelled without the underscore the other keys use, and Load reads the same
        // spelling.
        SecurityPlayerPrefs.SetInt("StuffSfxOn", sfxOn ? 1 : 0);
        SecurityPlayerPrefs.SetInt("Stuff_NewSkill", isNewSkill ? 1 : 0);
        SecurityPlayerPrefs.SetInt("Stuff_RatingIgnore", showRatingIgnore ? 1 : 0);
        SecurityPlayerPrefs.SetInt("Stuff_TermsGame", termsGame ? 1 : 0);
        SecurityPlayerPrefs.SetInt("Stuff_TermsUser", termsUser ? 1 : 0);
        SecurityPlayerPrefs.SetInt("Stuff_TutorialGameSkill", tutorialGameSkill ? 1 : 0);
    }

    public void Load()
    {
        // Only a stored 1 reads as true. The sound keys default to 1, so sound stays on when
        // nothing is stored; the other keys default to 0 and so stay off.
        bgmOn = SecurityPlayerPrefs.GetInt("Stuff_Bgm", 1) == 1;
        sfxOn = SecurityPlayerPrefs.GetInt("StuffSfxOn", 1) == 1;
        isNewSkill = SecurityPlayerPrefs.GetInt("Stuff_NewSkill", 0) == 1;
        showRatingIgnore = SecurityPlayerPrefs.GetInt("Stuff_RatingIgnore", 0) == 1;
        termsGame = SecurityPlayerPrefs.GetInt("Stuff_TermsGame", 0) == 1;
        termsUser = SecurityPlayerPrefs.GetInt("Stuff_TermsUser", 0) == 1;
        tutorialGameSkill = SecurityPlayerPrefs.GetInt("Stuff_TutorialGameSkill", 0) == 1;
        // Always cleared on load, so no skill-tutorial start time from before the load survives.
        tutorialGameSkillTime = 0.0f;
    }
}
