using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NorroVik.Extensions.Encryption
{
	/// <summary>
	/// AES with a 256-bit key made from the passkey (SHA-256 of its UTF-8 bytes). The output is a
	/// random 16-byte IV followed by the cipher text of the UTF-8 text; DecryptText reads the same.
	/// </summary>
	public static class AESEncryption
	{
		private static Aes Create(string passkey, CipherMode cipherMode, PaddingMode paddingMode)
		{
			Aes aes = Aes.Create();
			using (SHA256 sha = SHA256.Create())
				aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(passkey ?? ""));
			aes.Mode = cipherMode;
			aes.Padding = paddingMode;
			return aes;
		}

		public static byte[] EncryptText(string text, string passkey, CipherMode cipherMode = CipherMode.CBC, PaddingMode paddingMode = PaddingMode.PKCS7)
		{
			using (Aes aes = Create(passkey, cipherMode, paddingMode))
			using (MemoryStream stream = new MemoryStream())
			{
				aes.GenerateIV();
				stream.Write(aes.IV, 0, aes.IV.Length);
				using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] data = Encoding.UTF8.GetBytes(text);
					crypto.Write(data, 0, data.Length);
				}

				return stream.ToArray();
			}
		}

		public static string DecryptText(byte[] data, string passkey, CipherMode cipherMode = CipherMode.CBC, PaddingMode paddingMode = PaddingMode.PKCS7)
		{
			using (Aes aes = Create(passkey, cipherMode, paddingMode))
			{
				byte[] iv = new byte[aes.BlockSize / 8];
				System.Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
					string text = Encoding.UTF8.GetString(plain);
					// Zero padding is not removed by the decryptor; the texts stored never end in NUL.
					return paddingMode == PaddingMode.Zeros ? text.TrimEnd('\0') : text;
				}
			}
		}
	}
}
