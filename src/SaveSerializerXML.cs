/*
 * XML serialization and file access used by SaveGame: objects become UTF-8 XML bytes and back, and
 * save text replaces any file already at the path.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class SaveSerializerXML : ISaveSerializer
{
	public byte[] Serialize<T>(T data) where T : class
	{
		var xml_serializer = new XmlSerializer(typeof(T));
		var writer = new XmlTextWriter(new MemoryStream(), Encoding.UTF8);
		xml_serializer.Serialize(writer, data);
		return ((MemoryStream)writer.BaseStream).ToArray();
	}

	public T Deserialize<T>(byte[] encryptbytes) where T : class
	{
		var stream = new MemoryStream(encryptbytes);
		var settings = new XmlReaderSettings();
		// With no resolver, external resources named in the XML are not fetched while reading.
		settings.XmlResolver = null;
		using(var reader = XmlReader.Create(stream, settings))
		{
			return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
		}
	}

	public void createSaveData(string path, string _data)
	{
		var file = new FileInfo(path);
		if(file.Exists)
		{
			file.Delete();
		}
		// The save folder does not exist before the first save.
		file.Directory.Create();
		using(var writer = file.CreateText())
		{
			writer.Write(_data);
		}
	}

	public string readSaveData(string path)
	{
		if(File.Exists(path))
		{
			var reader = File.OpenText(path);
			var text = reader.ReadToEnd();
			reader.Close();
			return text;
		}
		// A missing file gives null, which SaveGame.Read takes as nothing saved.
		return null;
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
