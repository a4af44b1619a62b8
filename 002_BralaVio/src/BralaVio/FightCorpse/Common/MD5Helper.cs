/*
 * Turns a string into a 32-digit lower-case hex digest. MD5.Create hashes the UTF-8 bytes, each of
 * the 16 result bytes becomes two digits, and the hasher is disposed afterwards.
 */
using System.Security.Cryptography;
using System.Text;

namespace BralaVio.FightCorpse.Common
{
	public class MD5Helper
	{
		// lower-case hex MD5 of the UTF-8 bytes
		public static string GetMD5(string str)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}
}
