/*
 * Encrypts and decrypts strings with DES using a key derived from a password. Each Encrypt call
 * makes a random 8-byte IV, derives the 8-byte key with PBKDF2 (Rfc2898DeriveBytes, 1000
 * iterations) using the IV as salt, and returns Base64 of the IV followed by the ciphertext.
 * TryDecrypt reads that IV back from the front and derives the same key from it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DESEncryption : IEncryption
{
    #region Public Methods
    private const int Iterations = 1000;
    public string Encrypt(string plainText, string password)
    {
        if (plainText == null)
        {
            throw new ArgumentNullException("plainText");
        }
        else if (string.IsNullOrEmpty(password))
        {
            throw new ArgumentNullException("password");
        }
        
        // 대칭 알고리즘 인스턴스 개체 만들기
        var des = new DESCryptoServiceProvider();
        // A fresh IV on each call makes the same text encrypt differently each time; the IV also
        // serves as the salt, so no separate salt is stored.
        des.GenerateIV();

        // 해시 알고리즘 인스턴스 개체 만들기.Rfc2898DeriveBytes 사전 버전 호환성 설정
        var derivedBytes = new Rfc2898DeriveBytes(password, des.IV, Iterations);
        var key = derivedBytes.GetBytes(8);

        // 암호화를 바이트 배열 배치 출력
        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, des.CreateEncryptor(key, des.IV), CryptoStreamMode.Write))
            {
                // 파일 배치의 시작
                ms.Write(des.IV, 0, des.IV.Length);

                var encrypted = Encoding.UTF8.GetBytes(plainText);
                cs.Write(encrypted, 0, encrypted.Length);
                // The final block and its padding are flushed before ms is read; without this the
                // last bytes would be missing.
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    public bool TryDecrypt(string cipherText, string password, out string plainText)
    {
        // Empty input returns false without throwing, unlike Encrypt, which throws.
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
        {
            plainText = string.Empty;
            return false;
        }

        try
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (MemoryStream ms = new MemoryStream(cipherBytes))
            {
                var des = new DESCryptoServiceProvider();
                var IVBytes = new byte[8];
                // The first 8 bytes are the IV, and the rest of the stream is the ciphertext.
                ms.Read(IVBytes, 0, IVBytes.Length);

                var derivedBytes = new Rfc2898DeriveBytes(password, IVBytes, Iterations);
                var key = derivedBytes.GetBytes(8);

                using (var cs = new CryptoStream(ms, des.CreateDecryptor(key, IVBytes), CryptoStreamMode.Read))
                {
                    using (StreamReader sr = new StreamReader(cs))
                    {
                        plainText = sr.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch(Exception e)
        {
            Console.WriteLine(e);
            plainText = string.Empty;
            return false;
        }
    }
    #endregion
}
