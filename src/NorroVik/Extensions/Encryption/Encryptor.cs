using System.Text;

namespace NorroVik.Extensions.Encryption
{
	public static class Encryptor
	{
		private const string passkeyChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		/// <summary>
		/// A random key of length letters and digits, like a product key.
		/// </summary>
		public static string PasskeyGenerator(int length)
		{
			StringBuilder key = new StringBuilder(length);
			for (int i = 0; i < length; i++)
				key.Append(passkeyChars[UnityEngine.Random.Range(0, passkeyChars.Length)]);

			return key.ToString();
		}
	}
}
