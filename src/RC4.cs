/// <summary>
/// Rc4算法，用于网络传输加解密
/// </summary>
public class RC4
{
    /// <summary>
    /// Size of the state table, and the modulus for all index arithmetic.
    /// </summary>
    private const int m_Size = 256;
    public RC4()
    {
    }

    /// <summary>
    /// Rebuilds the state from the key on every call, so each call restarts the keystream; the same
    /// key over the same range encrypts, and applying it again decrypts. Transforms bytes from
    /// index up to end, exclusive, in place. The key must be non-empty.
    /// </summary>
    public static void Encrypt(ref byte[] bytes, int index, int end, byte[] key)
    {
        byte[] s = new byte[m_Size];
        byte[] s1 = new byte[m_Size];
        byte tmp;
        int i = 0;
        // Key scheduling: an identity permutation, then a key-driven shuffle.
        while (i < m_Size)
        {
            s[i] = (byte)i;
            s1[i] = key[i % key.Length];
            i++;
        }

        int j = 0;
        i = 0;
        while (i < m_Size)
        {
            j = (j + s[i] + s1[i]) % m_Size;
            tmp = s[i];
            s[i] = s[j];//交换s[i]和s[j]
            s[j] = tmp;
            i++;
        }

        i = j = 0;
        int k = 0;
        // Each byte in the range is XORed with the next keystream byte.
        for (k = index; k < end; k++)
        {
            i = (i + 1) % m_Size;
            j = (j + s[i]) % m_Size;
            tmp = s[i];
            s[i] = s[j];//交换s[i]和s[j]  
            s[j] = tmp;
            int t = (s[i] + s[j]) % m_Size;
            bytes[k] ^= s[t];
        }
    }

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static void Encrypt(ref byte[] bytes, byte[] key)
    {
        Encrypt(ref bytes, 0, bytes.Length, key);
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static void Decrypt(ref byte[] bytes, byte[] key)
    {
        // XOR with the same keystream undoes itself, so decryption reuses Encrypt.
        Encrypt(ref bytes, key);
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static void Decrypt(ref byte[] bytes, int index, int end, byte[] key)
    {
        Encrypt(ref bytes, index, end, key);
    }
}
