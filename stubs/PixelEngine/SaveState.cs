// Replaces the maker's PixelEngine library (which is not available): PixSaveState, the game's
// progress store. Rebuilt from how the game calls it.
//
// A flat, string-keyed store of bool, int and string values kept in memory. Set* changes memory
// only; Save() writes everything to <LocalApplicationData>/Vacation/save.xml (the environment
// variable PIX_SAVE_DIR names another folder, for tests); Load() replaces memory with what the file
// holds (nothing, when there is no file).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace PixelEngine
{
    public static class PixSaveState
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The file Save writes and Load reads.
        /// </summary>
        private static string FilePath
        {
            get
            {
                string folder = System.Environment.GetEnvironmentVariable("PIX_SAVE_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Vacation");
                return Path.Combine(folder, "save.xml");
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void SetBool(string key, bool value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        /// <summary>
        /// The bool stored under key; throws naming the key when there is none or it is not a bool.
        /// </summary>
        public static bool GetBool(string key)
        {
            return Get<bool>(key);
        }

        /// <summary>
        /// The string stored under key; throws naming the key when there is none or it is not a
        /// string.
        /// </summary>
        public static string GetString(string key)
        {
            return Get<string>(key);
        }

        /// <summary>
        /// Reads key into value when it holds a bool; otherwise leaves value as it was.
        /// </summary>
        public static bool TryGetBool(string key, out bool value)
        {
            return TryGet(key, out value);
        }

        public static bool TryGetInt(string key, out int value)
        {
            return TryGet(key, out value);
        }

        public static bool TryGetString(string key, out string value)
        {
            return TryGet(key, out value);
        }

        /// <summary>
        /// Forgets every key in memory ("start over"); the file changes at the next Save.
        /// </summary>
        public static void Clear()
        {
            values.Clear();
        }

        /// <summary>
        /// Writes every key to the save file, creating its folder if needed. The file is written
        /// beside the old one and then moved over it, so a crash never leaves half a save.
        /// </summary>
        public static void Save()
        {
            XElement root = new XElement("SaveState");
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type;
                string text;
                if (pair.Value is bool)
                {
                    type = "Bool";
                    text = (bool)pair.Value ? "true" : "false";
                }
                else if (pair.Value is int)
                {
                    type = "Int";
                    text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "String";
                    text = (string)pair.Value;
                }
                root.Add(new XElement("Entry", new XAttribute("Key", pair.Key), new XAttribute("Type", type), new XAttribute("Value", text)));
            }

            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            new XDocument(root).Save(temp);
            File.Move(temp, path, true);
        }

        /// <summary>
        /// Replaces the keys in memory with the ones in the save file. Without a file, memory ends
        /// up empty (a new game).
        /// </summary>
        public static void Load()
        {
            values.Clear();

            string path = FilePath;
            if (!File.Exists(path))
                return;

            XDocument document = XDocument.Load(path);
            foreach (XElement entry in document.Root.Elements("Entry"))
            {
                string key = (string)entry.Attribute("Key");
                string type = (string)entry.Attribute("Type");
                string text = (string)entry.Attribute("Value") ?? "";
                if (key == null)
                    continue;

                if (type == "Bool")
                    values[key] = text == "true";
                else if (type == "Int")
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else
                    values[key] = text;
            }
        }

        private static T Get<T>(string key)
        {
            object value;
            if (!values.TryGetValue(key, out value))
                throw new KeyNotFoundException("PixSaveState has no key \"" + key + "\".");
            if (!(value is T))
                throw new InvalidCastException("PixSaveState key \"" + key + "\" holds a " + value.GetType().Name + ", not a " + typeof(T).Name + ".");
            return (T)value;
        }

        private static bool TryGet<T>(string key, out T value)
        {
            value = default(T);
            object stored;
            if (values.TryGetValue(key, out stored) && stored is T)
            {
                value = (T)stored;
                return true;
            }
            return false;
        }
    }
}
