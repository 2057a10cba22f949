/*
 * Builds one-time milestones from the level conditions of the theme data, in reverse order of that
 * data.
 */
using System;

public class RoadAchievement : AchievmentBase<int>
{
    public override void Init()
    {
        if (m_achievementList.Count > 0)
        {
            m_achievementList.Clear();
        }

        DataManager dataManager = DataManager.Instance;
        for (int i = 0; i < dataManager.m_ThemaDataList.Count; i++)
        {
            m_achievementList.Add(dataManager.m_ThemaDataList[i].m_levelCondition);
        }

        // The check reports the first entry it reaches, so it reports the highest one reached only
        // if the data is in ascending order.
        m_achievementList.Reverse();
    }

    /// <summary>
    /// Reports and removes one milestone per call, or reports Fail with 0 when none is at or below
    /// `lv`.
    /// </summary>
    public override void CheckAchievement(int lv, Action<AchievementResult, int> result)
    {
        for (int i = 0; i < m_achievementList.Count; i++)
        {
            if (m_achievementList[i] <= lv)
            {
                result(AchievementResult.Success, m_achievementList[i]);

                m_achievementList.Remove(m_achievementList[i]);

                return;
            }
        }

        result(AchievementResult.Fail, 0);
    }
}
