/*
 * Holds the loaded SaveFile and exposes its settings and integer slots as properties; each setter
 * writes the value and immediately saves the whole file through G.saveSystem. The constructor
 * registers itself in G.data and then loads, so G.saveSystem must already be initialized.
 */
using UnityEngine;

public class Data
{
    private SaveFile _saveFile;

    public Data()
    {
        Initialize();
        SetData(G.saveSystem.LoadData());
    }
    public void Initialize()
    {
        G.data = this;
    }

    public float musicValueNormalize
    {
        get => _saveFile.MusicValueNormalize;
        set
        {
            _saveFile.MusicValueNormalize = value;
            // Setting several properties saves the file once per assignment.
            G.saveSystem.SaveGame(_saveFile);
        }
    }
    
    public float sfxValueNormalize
    {
        get => _saveFile.SFXValueNormalize;
        set
        {
            _saveFile.SFXValueNormalize = value;
            G.saveSystem.SaveGame(_saveFile);
        }
    }

    public int data1
    {
        get => _saveFile.Data1;
        set
        {
            _saveFile.Data1 = value;
            G.saveSystem.SaveGame(_saveFile);
        }
    }

    public int data2
    {
        get => _saveFile.Data2;
        set
        {
            _saveFile.Data2 = value;
            G.saveSystem.SaveGame(_saveFile);
        }
    }

    public int data3
    {
        get => _saveFile.Data3;
        set
        {
            _saveFile.Data3 = value;
            G.saveSystem.SaveGame(_saveFile);
        }
    }

    private void SetData(SaveFile newFile)
    {
        // A missing save yields a fresh SaveFile with its default values.
        if (newFile == null)
        {
            _saveFile = new SaveFile();
            return;
        }
        _saveFile = newFile;
    }
}
