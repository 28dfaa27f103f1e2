// Stand-in for the Save Game Free asset (not the real package): one text file per identifier under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    /// <summary>
    /// Simple values (strings, numbers, bools, enums) are kept as invariant text and read back into the type
    /// asked for; other objects as one `field=value` line per instance field (backing fields included).
    /// A missing or unreadable entry loads as the default given.
    /// </summary>
    public static class SaveGame
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static string PathOf(string identifier)
        {
            var name = new StringBuilder();
            foreach (char c in identifier ?? "")
                name.Append(c < ' ' || "%/\\:*?\"<>|".IndexOf(c) >= 0 ? "%" + ((int)c).ToString("X2") : c.ToString());
            return Path.Combine(Application.persistentDataPath, name + ".txt");
        }

        public static void Save<T>(string identifier, T value)
        {
            string path = PathOf(identifier);
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                if (value == null) { File.Delete(path); return; }
                File.WriteAllText(path, IsSimple(value.GetType()) ? Format(value) : Serialize(value), Encoding.UTF8);
            }
            catch (IOException e) { Debug.LogError("SaveGame: could not save '" + identifier + "': " + e.Message); }
            catch (UnauthorizedAccessException e) { Debug.LogError("SaveGame: could not save '" + identifier + "': " + e.Message); }
        }

        public static T Load<T>(string identifier) => Load(identifier, default(T));

        public static T Load<T>(string identifier, T defaultValue)
        {
            try
            {
                string path = PathOf(identifier);
                if (!File.Exists(path)) return defaultValue;
                string text = File.ReadAllText(path, Encoding.UTF8);
                return (T)(IsSimple(typeof(T)) ? Parse(text, typeof(T)) : Deserialize(text, typeof(T)));
            }
            catch (Exception) { return defaultValue; }
        }

        static bool IsSimple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        static string Format(object v) =>
            v is float f ? f.ToString("R", Inv) : v is double d ? d.ToString("R", Inv) : v is IFormattable x ? x.ToString(null, Inv) : v.ToString();

        static object Parse(string s, Type t)
        {
            if (t == typeof(string)) return s;
            s = s.Trim();
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (bool.TryParse(s, out bool b)) return t == typeof(bool) ? b : Convert.ChangeType(b ? 1 : 0, t, Inv);
            if (t == typeof(bool)) return double.Parse(s, NumberStyles.Float, Inv) != 0;
            try { return Convert.ChangeType(s, t, Inv); }
            catch (FormatException)
            {
                double n = double.Parse(s, NumberStyles.Float, Inv);  // e.g. a float "2.0" asked for as int
                if (n != Math.Floor(n)) throw;
                return Convert.ChangeType(n, t, Inv);
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            var all = new System.Collections.Generic.List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized));
            return all.ToArray();
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        // A line `name` without '=' is a null value; fields of other than simple types are not kept.
        static string Serialize(object value)
        {
            var sb = new StringBuilder();
            // Only fields of simple types are written, so nested objects, arrays and lists are
            // lost on a round trip. The Save Game Free package's JSON serializer keeps them.
            foreach (FieldInfo f in Fields(value.GetType()).Where(f => IsSimple(f.FieldType)))
            {
                object v = f.GetValue(value);
                sb.Append(f.Name).Append(v == null ? "" : "=" + Escape(Format(v))).Append('\n');
            }
            return sb.ToString();
        }

        static object Deserialize(string text, Type type)
        {
            if (type.IsAbstract || type.IsInterface) throw new NotSupportedException(type.Name);
            object obj = FormatterServices.GetUninitializedObject(type);
            var fields = Fields(type).Where(f => IsSimple(f.FieldType)).GroupBy(f => f.Name).ToDictionary(g => g.Key, g => g.First());
            int matched = 0, lines = 0;
            foreach (string line in text.Split('\n'))
            {
                if (line.Length == 0) continue;
                lines++;
                int eq = line.IndexOf('=');
                string name = eq < 0 ? line : line.Substring(0, eq);
                if (!fields.TryGetValue(name, out FieldInfo f)) continue;
                f.SetValue(obj, eq < 0 ? null : Parse(Unescape(line.Substring(eq + 1)), f.FieldType));
                matched++;
            }
            if (lines > 0 && matched == 0) throw new FormatException("no field of " + type.Name);
            return obj;
        }
    }
}
