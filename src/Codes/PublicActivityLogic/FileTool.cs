/*
 * Static helpers that read and write text and PNG files in a folder chosen by platform. The
 * Windows and macOS editors and players use StreamingAssets under the data path, and every other
 * platform uses the persistent data path. Each access resolves the path through
 * GetPersistentFilePath, which also logs the path as an error.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;
using UnityEngine;

public class FileTool
{
    public static string GetPersistentFilePath(string _filename)
    {
        string resultPath = string.Empty;

        if (Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.OSXPlayer ||
           Application.platform == RuntimePlatform.WindowsEditor ||
           Application.platform == RuntimePlatform.WindowsPlayer)
        {
            resultPath = Application.dataPath + "/StreamingAssets/" + _filename;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer ||
                 Application.platform == RuntimePlatform.Android)
        {
            resultPath = Application.persistentDataPath + "/" + _filename;
        }
        else
        {
            resultPath = Application.persistentDataPath + "/" + _filename;
        }

        Debug.LogError("filepath:\t" + resultPath);

        return resultPath;
    }

    public static void Save2File(string _fileName, string _content)
    {
        // Opens with append false, so an existing file is overwritten, and writes UTF-8.
        StreamWriter sw = new StreamWriter(GetPersistentFilePath(_fileName), false, Encoding.UTF8);
        sw.Write(_content);

        sw.Close();
    }

    public static void SaveTex(string _fileName, Texture2D _tex)
    {
        // Sets clamp wrapping on the passed texture itself before encoding it as PNG.
        _tex.wrapMode = TextureWrapMode.Clamp;

        File.WriteAllBytes(GetPersistentFilePath(_fileName), _tex.EncodeToPNG());
    }

    public static IList<string> LoadFile(string _fileName)
    {
        try
        {
            string path = GetPersistentFilePath(_fileName);

            // A missing file is created empty and null is returned, so callers get null both for a
            // new file and for any read failure caught below; an existing empty file gives an
            // empty list.
            if (!File.Exists(path))
            {
                FileStream tempFile = File.Create(path);
                tempFile.Close();

                return null;
            }

            StreamReader streamReader = File.OpenText(path);
            string contentLine;
            IList<string> contentLst = new List<string>();
            while ((contentLine = streamReader.ReadLine()) != null)
            {
                contentLst.Add(contentLine);
            }
            streamReader.Close();
            streamReader.Dispose();

            return contentLst;
        }
        catch
        {
            return null;
        }
    }

    public static void LoadTex(string _fileName, Action<Texture> _callback)
    {
        Texture2D tex;

        // Only a starting size; LoadImage replaces it with the image's own size.
        tex = new Texture2D(256,256);

        // Reads synchronously, so the callback runs before LoadTex returns; a missing file throws
        // from ReadAllBytes, since nothing here catches it, and bytes that are not an image give a
        // null callback.
        if (tex.LoadImage(File.ReadAllBytes(GetPersistentFilePath(_fileName))))
        {
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.filterMode = FilterMode.Bilinear;

            _callback(tex);
        }
        else
        {
           _callback(null);
        }
    }
}
