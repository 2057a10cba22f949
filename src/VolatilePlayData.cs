using UnityEngine;

public class VolatilePlayData
{
    public int m_getExp;// 획득한 경험치 count
    public int m_IngameScore;// 게임 내 획득한 점수


    public float m_timeRecord;// 내가 플레이한 조각들의 결산용 변수
    public int m_curGamePlayCount;

    /// <summary>
    /// The count starts at 1, not 0.
    /// </summary>
    public int m_continueCount = 1;

    public VolatilePlayData() { }

}
