using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Reads and writes the player's save file, signed with the game's secret so that a damaged or
/// edited file is refused: the file is the data followed by its HMAC-SHA256 under the secret.
/// </summary>
public static class FileUtil
{
	const int SIGNATURE_LENGTH = 32;

	public static void Save(string path, string secret, byte[] buffer, int offset, int count)
	{
		byte[] signature;
		using (HMACSHA256 hmac = new HMACSHA256(System.Text.Encoding.UTF8.GetBytes(secret)))
		{
			signature = hmac.ComputeHash(buffer, offset, count);
		}

		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
		using (FileStream file = new FileStream(path, FileMode.Create))
		{
			file.Write(buffer, offset, count);
			file.Write(signature, 0, signature.Length);
		}
	}

	/// <summary>
	/// Returns the data, or throws: FileNotFoundException when there is no file, InvalidDataException
	/// when its signature does not match.
	/// </summary>
	public static byte[] Load(string path, string secret)
	{
		byte[] file = File.ReadAllBytes(path);
		int count = file.Length - SIGNATURE_LENGTH;

		if (count < 0)
		{
			throw new InvalidDataException("Save file is too short: " + path);
		}

		byte[] signature;
		using (HMACSHA256 hmac = new HMACSHA256(System.Text.Encoding.UTF8.GetBytes(secret)))
		{
			signature = hmac.ComputeHash(file, 0, count);
		}

		for (int i = 0; i < SIGNATURE_LENGTH; i++)
		{
			if (file[count + i] != signature[i])
			{
				throw new InvalidDataException("Save file signature does not match: " + path);
			}
		}

		byte[] data = new byte[count];
		System.Array.Copy(file, data, count);
		return data;
	}
}
