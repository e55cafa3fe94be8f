/*
 * Reads and writes the DeltaDNA Configuration at a fixed project path under Assets, using an
 * XmlSerializer whose root element is named configuration. LoadConfiguration returns a default
 * Configuration when the file is missing, and SaveConfiguration overwrites the file with indented
 * XML.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using DeltaDNA;

// Loads and saves the DeltaDNA configuration as XML.
public static class DeltaDNAConfigSerializer
{
	internal const string CONFIG = "Assets/DeltaDNA/Resources/ddna_configuration.xml";

	public static Configuration LoadConfiguration()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(Configuration), new XmlRootAttribute("configuration"));
		if (File.Exists(CONFIG))
		{
			using (StringReader reader = new StringReader(File.ReadAllText(CONFIG)))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader))
				{
					// The as-cast yields null rather than throwing if the result is not a
					// Configuration, while malformed XML makes Deserialize throw
					// InvalidOperationException.
					return serializer.Deserialize(xmlReader) as Configuration;
				}
			}
		}
		else
		{
			return new Configuration();
		}
	}

	public static void SaveConfiguration(Configuration configuration)
	{
		var serializer = new XmlSerializer(typeof(Configuration), new XmlRootAttribute("configuration"));
		
		using (var stringWriter = new StringWriter()) 
		{
		    using (XmlWriter writer = XmlWriter.Create(stringWriter, new XmlWriterSettings {Indent = true})) 
		    {
		        serializer.Serialize(writer, configuration);
		        File.WriteAllText(CONFIG, stringWriter.ToString());
		    }
		}
	}
}
