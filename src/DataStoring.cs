/*
 * Stores and loads JSON dictionaries as text files, either in a config folder under the app's
 * persistent data path or in the project's Resources/data folder, and reads read-only JSON through
 * Unity Resources. Saves serialize with stringify and write through writeDataToFile, which returns
 * 1 on success and 0 on any failure. Loads go through parseJson and return null when the file is
 * missing or unreadable. The config folder has to exist before SaveData is called, because
 * File.CreateText does not create directories, so a save into a missing folder comes back as 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class DataStoring
{
    /// <summary>
    /// Relative to Application.dataPath and used only by SaveDataToResources. LoadFromResources
    /// builds its own "data/" path because Resources.Load takes paths relative to a Resources
    /// folder.
    /// </summary>
    private string resourcesPath = "/Resources/data";
    /// <summary>
    /// The leading and trailing slashes let it sit directly between Application.persistentDataPath
    /// and a file name.
    /// </summary>
    private string localDataPath = "/config_files/";
    private string dataExtension = ".txt";

    public bool MainDirectoryExists()
    {
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Application.persistentDataPath + localDataPath);
        return di.Exists;
    }

    public void CreateBaseDirectory()
    {
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Application.persistentDataPath + localDataPath);
        if(!di.Exists) di.Create();
    }

    public void DeleteBaseDirectory()
    {
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Application.persistentDataPath + localDataPath);
        // Delete(true) is recursive, so every saved file goes with the folder.
        if(di.Exists) di.Delete(true);
    }

    public void CreateBaseFile(string fileName)
    {
        Dictionary<string, object> baseFile = new Dictionary<string, object>();
        // A new file holds only {"version":0}. The result of SaveData is dropped, so a failed
        // write goes unnoticed here.
        baseFile.Add("version", 0);
        SaveData(baseFile, fileName);
    }

    public IDictionary LoadFromResources(String file)
    {
        string path = "data/" + file;
        try
        {
            // If no TextAsset exists at the path, the as-cast gives null and reading .text throws
            // NullReferenceException, which is turned into null below. A non-object JSON root
            // fails the cast in parseJson and lands in the general catch.
            var textAsset = Resources.Load(path) as TextAsset;
            return parseJson(textAsset.text);
        }
        catch (NullReferenceException)
        {
            return null;
        }
        catch (Exception)
        {
        }
        return null;
    }

    public IDictionary LoadData(String file, string resourcesPath = null)
    {
        try
        {
            // For example, file "player" gives <persistentDataPath>/config_files/player.txt. Read
            // and parse errors both give null, so callers cannot tell a missing file from a
            // corrupt one.
            string path = Application.persistentDataPath + localDataPath + file + dataExtension;
            var data = System.IO.File.ReadAllText(path);
            return parseJson(data);
        }
        catch (Exception)
        {
            return null;
        }
    }

    public int SaveData(object data, String file)
    {
        if (data == null)
        {
            return 0;
        }

        var path = Application.persistentDataPath + localDataPath + file + dataExtension;
        return writeDataToFile(stringify(data), path);
    }

    public int SaveDataToResources(object data, String fileName)
    {
        if (data == null)
        {
            return 0;
        }

        // In the editor Application.dataPath is the Assets folder, so this writes into
        // Assets/Resources/data, which is what LoadFromResources reads.
        var path = Application.dataPath + resourcesPath + "/" + fileName + dataExtension;

        return writeDataToFile(stringify(data), path);
    }

    private int writeDataToFile(string data, string filePath)
    {
        try
        {
            // CreateText replaces any existing content, and WriteLine adds a newline after the
            // JSON.
            using (var writer = System.IO.File.CreateText(filePath))
            {
                writer.WriteLine(data);
                writer.Close();
            }
            return 1;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    private string stringify(object data)
    {
        return Json.Serialize(data);
    }

    private IDictionary parseJson(string data)
    {
        // The cast throws when the JSON root is an array or a scalar. Both load methods catch that
        // and return null.
        return (IDictionary)Json.Deserialize(data);
    }
}
