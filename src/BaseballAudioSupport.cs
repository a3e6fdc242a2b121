using UnityEngine;
using Quadarel;

public class BaseballAudioSupport : MonoBehaviour
{
    public BaseballAudioSupport()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DefensiveCheer(int numberOfKids, float volumePercent = 0.5f)
    {
        for (int i = 0; i < numberOfKids; ++i)
        {
            // Pick a random kid
            int index = UnityEngine.Random.Range(0, 9);
            BaseballPlayer kid = Singleton<BaseballGame>.Instance.DefensiveTeam.GetPlayer(index);
            // Staggers the cheers by 0.1 s each so that they do not all start together. The
            // defensive cheers also start 0.25 s later.
            float delay = i * 0.1f;
            // Check they exist (we should always populate a full team...)
            if (kid != null)
            {
                // The clip name is built from the kid ID, so every kid needs a "VO_Cheer_<ID>"
                // clip.
                GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Cheer_" + kid.kid.ID, true, 0.25f+delay, volumePercent);
            }
        }
    }

    public void OffensiveCheer(int numberOfKids, float volumePercent = 0.25f)
    {
        for (int i = 0; i < numberOfKids; ++i)
        {
            // Pick a random kid
            int index = UnityEngine.Random.Range(0, 9);
            BaseballPlayer kid = Singleton<BaseballGame>.Instance.OffensiveTeam.GetPlayer(index);
            float delay = i * 0.1f;
            // Check they exist (we should always populate a full team...)
            if (kid != null)
            {
                GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Cheer_" + kid.kid.ID, true, 0.1f + delay, volumePercent);
            }
        }
    }

    // Limited to only the batter
    public void BatterCheer()
    {
        BaseballPlayer kid = Singleton<BaseballGame>.Instance.OffensiveTeam.GetBatterRunner();

        // Check they exist (we should always populate a full team...)
        if (kid != null)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Cheer_" + kid.kid.ID, true, 0.0f, 1f);
        }
    }

    public void SmackTalkFielding()
    {
        // Pick a random kid
        int index = UnityEngine.Random.Range(0, 9);
        BaseballPlayer kid = Singleton<BaseballGame>.Instance.DefensiveTeam.GetPlayer(index);

        // Check they exist (we should always populate a full team...)
        if (kid != null && kid.kid.IsPro == false)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Base_FieldTaunt_" + kid.kid.ID,false, 0f, 1f);
        }
    }

    public void SmackTalkBatting()
    {
        BaseballPlayer kid = Singleton<BaseballGame>.Instance.OffensiveTeam.GetBatterRunner();

        if (kid != null && kid.kid.IsPro == false)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_BattingSmackTalk_" + kid.kid.ID,false, 0f, 1f);
        }
    }

    public void CommentatorRunScored(BaseballPlayer player)
    {
        // The commentary line is chosen by gender. Nothing is played for pros or a null player.
        if (player != null && player.kid.IsPro == false)
        {
            if (player.kid.IsMale)
            {
                GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Base_HeScores", false, 0f, 1f);
            }
            else
            {
                GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Base_SheScores", false, 0f, 1f);
            }
        }
    }

}
