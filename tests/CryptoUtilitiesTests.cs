/*
 * Checks the crypto helpers against fixed inputs: hex conversion both ways, RC4 on strings and in
 * place on byte arrays, an MD5 digest, and the shape of a random salt.
 */
using Xunit;

public class CryptoUtilitiesTests
{
	[Fact]
	public void hex_round_trip()
	{
		byte[] data = { 0x00, 0x0F, 0xA5, 0xFF, 0x10 };
		string hex = CryptoUtilities.hexify_bytes(data);
		Assert.Equal("000FA5FF10", hex);
		// Decoding also accepts lowercase hex, and a string of odd length gives null.
		Assert.Equal(data, CryptoUtilities.dehexify_string(hex.ToLower()));
		Assert.Null(CryptoUtilities.dehexify_string("ABC"));
	}

	[Fact]
	public void arc4_encrypt_then_decrypt_gives_the_text_back()
	{
		// The known RC4 answer for key "Key", so the server can read what the game encrypts.
		Assert.Equal("BBF316E8D940AF0AD3", CryptoUtilities.gc_rc4_encrypt("Key", "Plaintext"));
		string encrypted = CryptoUtilities.gc_rc4_encrypt("a5f0SALT_PLACEHOLDER", "vendor:1700000000");
		Assert.Equal("vendor:1700000000", CryptoUtilities.gc_rc4_decrypt("a5f0SALT_PLACEHOLDER", encrypted));

		byte[] bytes = { 1, 2, 3, 4, 250 };
		// The byte versions change the array in place and return whether they ran; an empty key
		// returns false.
		Assert.True(CryptoUtilities.gc_rc4_byte_encrypt(bytes, "Key"));
		Assert.NotEqual(new byte[] { 1, 2, 3, 4, 250 }, bytes);
		Assert.True(CryptoUtilities.gc_rc4_byte_decrypt(bytes, "Key"));
		Assert.Equal(new byte[] { 1, 2, 3, 4, 250 }, bytes);
		Assert.False(CryptoUtilities.gc_rc4_byte_encrypt(bytes, ""));
	}

	[Fact]
	public void md5_of_a_known_string()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CryptoUtilities.gc_md5("abc"));
	}

	[Fact]
	public void salt_is_two_key_characters()
	{
		for (int i = 0; i < 20; i++)
		{
			string salt = CryptoUtilities.generate_crypt_salt();
			// The salt is two characters from the fixed sixteen-character set followed by '\0', so
			// its length is 3. Twenty draws check this across different random picks.
			Assert.Equal(3, salt.Length);
			Assert.Contains(salt[0], "F0E1D2C3B4A59687");
			Assert.Contains(salt[1], "F0E1D2C3B4A59687");
			Assert.Equal('\0', salt[2]);
		}
	}
}
