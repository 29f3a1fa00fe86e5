/*
 * Encrypts and decrypts the save file's bytes with AES (CBC, PKCS7) under a fixed key. Encrypt puts
 * a fresh random IV in front of the cipher text; Decrypt reads it back from there. Input that cannot
 * be decrypted (too short, wrong length, bad padding) throws FormatException, which the save loader
 * catches to reset the progress.
 */
using System;
using System.Security.Cryptography;

public class AesCryptography
{
    const int IvSize = 16;                      // AESのブロックサイズ

    static readonly byte[] Key = {
        0x41, 0xBB, 0xB5, 0x5D, 0xC3, 0xC2, 0xA6, 0x1C, 0x62, 0xEC, 0x6B, 0xB8, 0x61, 0xC1, 0x78, 0x80,
        0xD7, 0xA8, 0xE8, 0x96, 0x42, 0x61, 0xCD, 0xB7, 0x7B, 0x62, 0xF6, 0x2F, 0x1F, 0xC1, 0xBD, 0xFD
    };

    // 暗号化 (IV + 暗号文)
    public byte[] Encrypt(byte[] src)
    {
        byte[] iv = RandomNumberGenerator.GetBytes(IvSize);

        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            byte[] enc = aes.EncryptCbc(src, iv, PaddingMode.PKCS7);

            byte[] ret = new byte[IvSize + enc.Length];
            Buffer.BlockCopy(iv, 0, ret, 0, IvSize);
            Buffer.BlockCopy(enc, 0, ret, IvSize, enc.Length);
            return ret;
        }
    }

    // 復号化
    public byte[] Decrypt(byte[] src)
    {
        // IVと最低1ブロックが必要
        if (src == null || src.Length < IvSize * 2 || src.Length % IvSize != 0)
        {
            throw new FormatException("暗号データの長さが不正です");
        }

        byte[] iv = new byte[IvSize];
        Buffer.BlockCopy(src, 0, iv, 0, IvSize);

        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return aes.DecryptCbc(new ReadOnlySpan<byte>(src, IvSize, src.Length - IvSize), iv, PaddingMode.PKCS7);
            }
        }
        catch (CryptographicException e)
        {
            throw new FormatException("暗号データを復号できません", e);
        }
    }
}
