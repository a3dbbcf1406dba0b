/*
 * Reports Google Play achievements: one unlocks an achievement fully, the other increments an
 * incremental achievement by one step.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchUnlock : MonoBehaviour
{
   public void achunlockMethod(string achıd)
    {
    Social.ReportProgress(achıd, 100.0f, (bool success) =>
    {    });

    }

    public void inchach(string achıd)
    {

        PlayGamesPlatform.Instance.IncrementAchievement(achıd,1,(bool success)=>
        {
        });

    }
}
