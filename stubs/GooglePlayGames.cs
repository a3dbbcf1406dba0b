// Stand-in for the Play Games plug-in, whose service can't be had here: it records the steps of
// each incremental achievement and always answers success.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public Dictionary<string, int> steps = new Dictionary<string, int>();

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            this.steps[achievementID] = this.steps.GetValueOrDefault(achievementID) + steps;
            callback(true);
        }
    }
}
