/*
 * Plain-text file access for Logger: it appends text, reads a file as text or bytes, and deletes a
 * file if present. The generic serialize methods return null.
 */
using System.IO;

public class LogSerializerText : ISaveSerializer
{
	public byte[] Serialize<T>(T data) where T : class
	{
		return null;
	}

	public T Deserialize<T>(byte[] encryptbytes) where T : class
	{
		return null;
	}

	public void createSaveData(string path, string log)
	{
		// Appending creates the file when it does not exist yet.
		File.AppendAllText(path, log);
	}

	public string readSaveData(string path)
	{
		return File.ReadAllText(path);
	}

	public byte[] readBytes(string path)
	{
		return File.ReadAllBytes(path);
	}

	public void deleteSaveData(string path)
	{
		var file = new FileInfo(path);
		if(file.Exists)
		{
			file.Delete();
		}
	}
}
