/*
 * Round-trips a JSON save text through EncryptString with one password; the cipher differs from
 * the plain text, and an empty input decrypts to empty.
 */
using Xunit;

public class SaveFormatTests
{
	[Fact]
	public void EncryptedSaveTextDecryptsWithTheSamePassword()
	{
		string cipher = EncryptString.Encrypt("{\"money\":120}", "SAVE_DATA_KEY_PLACEHOLDER");
		Assert.NotEqual("{\"money\":120}", cipher);
		Assert.Equal("{\"money\":120}", EncryptString.Decrypt(cipher, "SAVE_DATA_KEY_PLACEHOLDER"));
		Assert.Equal("", EncryptString.Decrypt("", "SAVE_DATA_KEY_PLACEHOLDER"));
	}
}
