using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Hash helpers.
/// </summary>
public class CryptUtils
{
    /// <summary>
    /// Hashes the file off the main thread and hands its MD5, as lower-case hex, to callback on the
    /// main thread.
    /// </summary>
    public static async void Md5FromFileAsyn(string path, Action<string> callback)
    {
        string md5 = await Task.Run(() => Md5FromFile(path));
        callback(md5);
    }

    private static string Md5FromFile(string path)
    {
        using (MD5 md5 = MD5.Create())
        using (FileStream stream = File.OpenRead(path))
        {
            byte[] hash = md5.ComputeHash(stream);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
