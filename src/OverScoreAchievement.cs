/*
 * Awards score milestones, each one once, from a list kept in descending order.
 */
using System;

public class OverScoreAchievement : AchievmentBase<int>
{
    public override void Init()
    {
        if (m_achievementList.Count > 0)
        {
            m_achievementList.Clear();
        }

        // The descending order makes the check below report the highest milestone reached.
        m_achievementList.Add(1000);
        m_achievementList.Add(700);
        m_achievementList.Add(500);
        m_achievementList.Add(300);
        m_achievementList.Add(200);
        m_achievementList.Add(150);
        m_achievementList.Add(100);
        m_achievementList.Add(70);
        m_achievementList.Add(50);
        m_achievementList.Add(30);
    }

    /// <summary>
    /// Reports only one milestone per call. For example, a score of 250 gives 200, which is then
    /// removed, and a second call with 250 gives 150. If nothing is reached, Fail is reported with
    /// 0.
    /// </summary>
    public override void CheckAchievement(int score, Action<AchievementResult, int> result)
    {
        for (int i = 0; i < m_achievementList.Count; i++)
        {
            if (m_achievementList[i] <= score)
            {
                result(AchievementResult.Success, m_achievementList[i]);

                m_achievementList.Remove(m_achievementList[i]);

                return;
            }
        }

        result(AchievementResult.Fail, 0);
    }
}
