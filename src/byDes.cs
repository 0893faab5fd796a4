/*
 * Turns strings into Base64 text with DES and back, for the saved game data. Key and IV both come
 * from the same fixed eight-character string, so the same input always gives the same output. That
 * lets callers find an entry by encrypting its plain key name again. DESUNCryp returns an empty
 * string for any input it cannot decode or decrypt.
 */
using System;
using System.Security.Cryptography;
using System.IO;

public class byDes {
    static string xkey = "KEY8CHRS"; //8 CHAR
    /// <summary>
    /// Converts each char to one byte, and a char above 255 makes Convert.ToByte throw. DES needs
    /// exactly eight bytes for the key and IV.
    /// </summary>
    public static byte[] Byte8(string deger)
    {
        char[] array = deger.ToCharArray();
        byte[] sonuc = new byte[array.Length];
        for (int i = 0; i < sonuc.Length; i++)
        {
            sonuc[i] = Convert.ToByte(array[i]);
        }

        return sonuc;
    }
    public static string DESCryp(string strGiris)
    {
        string strSifre = string.Empty;

        byte[] Key = Byte8(xkey);
        byte[] IV = Byte8(xkey);

        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        
        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, DES.CreateEncryptor(Key, IV), CryptoStreamMode.Write);
        
        StreamWriter writer = new StreamWriter(cryptoStream);
        writer.Write(strGiris);
        writer.Flush();
        // FlushFinalBlock writes the padded last block. The buffer is then cut to Length, because
        // GetBuffer can return more bytes than were written.
        cryptoStream.FlushFinalBlock();
        writer.Flush();
        
        strSifre = Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        
        writer.Dispose();
        cryptoStream.Dispose();
        memoryStream.Dispose();

        return strSifre;
    }

    public static string DESUNCryp(string strGiris)
    {
        try {
            string strSifre = String.Empty;

            byte[] Key = Byte8(xkey);
            byte[] IV = Byte8(xkey);

            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(strGiris));
            
            CryptoStream cryptoStream = new CryptoStream(memoryStream, DES.CreateDecryptor(Key, IV), CryptoStreamMode.Read);
            
            StreamReader reader = new StreamReader(cryptoStream);
            strSifre = reader.ReadToEnd();
            
            reader.Dispose();
            cryptoStream.Dispose();
            memoryStream.Dispose();

            return strSifre;
        }
        catch
        {
            return string.Empty;
        }
    }
}
