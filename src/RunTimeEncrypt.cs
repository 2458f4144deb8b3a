/*
 * Provides DES string encryption that produces Base64 text, and an in-place XOR transform for
 * asset bundle bytes. The key string serves as both the DES key and the initialisation vector, so
 * encrypting and decrypting need only that one string.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Text;
using System.IO;

/// <summary>
/// 运行时数据加密
/// </summary>
public class RunTimeEncrypt
{
    /// <summary>
    /// DES对称密钥
    /// </summary>
    public static string KEY = "<DES_KEY>";
    /// <summary>
    /// 编码
    /// </summary>
    public static Encoding ENCODING = Encoding.UTF8;
    /// <summary>
    /// 资源压缩解压key
    /// </summary>
    public static byte bunldekey = 192;

    /// <summary>
    /// DES加密
    /// </summary>
    public static string DesEncrypt(string data, string key)
    {
        // DESCryptoServiceProvider needs an 8-byte key, so the key string must encode to exactly 8
        // UTF-8 bytes; the same bytes are used as the IV.
        byte[] byKey = ENCODING.GetBytes(key);
        byte[] IV = byKey;

        MemoryStream ms = new MemoryStream();
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, IV), CryptoStreamMode.Write);
        StreamWriter sw = new StreamWriter(cs);
        sw.Write(data);
        sw.Flush();
        // FlushFinalBlock writes the last padded block into ms before ms is read. GetBuffer can
        // return more bytes than were written, which is why the length is passed explicitly.
        cs.FlushFinalBlock();
        sw.Flush();
        string retStr = Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);

        sw.Close();
        cs.Close();
        ms.Close();

        return retStr;
    }

    /// <summary>
    /// DES解密
    /// </summary>
    public static string DesDecrypt(string data, string key)
    {
        byte[] byKey = ENCODING.GetBytes(key);
        byte[] IV = byKey;

        byte[] byEnc = Convert.FromBase64String(data);

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream(byEnc);
        CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, IV), CryptoStreamMode.Read);
        StreamReader sr = new StreamReader(cs);
        string retStr = sr.ReadToEnd();

        sr.Close();
        cs.Close();
        ms.Close();

        return retStr;
    }

    /// <summary>
    /// DES解密字符串
    /// </summary>
    public static byte[] DesDecrypt(byte[] data, string key)
    {
        // The input bytes are read as UTF-8 Base64 text, and the decrypted string is returned as
        // UTF-8 bytes.
        string str = ENCODING.GetString(data);

        str = RunTimeEncrypt.DesDecrypt(str, key);

        byte[] returnData = ENCODING.GetBytes(str);

        return  returnData;
    }

    /// <summary>
    /// 对AssetBund进行位运算反解密
    /// </summary>
    public static byte[] EncyptOrDesAssetBunlde(byte[] fileBytes)
    {
        int startLen = fileBytes.Length;
        // The array is changed in place and also returned. XOR with the same byte undoes itself,
        // so one call scrambles the bytes and a second call restores them.
        for (int i = 0; i < startLen; i++)
        {
            fileBytes[i] = (byte)(fileBytes[i] ^ bunldekey);
        }
        return fileBytes;
    }
}
