using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace VallaVo
{
	internal static class Crypto
	{
		internal static string GetSHA256(string processPath)
		{
			string text;
			try
			{
				bool flag = processPath.Contains("\"");
				if (flag)
				{
					processPath = processPath.Replace("\"", "").TrimEnd(new char[]
					{
						' '
					});
				}
				if (CurrentData.FilePathHasInvalidChars(processPath))
				{
					processPath = CurrentData.RemoveInvalidPathCharacters(processPath);
				}
				bool flag2 = Path.HasExtension(processPath);
				if (flag2)
				{
					bool flag3 = File.Exists(processPath);
					if (flag3)
					{
						using (FileStream fileStream = File.OpenRead(processPath))
						{
							using (SHA256 sha = SHA256.Create())
							{
								string text2 = BitConverter.ToString(sha.ComputeHash(new BufferedStream(fileStream))).Replace("-", "").ToLower();
								text = (text2 ?? string.Empty);
							}
						}
						return text;
					}
				}
				text = string.Empty;
			}
			catch (Exception)
			{
				text = string.Empty;
			}
			return text;
		}
	}
}
