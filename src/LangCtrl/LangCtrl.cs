using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LangCtrl
{
    /// <summary>
    /// Reads the texts of one language file (INI format: key=value lines, [sections] and ; comments
    /// are skipped). A key that the file lacks, or a missing file, gives the key itself.
    /// </summary>
    public class LangCtrl
    {
        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public LangCtrl(string langFile)
        {
            if (!File.Exists(langFile)) return;
            foreach (string line in File.ReadAllLines(langFile, Encoding.UTF8))
            {
                string l = line.Trim();
                int eq = l.IndexOf('=');
                if (l.StartsWith(";") || l.StartsWith("[") || eq < 1) continue;
                _texts[l.Substring(0, eq).Trim()] = l.Substring(eq + 1).Trim();
            }
        }

        // Text zu einem Schlüssel
        public string GetMessages(string key)
        {
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
