/*
 * Stand-in for UnityEngine.Resources and PlayerPrefs. Resources loads from the Resources folder beside
 * the program, paths without extension and case-insensitive: .xml/.txt as TextAsset, .wav as AudioClip
 * (its length read from the header), .png as Sprite; LoadAll of a folder gives what the folder holds.
 * PlayerPrefs keeps its strings in a file, so that they survive a restart; where it lies is a setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static string[] s_Files;

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Find(path, false).FirstOrDefault(a => systemTypeInstance.IsInstanceOfType(a));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Find(path, true).OfType<T>().ToArray();
        }

        private static IEnumerable<Object> Find(string path, bool inFolder)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (s_Files == null)
                s_Files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
            foreach (string file in s_Files)
            {
                string relative = Path.GetRelativePath(root, inFolder ? Path.GetDirectoryName(file) : Path.ChangeExtension(file, null));
                if (string.Equals(relative.Replace('\\', '/'), path.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
                {
                    Object asset = Asset(file);
                    if (asset != null) yield return asset;
                }
            }
        }

        private static Object Asset(string file)
        {
            Object asset;
            if (s_Assets.TryGetValue(file, out asset)) return asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml":
                case ".txt":
                    asset = new TextAsset { text = File.ReadAllText(file) };
                    break;
                case ".wav":
                    asset = new AudioClip { length = WavLength(File.ReadAllBytes(file)) };
                    break;
                case ".png":
                    asset = new Sprite();
                    break;
                default:
                    return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_Assets[file] = asset;
            return asset;
        }

        // RIFF chunks after the 12-byte header: "fmt " holds the bytes a second, "data" the samples.
        private static float WavLength(byte[] wav)
        {
            int bytesPerSecond = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                if (id == "fmt ") bytesPerSecond = BitConverter.ToInt32(wav, at + 16);
                if (id == "data" && bytesPerSecond > 0) return (float)BitConverter.ToInt32(wav, at + 4) / bytesPerSecond;
            }
            return 0f;
        }
    }

    public static class PlayerPrefs
    {
        private static string s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> s_Values;

        // The setting: the file that holds the values (one "key<TAB>value" a line).
        public static string path
        {
            get { return s_Path; }
            set { s_Path = value; s_Values = null; }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            File.WriteAllLines(s_Path, s_Values.Select(p => p.Key + "\t" + p.Value));
        }

        private static Dictionary<string, string> Values()
        {
            if (s_Values == null)
            {
                s_Values = new Dictionary<string, string>();
                if (File.Exists(s_Path))
                {
                    foreach (string line in File.ReadAllLines(s_Path))
                    {
                        string[] pair = line.Split('\t');
                        if (pair.Length == 2) s_Values[pair[0]] = pair[1];
                    }
                }
            }
            return s_Values;
        }
    }
}
