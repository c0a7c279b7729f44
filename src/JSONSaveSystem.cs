/*
 * Writes and reads one SaveFile as indented JSON in the persistent data folder. Initialize must
 * run first because it builds the path and registers on G.saveSystem. Errors are logged, not
 * thrown, and LoadData returns null when the file is missing or cannot be read.
 */
using System;
using System.IO;
using UnityEngine;

public class JSONSaveSystem : MonoBehaviour
{
    private string savePath;

    public void Initialize()
    {
        savePath = Path.Combine(Application.persistentDataPath, "savegame.json");
        G.saveSystem = this;
    }

    public void SaveGame(SaveFile file)
    {
        try
        {
            string json = JsonUtility.ToJson(file, true);
            // Replaces any earlier save in full.
            File.WriteAllText(savePath, json);
            Debug.Log("Game saved to: " + savePath);
        }
        catch (Exception ex)
        {
            Debug.LogError("Save failed: " + ex.Message);
        }
    }

    public SaveFile LoadData()
    {
        if (!File.Exists(savePath))
        {
            Debug.Log("No save file found");
            return null;
        }

        try
        {
            string json = File.ReadAllText(savePath);
            SaveFile saveData = JsonUtility.FromJson<SaveFile>(json);
            Debug.Log("Game loaded successfully");
            return saveData;
        }
        catch (Exception ex)
        {
            Debug.LogError("Load failed: " + ex.Message);
            return null;
        }
    }
}
