/*
 * Holds the music volume, effect volume and difficulty, and stores them as XML in Settings.xml
 * under the data directory. When no file exists, DeSerialize creates the directory if needed and
 * writes defaults (both volumes 1.0, Normal difficulty). It then always reads the file back, so
 * the defaults take the same path as saved settings.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
public class GameSettingsScript
{
    public float musicVolumen;
    public float effectVolumen;
    public MainGameControllerScript.Difficulty selectedDifficulty;

    private static string filename = MainGameControllerScript.dataDirectory + @"\Settings.xml";

    public static void Serialize(GameSettingsScript objectToSerialize)
    {
        if (objectToSerialize == null)
        {
            Debug.LogError("TRYING TO SERIALIZE EMPTY SETTINGS CLASS!!");
            return;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(GameSettingsScript));
        // FileMode.Create replaces any existing file, so each save writes the whole settings
        // object.
        Stream stream = File.Open(filename, FileMode.Create);
        serializer.Serialize(stream, objectToSerialize);
        stream.Close();
    }

    public static GameSettingsScript DeSerialize()
    {
        if (!File.Exists(filename))
        {
            if (!Directory.Exists(MainGameControllerScript.dataDirectory))
            {
                Directory.CreateDirectory(MainGameControllerScript.dataDirectory);
            }
            GameSettingsScript s = new GameSettingsScript();
            s.effectVolumen = 1.0f;
            s.musicVolumen = 1.0f;
            s.selectedDifficulty = MainGameControllerScript.Difficulty.Normal;
            Serialize(s);
        }

        using (Stream stream = File.Open(filename, FileMode.Open))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GameSettingsScript));
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // With a null XmlResolver the reader does not fetch external resources that the XML
            // refers to.
            readerSettings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(stream, readerSettings);
            GameSettingsScript returnObject = (GameSettingsScript)serializer.Deserialize(reader);
            reader.Close();

            return returnObject;
        }
    }
}
