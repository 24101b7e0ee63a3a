/*
 * Stores game objects as binary files in a per-platform writable folder and moves saves over from
 * another Android install. GetDocumentPath supplies the folder that every read, write and copy is
 * built on, and BinaryFormatter turns whole object graphs into files and back. The Android
 * migration runs in steps: detect the other install's slot files, copy them into the document
 * folder under this game's slot names, then reread those slots, adjust the most-saved one and
 * write it back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveLoad
{
    #region Methods

    /// <summary>
    /// Builds the folder prefix that callers join directly to a file name, so a non-empty result
    /// ends with a slash. In the editor and on any platform other than Android or iOS it is empty,
    /// so file names resolve against the working directory.
    /// </summary>
    public static string GetDocumentPath() //path changes a bit between platforms
    {
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath;
            // The ".apk" replacement puts "/Documents/" in its place, and every "app" anywhere in
            // the path is then removed.
            path = path.Replace(@".apk", "/Documents/");

            path = path.Replace(@"app", string.Empty);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of dataPath, then cuts at the last slash to leave the
            // bundle's parent folder. For example "/x/y/Game.app/Data" becomes "/x/y/Game.app" and
            // then "/x/y/Documents/".
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";
        }
        else if (Application.isEditor)     //path for development
        {
            path = string.Empty;
        }

        return path;
    }

    public static void WriteSaveFile(string filename, object obj)
    {
        string fullPath = GetDocumentPath() + filename;
        // FileMode.Create truncates an existing file, so the old contents are gone before
        // serialization starts.
        FileStream saveFile = new FileStream(fullPath, FileMode.Create); //create new file
        BinaryFormatter formatter = new BinaryFormatter(); //create a formatter

        // Only SerializationException is caught and logged; any other exception propagates, but
        // the finally block still closes the stream.
        try
        {
            formatter.Serialize(saveFile, obj);
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            Debug.LogError("GH: Failed to serialize. Reason: " + e.Message);
        }
        finally
        {
            saveFile.Close();
        }
    }

    /// <summary>
    /// Returns null both when the file is missing and when deserialization throws, so callers
    /// cannot tell the two apart.
    /// </summary>
    public static object ReadSaveFile(string filename)
    {
        string fullPath = GetDocumentPath() + filename;

        if (File.Exists(fullPath)) //does the file exist?
        {
            Stream saveFile = File.Open(fullPath, FileMode.Open, FileAccess.Read); //open the file
            BinaryFormatter formatter = new BinaryFormatter(); //create a fomatter
            object obj = null;

            try
            {
                obj = formatter.Deserialize(saveFile);
            }
            catch (Exception e)
            {
                Debug.LogError("GH:Failed to deserialize. Reason: " + e.Message);
            }
            finally
            {
                saveFile.Close();
            }

            return obj;    //retun our deserialized savefile
        }
        else
        {
            Debug.Log("First time playing, no save file found");
            return null;
        }
    }

    /// <summary>
    /// True as soon as any of slots 0 to 2 exists in the other install's folder; always false off
    /// Android.
    /// </summary>
    public static bool CheckIfRegularVerSavesExistAndroid()
    {
        bool result = false;

        if (Application.platform != RuntimePlatform.Android)
        {
            return result;
        }

        const string baseAppName = "com.evtazocorp.kicktheboss2";

        string regularVerSaveFolder = GetDocumentPath();
        // Two GetParent calls climb from the document folder, and the fixed package name is then
        // appended to reach the other install's folder.
        regularVerSaveFolder = Directory.GetParent(regularVerSaveFolder).ToString();  //up 1 level of files
        regularVerSaveFolder = Directory.GetParent(regularVerSaveFolder).ToString() + "/" + baseAppName; //up 1 level of base folder aand into regular folder

        if (Directory.Exists(regularVerSaveFolder))
        {
            for (int i = 0; i < 3; i++)
            {
                // Slot files in that folder carry a "files" prefix that the copied targets drop.
                string saveFile = regularVerSaveFolder + "/filesKICK_THE_BOSS_2_SAVE_" + i + ".sav";
                if (File.Exists(saveFile))
                {
                    result = true;
                    break;
                }
            }
        }




        return result;
    }

    public static void CopyRegularVerSaveFilesAndroid()
    {
        //if not android, return
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        //get regular apck file folder
        const string baseAppName = "com.evtazocorp.kicktheboss2";

        string regularVerSaveFolder = GetDocumentPath();
        regularVerSaveFolder = Directory.GetParent(regularVerSaveFolder).ToString();  //up 1 level of files
        regularVerSaveFolder = Directory.GetParent(regularVerSaveFolder).ToString() + "/" + baseAppName; //up 1 level of base folder aand into regular folder
        //copy the regular save files 

        if (Directory.Exists(regularVerSaveFolder))
        {
            for (int i = 0; i < 3; i++)
            {
                string originalSaveFile = regularVerSaveFolder + "/filesKICK_THE_BOSS_2_SAVE_" + i + ".sav";
                string targetFile = GetDocumentPath() + @"KICK_THE_BOSS_2_SAVE_" + i + ".sav";
                if (File.Exists(originalSaveFile))
                {
                    // Overwrites any slot of the same number already in the document folder.
                    File.Copy(originalSaveFile, targetFile, true);
                }
            }
        }
    }

    /// <summary>
    /// Picks the slot with the highest saveCount, counting only values above zero. On ties the
    /// lower index wins: counts 5, 9, 9 choose slot 1. If every slot is missing or at zero, nothing
    /// is written.
    /// </summary>
    public static void UpdateRegularVerSaveFile()
    {
        SaveFile newSaveFile = null;
        int maxSaveCount = 0;
        int maxSaveCountIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            SaveFile saveFile = ReadSaveFile(@"KICK_THE_BOSS_2_SAVE_" + i + ".sav") as SaveFile;
            if (saveFile != null)
            {
                if (saveFile.saveCount > maxSaveCount)
                {
                    maxSaveCountIndex = i;
                    maxSaveCount = saveFile.saveCount;
                    newSaveFile = saveFile;
                }
            }
        }

        if (newSaveFile != null)
        {
            // Clears the copy prompt flag, sets six fixed weaponLevel entries to -3 and resets the
            // selected boss, then saves back to the slot the file was read from.
            newSaveFile.promptCopyRegularSaveFiles = false;

            newSaveFile.weaponLevel[72] = -3;
            newSaveFile.weaponLevel[94] = -3;
            newSaveFile.weaponLevel[84] = -3;
            newSaveFile.weaponLevel[76] = -3;
            newSaveFile.weaponLevel[73] = -3;
            newSaveFile.weaponLevel[113] = -3;
            newSaveFile.lastSelectedBoss = BossID.BossJoeTeacher;

            newSaveFile.Save(@"KICK_THE_BOSS_2_SAVE_" + maxSaveCountIndex + ".sav");
        }
    }

    #endregion
}
