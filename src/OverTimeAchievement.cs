/*
 * Awards survival-time milestones in seconds, each once, from a descending list.
 */
using System;

public class OverTimeAchievement : AchievmentBase<float>
{
    public override void Init()
    {
        if (m_achievementList.Count > 0)
        {
            m_achievementList.Clear();
        }

        m_achievementList.Add(600);
        m_achievementList.Add(300);
        m_achievementList.Add(180);
        m_achievementList.Add(120);
        m_achievementList.Add(60);
    }

    /// <summary>
    /// Works like the score check. For example, a time of 200 reports 180 and removes it, and the
    /// next call with 200 reports 120.
    /// </summary>
    public override void CheckAchievement(float time, Action<AchievementResult, float> result)
    {
        for (int i = 0; i < m_achievementList.Count; i++)
        {
            if (m_achievementList[i] <= time)
            {
                result(AchievementResult.Success, m_achievementList[i]);

                m_achievementList.Remove(m_achievementList[i]);

                return;
            }
        }

        result(AchievementResult.Fail, 0);
    }
}
