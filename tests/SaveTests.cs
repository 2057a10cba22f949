/*
 * Checks the save file at the game's data path: its creation on the first start, its round trip
 * through a second boot on the same path, and the fallback to defaults when its bytes can't be
 * read. The file is D_001.dat, and it is expected not to be readable as plain JSON.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class SaveTests
{
    [Fact]
    public void FirstStartWritesAnEncryptedSaveAndFillsTheListsInIndexOrder()
    {
        string path = Game.NewDataPath();
        Game.Boot(path);

        string file = Path.Combine(path, "D_001.dat");
        Assert.True(File.Exists(file));
        // The file holds encrypted bytes, so parsing it directly as JSON fails.
        Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(file)));

        DataManager data = DataManager.Instance;
        Assert.Equal(new[] { 0, 1, 2, 3 }, data.m_ThemaDataList.Select(t => t.m_idx));
        Assert.Equal(new[] { 0, 1, 2, 3 }, data.m_VehicleDataList.Select(v => v.m_idx));
        // Themes unlock at levels 1, 2, 3 and 5.
        Assert.Equal(new[] { 1, 2, 3, 5 }, data.m_ThemaDataList.Select(t => t.m_levelCondition));
        Assert.Equal(3, data.m_obstacleSetDataTable.Count);
    }

    [Fact]
    public void SavedProgressComesBackOnTheNextStart()
    {
        string path = Game.NewDataPath();
        Game.Boot(path);
        DataManager data = DataManager.Instance;
        data.m_gamePlayData.m_bestScore = 321;
        data.m_ThemaDataList[2].m_isGetThema = true;
        Assert.True(data.SaveData());

        // A second boot on the same path loads what SaveData wrote.
        Game.Boot(path);
        data = DataManager.Instance;
        Assert.Equal(321, data.m_gamePlayData.m_bestScore);
        Assert.True(data.m_ThemaDataList[2].m_isGetThema);
        Assert.False(data.m_ThemaDataList[3].m_isGetThema);
    }

    [Fact]
    public void ADamagedSaveFileIsReplacedByTheDefaults()
    {
        string path = Game.NewDataPath();
        string file = Path.Combine(path, "D_001.dat");
        byte[] damaged = Enumerable.Range(0, 64).Select(i => (byte)(i * 7)).ToArray();
        // Bytes that do not decrypt to a save are in place before the first boot.
        File.WriteAllBytes(file, damaged);

        Game.Boot(path);
        DataManager data = DataManager.Instance;
        Assert.Equal(0, data.m_gamePlayData.m_bestScore);
        Assert.Equal(1, data.m_gamePlayData.m_level);
        // The unreadable file is replaced with a fresh default save.
        Assert.NotEqual(damaged, File.ReadAllBytes(file));

        data.m_gamePlayData.m_bestScore = 5;
        File.WriteAllBytes(file, damaged);
        // A failed load returns false and leaves the values in memory unchanged.
        Assert.False(data.LoadData());
        Assert.Equal(5, data.m_gamePlayData.m_bestScore);
    }
}
