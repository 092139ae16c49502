// Replacement for I2 Localization: reads the terms file that ships with the game
// (Resources/I2Languages.csv, a Key column and one column a language) and answers in English.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        static Dictionary<string, string> terms;

        /// <summary>The English text of a term, or null when the file has none.</summary>
        public static string Get(string term)
        {
            if (terms == null) terms = Load(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
            return terms.TryGetValue(term, out string text) ? text : null;
        }

        static Dictionary<string, string> Load(string path)
        {
            var table = new Dictionary<string, string>();
            string[] lines = File.ReadAllLines(path);
            int english = Array.IndexOf(Fields(lines[0]).ToArray(), "English");
            for (int i = 1; i < lines.Length; i++)
            {
                List<string> row = Fields(lines[i]);
                if (row.Count > english) table[row[0]] = row[english];
            }
            return table;
        }

        // One CSV line: fields split by commas, a quoted field may hold commas and doubled quotes.
        static List<string> Fields(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                else if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
                else field.Append(c);
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
