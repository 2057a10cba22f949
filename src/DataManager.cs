/*
 * Builds the theme, vehicle and obstacle tables from assets under Resources, keeps a changeable
 * copy of the themes and vehicles plus the player's progress, and stores that state as
 * AES-encrypted JSON in a file under the persistent data path. Start runs InitTableData, then
 * InitData, then LoadData, and writes a new save when loading fails. The table lists are templates
 * that InitData copies. Only the working lists and m_gamePlayData are saved and loaded, and
 * CollectSaveData changes them after a run. The two count methods read the owned flags of the
 * working lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Newtonsoft.Json;
using RushBike_Library.Crypto;
using System.IO;

public class DataManager : MonoSingleton<DataManager>
{
    public UserData m_userData = null;
    public GamePlayData m_gamePlayData = null;
    [HideInInspector] public GamePlayData m_gamePlayDataTable = null;
    /// <summary>
    /// Working lists are copies of the tables. LoadData and CollectSaveData change their owned
    /// flags, and SaveData writes them.
    /// </summary>
    public List<ThemaData> m_ThemaDataList = null;
    /// <summary>
    /// Sorted by m_idx and holding the loaded UI textures. InitData copies from these lists, so
    /// they must be filled first.
    /// </summary>
    [HideInInspector] public List<ThemaData> m_themaDataTable = null;
    public List<VehicleData> m_VehicleDataList = null;
    [HideInInspector] public List<VehicleData> m_vehicleDataTable = null;
    public List<ObstacleSetData> m_obstacleSetDataTable = null;

    // Use this for initialization
    void Start()
    {
        // Order matters: InitData copies the tables, and LoadData matches saved entries against
        // those copies by m_idx.
        InitTableData();
        InitData();

        // On a failed load, the defaults from InitData are written over the file.
        if (!LoadData())
        {
            SaveData();
        }    
    }

    public void InitTableData()
    {
        m_gamePlayDataTable = new GamePlayData();
        m_themaDataTable = new List<ThemaData>();
        m_vehicleDataTable = new List<VehicleData>();
        m_obstacleSetDataTable = new List<ObstacleSetData>();
        // Each asset type is read from its own Resources folder. The loaded assets are cloned
        // below, so changes to the clones leave the asset objects as they were.
        ThemaData[] themaData = Resources.LoadAll<ThemaData>("ThemaDataTable");
        VehicleData[] vehicleData = Resources.LoadAll<VehicleData>("VehicleDataTable");
        ObstacleSetData[] obstacleData = Resources.LoadAll<ObstacleSetData>("ObstacleSetTable");

        // After this early return, the lists stay allocated but empty.
        if (themaData == null || vehicleData == null)
        {
            return;
        }

        for (int i = 0; i < themaData.Length; i++)
        {
            ThemaData thema = ScriptableObject.CreateInstance<ThemaData>();
            thema.CopyData(themaData[i]);
            // The texture is loaded from its path and replaces the reference that CopyData took
            // from the asset.
            thema.m_uiTex = Resources.Load<Texture>(themaData[i].m_uiTexPath);
            m_themaDataTable.Add(thema);
        }

        // Sorts in ascending m_idx order. Comparing idx 3 with idx 1 returns 1, so idx 1 comes
        // first. Entries with equal indices have no set order.
        m_themaDataTable.Sort(delegate (ThemaData A, ThemaData B) 
        {
            if (A.m_idx > B.m_idx) return 1;
            else if (A.m_idx < B.m_idx) return -1;
            else return 0;
        });

        for (int i = 0; i < vehicleData.Length; i++)
        {
            VehicleData vehicle = ScriptableObject.CreateInstance<VehicleData>();
            vehicle.CopyData(vehicleData[i]);
            vehicle.m_uiTex = Resources.Load<Texture>(vehicleData[i].m_uiTexPath);
            m_vehicleDataTable.Add(vehicle);
        }

        m_vehicleDataTable.Sort(delegate (VehicleData A, VehicleData B)
        {
            if (A.m_idx > B.m_idx) return 1;
            else if (A.m_idx < B.m_idx) return -1;
            else return 0;
        });

        // Obstacle sets get no texture and are not sorted, so they keep the order that Resources
        // returned.
        for (int i = 0; i < obstacleData.Length; i++)
        {
            ObstacleSetData obstacle = ScriptableObject.CreateInstance<ObstacleSetData>();
            obstacle.CopyData(obstacleData[i]);
            m_obstacleSetDataTable.Add(obstacle);
        }
    }

    /// <summary>
    /// Resets progress to defaults and clones each template into the working lists, so every owned
    /// flag starts at its asset value. InitTableData must have run first.
    /// </summary>
    public void InitData()
    {
        m_userData = new UserData();
        m_gamePlayData = new GamePlayData();
        m_ThemaDataList = new List<ThemaData>();
        m_VehicleDataList = new List<VehicleData>();
       

        foreach (var themaData in m_themaDataTable)
        {
            var thema = ScriptableObject.CreateInstance<ThemaData>();
            thema.CopyData(themaData);
            m_ThemaDataList.Add(thema);
        }

        foreach (var vehicleData in m_vehicleDataTable)
        {
            var vehicle = ScriptableObject.CreateInstance<VehicleData>();
            vehicle.CopyData(vehicleData);
            m_VehicleDataList.Add(vehicle);
        }
    }

    /// <summary>
    /// Appends each array element to the given list. A null array or a null list leaves the list
    /// unchanged.
    /// </summary>
    void InputArrayToList<T>(T[] data, ref List<T> data2) where T : class
    {
        if (data == null || data2 == null)
        {
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            data2.Add(data[i]);
        }
    }

    /// <summary>
    /// Writes only the progress plus, for each theme and vehicle, its index and owned flag. All
    /// other fields come from the assets on each start. Returns false on any exception instead of
    /// throwing.
    /// </summary>
    public bool SaveData()
    {
        try
        {
            SaveData saveData = new SaveData();
            saveData.m_gamePlayData = m_gamePlayData;

            foreach (ThemaData themaData in m_ThemaDataList)
            {
                ThemaSaveData thema = new ThemaSaveData();
                thema.SetData(themaData);
                saveData.m_ThemaDataList.Add(thema);
            }

            foreach (VehicleData vehicleData in m_VehicleDataList)
            {
                VehicleSaveData vehicle = new VehicleSaveData();
                vehicle.SetData(vehicleData);
                saveData.m_VehicleDataList.Add(vehicle);
            }

            // Null fields are left out of the JSON.
            string str = JsonConvert.SerializeObject(saveData, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

            AES256 aesUtil = new AES256();
            aesUtil.key = "YOUR_AES_KEY_HERE";

            byte[] jsonBytes = Encoding.UTF8.GetBytes(str);

            // AES 256 암호화
            byte[] encryptBytes = aesUtil.AESEncrypt(jsonBytes);

            using FileStream fs = File.Open(Application.persistentDataPath + "/D_001.dat", FileMode.Create);

            // FileMode.Create truncates an existing file, so the previous save is fully replaced.
            fs.Write(encryptBytes, 0, encryptBytes.Length);
            fs.Close();

            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Merges the save file into the working lists and replaces m_gamePlayData. Returns false on
    /// any exception. The file is created if it is missing.
    /// </summary>
    public bool LoadData()
    {
        FileStream fs = null;
        try
        {
            fs = File.Open(Application.persistentDataPath + "/D_001.dat", FileMode.OpenOrCreate);

            // A file just created by OpenOrCreate is empty. It is closed, filled by SaveData with
            // the current state, and reopened for reading.
            if (fs.Length == 0)
            {
                fs.Close();
                SaveData();
                fs = File.Open(Application.persistentDataPath + "/D_001.dat", FileMode.Open);
            }
            
            byte[] encBytes = new byte[fs.Length];

            fs.Read(encBytes, 0, encBytes.Length);
            fs.Close();
            
            AES256 aesUtil = new AES256();
            aesUtil.key = "YOUR_AES_KEY_HERE";
            // Uses the same key as SaveData.
            byte[] decByte = aesUtil.AESDecrypt(encBytes);
            string decStr = Encoding.UTF8.GetString(decByte);

            SaveData loadData =  JsonConvert.DeserializeObject<SaveData>(decStr, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        
            // Each saved entry updates the first working entry with the same m_idx. Saved entries
            // with no match are skipped, and working entries with no saved entry keep their asset
            // flag. Example: a saved theme with idx 2 and owned true marks the working theme with
            // idx 2 as owned.
            foreach (ThemaSaveData themaSaveData in loadData.m_ThemaDataList)
            {
                for(int i = 0; i < m_ThemaDataList.Count; i++)
                {
                    if (themaSaveData.m_idx == m_ThemaDataList[i].m_idx)
                    {
                        m_ThemaDataList[i].SetSaveData(themaSaveData);
                        break;
                    }
                }
            }

            foreach (VehicleSaveData vehicleSaveData in loadData.m_VehicleDataList)
            {
                for (int i = 0; i < m_VehicleDataList.Count; i++)
                {
                    if (vehicleSaveData.m_idx == m_VehicleDataList[i].m_idx)
                    {
                        m_VehicleDataList[i].SetSaveData(vehicleSaveData);
                        break;
                    }
                }
            }

            // The deserialized object replaces the progress as a whole; nothing is merged.
            m_gamePlayData = loadData.m_gamePlayData;

            // When the loaded level is 3 or higher, m_isReview is cleared.
            if (m_gamePlayData.m_level >= 3)
            {
                m_gamePlayData.m_isReview = false;
            }

            return true;
        }
        catch (System.Exception)
        {
            // The stream may already be closed or may never have opened, hence the
            // null-conditional close.
            fs?.Close();
            return false;
        }
    }

    /// <summary>
    /// Folds the finished run from GameManager into the progress and unlocks content. It does not
    /// write the file, so SaveData must follow for the result to persist.
    /// </summary>
    public void CollectSaveData()
    {
        var gameManager = GameManager.Instance;
        
        // A zero score leaves best, last and total unchanged. Example: with a best of 100, a run
        // of 150 sets best and last to 150 and adds 150 to the total. A run of 80 sets only last
        // to 80 and adds 80.
        if (gameManager.m_IngameScore > 0)
        {
            if (m_gamePlayData.m_bestScore < gameManager.m_IngameScore)
            {
                m_gamePlayData.m_bestScore = gameManager.m_IngameScore;
                m_gamePlayData.m_lastScore = gameManager.m_IngameScore;
            }
            else
            {
                m_gamePlayData.m_lastScore = gameManager.m_IngameScore;
            }

            // The reported value is the best score, not this run's score.
            SocialManager.Instance.m_social.ReportScore(m_gamePlayData.m_bestScore);

            m_gamePlayData.m_totalScore += gameManager.m_IngameScore;
        }

        // Drive time follows the same rule as the score.
        if (gameManager.m_timeRecord > 0.0f)
        {
            if (m_gamePlayData.m_bestDriveTime < gameManager.m_timeRecord)
            {
                m_gamePlayData.m_bestDriveTime = gameManager.m_timeRecord;
                m_gamePlayData.m_lastDriveTime = gameManager.m_timeRecord;
            }
            else
            {
                m_gamePlayData.m_lastDriveTime = gameManager.m_timeRecord;
            }

            m_gamePlayData.m_totalDriveTime += gameManager.m_timeRecord;
        }

        // The run's experience updates the level, current experience and required experience in
        // place.
        GameFormula.CalcLevel(ref m_gamePlayData.m_level, ref m_gamePlayData.m_curExp, ref m_gamePlayData.m_levelExp, gameManager.m_getExp);

        // Unlocks each vehicle and theme whose level condition the new level meets. Flags are only
        // set here, never cleared.
        for (int i = 0; i < m_VehicleDataList.Count; i++)
        {
            if(m_gamePlayData.m_level >= m_VehicleDataList[i].m_levelCondition)
            {
                m_VehicleDataList[i].m_isGetVehicle = true;
            }   
        }

        for (int i = 0; i < m_ThemaDataList.Count; i++)
        {
            if (m_gamePlayData.m_level >= m_ThemaDataList[i].m_levelCondition)
            {
                m_ThemaDataList[i].m_isGetThema = true;
            }
        }
    }

    /// <summary>
    /// Counts the owned themes in the working list, so the result reflects loaded and unlocked
    /// state.
    /// </summary>
    public int GetActiveThemaCount()
    {
        int count = 0;
        for(int i = 0; i < m_ThemaDataList.Count; i++)
        {
            if (m_ThemaDataList[i].m_isGetThema)
            {
                count += 1;
            }
        }
        return count;
    }

    /// <summary>
    /// The same count, for vehicles.
    /// </summary>
    public int GetActiveVehicleCount()
    {
        int count = 0;
        for (int i = 0; i < m_VehicleDataList.Count; i++)
        {
            if (m_VehicleDataList[i].m_isGetVehicle)
            {
                count += 1;
            }
        }
        return count;
    }
}
