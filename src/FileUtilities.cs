/*
 * Static helpers that read or write whole files as byte arrays through System.IO and check whether
 * a file exists, with the documents path supplied by Helper.
 */
using System.IO;

public class FileUtilities
{
    /// <summary>
    /// The path of the Documents directory
    /// </summary>
    public static string documentsPath
    {
        get { return Helper.instance.GetDocPath(); }
    }

    public static byte[] ReadFile(string path)
    {
        UnityEngine.Debug.Log("Attempting to read file " + path);

        using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            // The buffer is sized from the stream length and filled by one Read call;
            // FileMode.Open throws if the file is missing.
            byte[] data = new byte[(int)fileStream.Length];
            fileStream.Read(data, 0, (int)fileStream.Length);
            fileStream.Close();
            return data;
        }
    }

    public static void WriteFile(string path, byte[] bytes)
    {
        UnityEngine.Debug.Log("Attempting to write file " + path);

        // FileMode.Create truncates an existing file before writing.
        using (FileStream fileStream = new FileStream(path, FileMode.Create))
        {
            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Close();
        }
    }

    public static bool FileExists(string path)
    {
		return System.IO.File.Exists(path);
    }
}
