// Text encryption with a password, as DESEncryption does it for the save data.
public interface IEncryption
{
    string Encrypt(string plainText, string password);
    bool TryDecrypt(string cipherText, string password, out string plainText);
}
