/*
 * SaveTest writes a fixed ClassToBeSaved(5, 10) as JSON to player.dat under
 * Application.persistentDataPath. LoadTest reads that file back and logs the loaded values.
 */
using UnityEngine;
using System.IO;

namespace LoadSaveModule
{
    public static class LoadSaveModule
    {
        public static void SaveTest()
        {
            Debug.Log(Application.persistentDataPath);

            // File.Create truncates an existing player.dat, so each save replaces the last one.
            FileStream fileStream = File.Create(Application.persistentDataPath + "/player.dat");


            ClassToBeSaved data = new ClassToBeSaved(5, 10);

            StreamWriter writer = new StreamWriter(fileStream);
            writer.Write(JsonUtility.ToJson(data));

            // Closing the writer also closes the underlying FileStream.
            writer.Close();
        }

        public static void LoadTest()
        {
            if (File.Exists(Application.persistentDataPath + "/player.dat"))
            {
                FileStream fileStream = File.Open(Application.persistentDataPath + "/player.dat", FileMode.Open);
                StreamReader reader = new StreamReader(fileStream);

                // FromJsonOverwrite sets only the fields present in the JSON, so any missing field
                // keeps the 0 it starts with here.
                ClassToBeSaved data = new ClassToBeSaved(0, 0);
                JsonUtility.FromJsonOverwrite(reader.ReadToEnd(), data);
                reader.Close();
                data.export();
            }
        }
        
        [System.Serializable]
        public class ClassToBeSaved
        {
            /// <summary>
            /// SerializeField lets JsonUtility read and write these private fields by their names.
            /// </summary>
            [SerializeField]
            float health;
            [SerializeField]
            float experience;

            public ClassToBeSaved(float _health, float _experience)
            {
                health = _health;
                experience = _experience;
            }

            public void export()
            {
                Debug.Log(health + " " + experience);
            }
        }
    }
}
