/*
 * Hashes a file's contents with SHA-256 and returns the digest as lowercase hex, after stripping
 * quotes and invalid characters from the path; any failure gives an empty string.
 */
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
			try
			{
				if (processPath.Contains("\""))
				{
					// Removes every quote and then trailing spaces, so "\"C:\\a.exe\" " becomes
					// C:\a.exe; leading spaces stay.
					processPath = processPath.Replace("\"", "").TrimEnd(' ');
				}
				if (CurrentData.FilePathHasInvalidChars(processPath))
				{
					processPath = CurrentData.RemoveInvalidPathCharacters(processPath);
				}
				// A path with no extension returns empty even if the file exists.
				if (Path.HasExtension(processPath) && File.Exists(processPath))
				{
					using (FileStream fileStream = File.OpenRead(processPath))
					{
						using (SHA256 sha = SHA256.Create())
						{
							// BitConverter gives "AB-CD-…", so the dashes are removed and the
							// result is lowercased, giving 64 hex characters.
							return BitConverter.ToString(sha.ComputeHash(new BufferedStream(fileStream))).Replace("-", "").ToLower();
						}
					}
				}
				return string.Empty;
			}
			catch (Exception)
			{
				// An open or read error, such as access denied, returns the same empty string as a
				// missing file.
				return string.Empty;
			}
		}
	}
}
