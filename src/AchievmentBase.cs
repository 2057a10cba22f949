using System;
using System.Collections.Generic;

/// <summary>
/// A list of achievement thresholds; Init fills it and CheckAchievement reports the highest one
/// reached, once.
/// </summary>
public abstract class AchievmentBase<T>
{
    protected List<T> m_achievementList = new List<T>();

    public abstract void Init();

    public abstract void CheckAchievement(T value, Action<AchievementResult, T> result);
}
