using UnityEngine;

/// <summary>
/// Only static members are used; the constructor holds no state.
/// </summary>
public class GameFormula
{
    public GameFormula ()
    {
    }

    /// <summary>
    /// 해당 레벨에 도달하기 위한 필요 경험치를 반환
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static int LvToExp(int lv)
    {
        int level = lv;

        // Levels below 1 need 0 experience. CalcLevel then treats any gain as enough to level up.
        if (level < 1) // 레벨이 1보다 작으면 0을 반환
            return 0;

        // Levels from 30 up all share the level-30 requirement.
        if (level >= 30) // 레벨이 30 이상 넘어가지 못하게 방지
            level = 30;

        int needExp = 80; // 1레벨 -> 2레벨 필요 경험치
        float expWeight = 0.08f; // 상승 비율

        if (level == 1) // 레벨이 1일경우 80을 반환
        {
            return needExp;
        }
        else
        {
            // Each step adds the current weight and truncates. For example, level 2 is 80 + 6.4,
            // giving 86, and level 3 is 86 + 6.88, giving 92.
            for (int i = 2; i < level + 1; ++i) // 레벨만큼 반복문을 사용해서 필요경험치 계산
            {
                // The weight rises by 0.03 at levels 11 and 21 only, because of the cap at 30. It
                // is about 0.08 for levels 2–10, 0.11 for 11–20 and 0.14 for 21–30.
                if (i % 10 == 1)
                    expWeight += 0.03f;

                needExp = (int)(needExp + needExp * expWeight);
            }
            return needExp;
        }
    }

    /// <summary>
    /// 해당 레벨에 도달하기 위해 필요한 경험치 상승 비율을 반환
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static float LvToExpRate(int lv)
    {
        int level = lv;

        if (level < 1)
            return 0;

        if (level >= 30)
            level = 30;

        // Uses the same weight schedule as LvToExp: about 0.08 up to level 10, 0.11 up to 20, and
        // 0.14 up to 30.
        float expWeight = 0.08f;
        for (int i = 2; i < level + 1; ++i)
        {
            if (i % 10 == 1)
                expWeight += 0.03f;
        }
        return expWeight;
    }


    /// <summary>
    /// 플레이어의 현재 레벨, 현재 경험치, 다음 레벨까지 필요한 상세 경험치, 획득 경험치를 토대로 결과값를 산출해서 입력한 레퍼런스 변수들에 적용
    /// </summary>
    /// <param name="curLv">현재 레벨</param>
    /// <param name="curExp">현재 경험치</param>
    /// <param name="levelExp">다음 레벨까지 필요 경험치</param>
    /// <param name="getExp">획득한 경험치</param>
    public static void CalcLevel(ref int curLv, ref int curExp, ref int levelExp, int getExp)
    {
        // At the cap, the current experience is reset to 0 and any leftover gain is discarded.
        if (curLv >= 30) // 30 이상 레벨상승 방지
        {
            curLv = 30;
            curExp = 0;
            levelExp = LvToExp(curLv);  
            return;
        }

        levelExp = LvToExp(curLv); // 다음 레벨까지 필요 경험치를 계산
        Debug.Log("level : " + curLv);
        Debug.Log("level exp : " + levelExp);
        if (levelExp <= curExp + getExp) // 만약 다음 레벨까지 필요 경험치가 현재의 경험치 + 획득한 경험치보다 적거나 같으면 
        {
            ++curLv; // 레벨업
            curExp = curExp + getExp - levelExp; // 현재 경험치 = 현재 경험치 + 획득한 경험치 - 레벨업에 필요한 경험치
            // Each recursive call passes 0 as the gain, because the leftover is already in curExp.
            // For example, level 1 with 0 experience gaining 200 becomes level 2 with 120, then
            // level 3 with 34, then stops, since 34 is below 92.
            CalcLevel(ref curLv, ref curExp, ref levelExp, 0); // 레벨업이 한번이 아닐 수 있기 때문에, 재귀 이용해서 1레벨쩨 호출해서 획득했던 현재 경험치 만큼 레벨업 상태 검사
        }
        else
            curExp = curExp + getExp; // 검사 끝나면 현재 경험치 갱신 후 종료
    }

    /// <summary>
    /// 플레이어의 현재 레벨, 현재 경험치, 다음 레벨까지 필요한 상세 경험치, 획득 경험치를 토대로 결과값를 산출해서 반환
    /// </summary>
    /// <param name="curLv">현재 레벨</param>
    /// <param name="curExp">현재 경험치</param>
    /// <param name="levelExp">다음 레벨까지 필요 경험치</param>
    /// <param name="getExp">획득한 경험치</param>

    public static int CalcLevel(int curLv, int curExp, int levelExp, int getExp)
    {
        // The arguments are copies, so the caller's values stay unchanged; only the resulting level
        // is returned.
        if (curLv >= 30) // 30 이상 레벨상승 방지
        {
            curLv = 30;
            curExp = 0;
            levelExp = LvToExp(curLv);
            return curLv;
        }

        levelExp = LvToExp(curLv);
        Debug.Log("level : " + curLv);
        Debug.Log("level exp : " + levelExp);
        if (levelExp <= curExp + getExp) // 만약 다음 레벨까지 필요 경험치가 현재의 경험치 + 획득한 경험치보다 적거나 같으면 
        {
            curLv++; // 레벨업
            curExp = curExp + getExp - levelExp; // 현재 경험치 = 현재 경험치 + 획득한 경험치 - 레벨업에 필요한 경험치
            CalcLevel(ref curLv, ref curExp, ref levelExp, 0); // 레벨업이 한번이 아닐 수 있기 때문에, 재귀 이용해서 1레벨쩨 호출해서 획득했던 현재 경험치 만큼 레벨업 상태 검사
        }
        else
            curExp += getExp; // 검사 끝나면 현재 경험치 갱신 후 종료

        return curLv;
    }

    //점수->경험치 환산
    public static int ScoreToExp(int score)
    {
        // Score converts to experience one to one.
        return score; 
    }

}
