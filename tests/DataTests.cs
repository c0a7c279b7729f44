/*
 * Checks that Data loads and stores its values through JSONSaveSystem in savegame.json under
 * Application.persistentDataPath. Each test gets its own fresh temporary folder, and a missing or
 * unreadable file leaves the defaults in place.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    private static string NewSaveFolder()
    {
        EngineHost.Reset();
        var dir = Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = dir;
        new GameObject("Save").AddComponent<JSONSaveSystem>().Initialize();
        return Path.Combine(dir, "savegame.json");
    }

    [Fact]
    public void DefaultsStandWithoutASaveFileAndSettersWriteIt()
    {
        var path = NewSaveFolder();
        var data = new Data();
        Assert.Equal(1f, data.musicValueNormalize);
        Assert.Equal(1f, data.sfxValueNormalize);
        Assert.False(File.Exists(path));

        // A setter alone writes the file, because the second Data reads 0.25 and 7 back with
        // nothing else called in between.
        data.musicValueNormalize = 0.25f;
        data.data2 = 7;

        var reread = new Data();
        Assert.Equal(0.25f, reread.musicValueNormalize);
        Assert.Equal(7, reread.data2);
        Assert.Same(reread, G.data);
    }

    [Fact]
    public void UnreadableSaveFileFallsBackToDefaults()
    {
        var path = NewSaveFolder();
        File.WriteAllText(path, "{ not json");
        var data = new Data();
        Assert.Equal(1f, data.sfxValueNormalize);
    }
}
