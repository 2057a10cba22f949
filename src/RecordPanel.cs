/*
 * Shows the player's lifetime statistics, refreshed from DataManager on every enable, and opens
 * the social achievement and leaderboard screens.
 */
using UnityEngine;
using System.Linq;

public class RecordPanel : UIBase
{
    [SerializeField] UIPanel m_panel;

    [Space]
    [SerializeField] UILabel m_playCount;
    [SerializeField] UILabel m_totalScore;
    [SerializeField] UILabel m_bestScore;
    [SerializeField] UILabel m_bestDriveTime;
    [SerializeField] UILabel m_themaCount;
    [SerializeField] UILabel m_vehicleCount;

    [SerializeField] UIButton m_btnAchivement;
    [SerializeField] UIButton m_btnLeaderBoard;

    DataManager m_DM;

    public override string Name { get { return gameObject.name; } }
    public override int Depth
    {
        get { return m_panel.depth; }
        set
        {
            m_panel.depth = value;
        }
    }

    private void Awake()
    {
        m_DM = DataManager.Instance;

        OnEnableEvent += () =>
        {
            m_playCount.text = string.Format("{0}", m_DM.m_gamePlayData.m_gamePlayCount);
            m_totalScore.text = string.Format("{0}", m_DM.m_gamePlayData.m_totalScore);
            m_bestScore.text = string.Format("{0}", m_DM.m_gamePlayData.m_bestScore);

            float sec = m_DM.m_gamePlayData.m_bestDriveTime;
            // The int cast truncates the best drive time to whole seconds.
            m_bestDriveTime.text = string.Format("{0} sec", (int)sec);

            // Shown as DataManager's active count over the full list size, for example "3 / 8".
            m_themaCount.text = string.Format("{0} / {1}", m_DM.GetActiveThemaCount(),m_DM.m_ThemaDataList.Count);
            m_vehicleCount.text = string.Format("{0} / {1}", m_DM.GetActiveVehicleCount(), m_DM.m_VehicleDataList.Count);
        };

        // These two buttons call the social service directly and play no click sound.
        m_btnAchivement.onClick.Add(new EventDelegate(() =>
        {
            SocialManager.Instance.m_social.ShowAchievementUI();
        }));

        m_btnLeaderBoard.onClick.Add(new EventDelegate(() =>
        {
            SocialManager.Instance.m_social.ShowLeaderBoardUI();
        }));
    }
}
