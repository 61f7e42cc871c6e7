/*
 * Encrypts and decrypts byte arrays and files with DES, using two static classes. DESCrypto takes
 * a raw byte key. RSACrypto takes a string key, whose ASCII bytes become the DES key. Both reuse
 * the key as the IV and push data through a CryptoStream into a MemoryStream. Decryption needs the
 * same key that encrypted the data, produced by the matching GenerateKey.
 */
using System.IO;
using System.Security.Cryptography;

public static class DESCrypto
{
    /// <summary>
    /// Overwrites the file in place with its ciphertext, so decrypting it later needs the same Key.
    /// </summary>
    public static void Encrypt(string filePath, byte[] Key)
    {
        byte[] ToEncrypt = File.ReadAllBytes(filePath);
        ToEncrypt = Encrypt(ToEncrypt, Key);
        File.WriteAllBytes(filePath, ToEncrypt);
    }

    public static byte[] Encrypt(byte[] ToEncrypt, byte[] Key)
    {
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        DES.Key = Key; 
        // With the IV equal to the key, the same plaintext and key always give the same
        // ciphertext.
        DES.IV = Key;
        // Output is padded to a whole 8-byte DES block: 10 input bytes become 16, 16 become 24,
        // and empty input becomes 8.
        byte[] bytes;
        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(ToEncrypt, 0, ToEncrypt.Length);
                cs.FlushFinalBlock(); //写入最后的块
                bytes = ms.ToArray(); //把加密后的byte[]给拷贝进新的byte[]
            } 
        }
        return bytes;
    }

    public static void Decrypt(string filePath, byte[] Key)
    {
        byte[] ToDecrypt = File.ReadAllBytes(filePath);
        ToDecrypt = Decrypt(ToDecrypt, Key);
        File.WriteAllBytes(filePath, ToDecrypt);
    }

    public static byte[] Decrypt(byte[] ToDecrypt, byte[] Key)
    {
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        DES.Key = Key;
        DES.IV = Key;
        byte[] bytes;
        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cs.Write(ToDecrypt, 0, ToDecrypt.Length);
                // Input that is not a multiple of 8 bytes, or was encrypted with another key,
                // generally throws here when the final padding is checked.
                cs.FlushFinalBlock();
                bytes = ms.ToArray(); 
            }
        }
        return bytes;
    }

    /// <summary>
    /// The Base64 form of the 8-byte key is 12 characters long and ends in one '=' pad.
    /// </summary>
    public static string GenerateKeyString()
    { 
        DES des = DES.Create();
        return System.Convert.ToBase64String(des.Key);
    }

    public static byte[] GenerateKey()
    {
        DES des = DES.Create();
        return des.Key;
    }
}

public static class RSACrypto
{
    /// <summary>
    /// Apart from taking the key as a string, this matches DESCrypto.Encrypt step for step.
    /// </summary>
    public static byte[] Encrypt(byte[] ToEncrypt, string Key)
    {
        //DES
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        //Key为8位字符串
        DES.Key = System.Text.Encoding.ASCII.GetBytes(Key);
        //IV 使用与Key相同的值
        DES.IV = System.Text.Encoding.ASCII.GetBytes(Key);

        byte[] FinalBytes;
        using (MemoryStream MStream = new MemoryStream())
        {
            //使用内存流实例化加密流对象
            using (CryptoStream CStream = new CryptoStream(MStream, DES.CreateEncryptor(), CryptoStreamMode.Write))
            {
                //向加密流中写入数据
                CStream.Write(ToEncrypt, 0, ToEncrypt.Length);
                //写入最后的块
                CStream.FlushFinalBlock();
                //把内存流对象写入字节数组中
                FinalBytes = MStream.ToArray();
            }
        }
        //返回加密后的字节数组
        return FinalBytes;
    }

    //解密方法
    public static byte[] Decrypt(byte[] ToDecrypt, string Key)
    {
        //DES
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        //Key为8位字符串
        DES.Key = System.Text.Encoding.ASCII.GetBytes(Key);
        //IV 使用与Key相同的值
        DES.IV = System.Text.Encoding.ASCII.GetBytes(Key);

        byte[] FinalBytes;
        using (MemoryStream MStream = new MemoryStream())
        {
            //使用内存存储实例化解密流对象
            using (CryptoStream CStream = new CryptoStream(MStream, DES.CreateDecryptor(), CryptoStreamMode.Write))
            {
                //把需要解密的字节数据写入解密流中
                CStream.Write(ToDecrypt, 0, ToDecrypt.Length);
                //写入最后的块
                CStream.FlushFinalBlock();
                //把内存流中解密后的值写入字节数组
                FinalBytes = MStream.ToArray();
            }
        }
        //返回解密后的字节数组
        return FinalBytes;
    }

    /// <summary>
    /// Takes only the first 6 of the 8 random bytes. 6 bytes are 48 bits, which is exactly 8 Base64
    /// characters with no padding, and those ASCII-encode back to the 8-byte key that Encrypt and
    /// Decrypt need.
    /// </summary>
    public static string GenerateKey()
    {
        //Key为8位字符串: 6个随机字节的Base64
        string xString = System.Convert.ToBase64String(DESCrypto.GenerateKey(), 0, 6);
        return xString;
    }
}
