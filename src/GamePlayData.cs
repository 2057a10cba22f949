/*
 * Declares the serializable progress record, the asset types for obstacle sets, themes and
 * vehicles, and the small records that carry what is saved. Theme and vehicle assets clone each
 * other through CopyData. Each save record takes its index and owned flag from an asset through
 * SetData, and the asset takes them back through SetSaveData. SaveData bundles the progress with
 * those records for serialization.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class GamePlayData
{
    /// <summary>
    /// A new record starts at level 1 with 80 experience needed. DataManager's level calculation
    /// changes these three fields together.
    /// </summary>
    public int m_level = 1;
    public int m_curExp = 0;
    public int m_levelExp = 80;
    public int m_gamePlayCount = 0;
    public int m_lastScore = 0;
    public int m_bestScore = 0;
    public int m_totalScore = 0;
    public float m_lastDriveTime = 0.0f;
    public float m_bestDriveTime = 0.0f;
    public float m_totalDriveTime = 0.0f;
    public bool m_isBGM = true;
    public bool m_isSE = true;
    public bool m_isTutorial = true;
    /// <summary>
    /// DataManager clears this flag when a loaded level is 3 or above.
    /// </summary>
    public bool m_isReview = true;

    public int m_curThemaIDX;
    public int m_curVehicleIDX;
    public int m_haveThemaCount;
    public int m_haveVehicleCount;
}

[Serializable]
public class ObstacleSetData : ScriptableObject
{
    public int m_idx;
    public RoadDifficulty m_diffculty;
    public float m_interVal;
    public float m_totalDistance;                       // 진행할 거리
    public List<ObstacleType> m_line1 = null;
    public List<ObstacleType> m_line2 = null;

    // Copy
    public void CopyData(ObstacleSetData data)
    {
        // New lists are created so the copy never shares its lists with the source. A source with
        // a null line list makes the loops below throw.
        m_idx = data.m_idx;
        m_diffculty = data.m_diffculty;
        m_interVal = data.m_interVal;
        m_totalDistance = data.m_totalDistance;

        m_line1 = new List<ObstacleType>();
        m_line2 = new List<ObstacleType>();

        foreach (var type in data.m_line1)
        {
            m_line1.Add(type);
        }

        foreach (var type in data.m_line2)
        {
            m_line2.Add(type);
        }
    }
}

[Serializable]
public class ThemaData : ScriptableObject
{
    public int m_idx;
    public bool m_isGetThema;
    public string m_resPath;
    public string m_uiTexPath;
    [HideInInspector]
    public Texture m_uiTex;
    public int m_levelCondition;
    public int m_scoreCondition;
    public int m_driveDisCondition;

    /// <summary>
    /// Restores only the saved index and owned flag. Paths, conditions and the texture keep their
    /// current values.
    /// </summary>
    public void SetSaveData(ThemaSaveData data)
    {
        m_idx = data.m_idx;
        m_isGetThema = data.m_isGetThema;
    }

    /// <summary>
    /// Copies every field. The texture reference is shared rather than reloaded.
    /// </summary>
    public void CopyData(ThemaData data)
    {
        m_idx = data.m_idx;
        m_isGetThema = data.m_isGetThema;
        m_resPath = data.m_resPath;
        m_levelCondition = data.m_levelCondition;
        m_scoreCondition = data.m_scoreCondition;
        m_driveDisCondition = data.m_driveDisCondition;

        m_uiTexPath = data.m_uiTexPath;
        m_uiTex = data.m_uiTex;
    }
}

[Serializable]
public class ThemaSaveData
{
    /// <summary>
    /// Only these two theme fields reach the save file.
    /// </summary>
    public int m_idx;
    public bool m_isGetThema;

    public void SetData(ThemaData data)
    {
        m_idx = data.m_idx;
        m_isGetThema = data.m_isGetThema;
    }
}

/// <summary>
/// What the save file holds: the progress and the owned flags of every theme and vehicle.
/// </summary>
[Serializable]
public class SaveData
{
    /// <summary>
    /// Serialized as a whole, and on load it replaces the live progress.
    /// </summary>
    public GamePlayData m_gamePlayData;
    public List<ThemaSaveData> m_ThemaDataList = new List<ThemaSaveData>();
    public List<VehicleSaveData> m_VehicleDataList = new List<VehicleSaveData>();
}

[Serializable]
public class UserData
{
    public string m_gameVer = null;
}

[Serializable]
public class VehicleData : ScriptableObject
{
    public int m_idx;
    public bool m_isGetVehicle;
    public string m_resPath;
    public string m_uiTexPath;
    [HideInInspector]
    public Texture m_uiTex;
    public int m_levelCondition;
    public int m_scoreCondition;
    public int m_driveDisCondition;
    /// <summary>
    /// A speed factor that CopyData copies but the save file does not store.
    /// </summary>
    public float m_turnSpeed = 1.0f;

    /// <summary>
    /// As in the theme version, restores only the index and the owned flag.
    /// </summary>
    public void SetSaveData(VehicleSaveData data)
    {
        m_idx = data.m_idx;
        m_isGetVehicle = data.m_isGetVehicle;
    }

    public void CopyData(VehicleData data)
    {
        m_idx = data.m_idx;
        m_isGetVehicle = data.m_isGetVehicle;
        m_resPath = data.m_resPath;
        m_levelCondition = data.m_levelCondition;
        m_scoreCondition = data.m_scoreCondition;
        m_driveDisCondition = data.m_driveDisCondition;

        m_uiTexPath = data.m_uiTexPath;
        m_uiTex = data.m_uiTex;

        m_turnSpeed = data.m_turnSpeed;
    }
}

[Serializable]
public class VehicleSaveData
{
    /// <summary>
    /// Only these two vehicle fields reach the save file.
    /// </summary>
    public int m_idx;
    public bool m_isGetVehicle;

    public void SetData(VehicleData data)
    {
        m_idx = data.m_idx;
        m_isGetVehicle = data.m_isGetVehicle;
    }
}
