/*
 * Static wrappers that create a DESEncryption for each call. Decrypt returns whatever value
 * TryDecrypt writes to its out parameter.
 */
using UnityEngine;
using System.Security.Cryptography;

public static class EncryptString
{
    public static string Encrypt(string value, string password)
    {
        DESEncryption encrypt = new DESEncryption();
        return encrypt.Encrypt(value, password);
    }

    public static string Decrypt(string value, string password)
    {
        DESEncryption decrypt = new DESEncryption();
        string decValue;
        decrypt.TryDecrypt(value, password, out decValue);
        return decValue;
    }
}
