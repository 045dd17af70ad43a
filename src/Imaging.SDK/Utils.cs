using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace Imaging.SDK
{
    /// <summary>
    /// Stores objects as settings files in PHP's serialize format; ImageUtilities.Utils.ReadFile
    /// reads them back.
    /// </summary>
    public static class Utils
    {
        // Als PHP-serialisiertes Array speichern
        public static void SavePhpSerialized(Hashtable table, string fileName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("a:").Append(table.Count).Append(":{");
            foreach (DictionaryEntry de in table)
            {
                AppendValue(sb, de.Key);
                AppendValue(sb, de.Value);
            }
            sb.Append("}");
            // Paths may use backslashes on any system.
            string dir = Path.GetDirectoryName(fileName.Replace('\\', Path.DirectorySeparatorChar));
            if (dir != "") Directory.CreateDirectory(dir);
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }

        private static void AppendValue(StringBuilder sb, object value)
        {
            if (value == null) sb.Append("N;");
            else if (value is bool) sb.Append("b:").Append((bool)value ? 1 : 0).Append(';');
            else if (value is int || value is long || value is short || value is byte)
                sb.Append("i:").Append(Convert.ToInt64(value, CultureInfo.InvariantCulture)).Append(';');
            else if (value is double || value is float || value is decimal)
                sb.Append("d:").Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture)).Append(';');
            else
            {
                string s = Convert.ToString(value, CultureInfo.InvariantCulture);
                sb.Append("s:").Append(Encoding.UTF8.GetByteCount(s)).Append(":\"").Append(s).Append("\";");
            }
        }

        // Öffentliche Eigenschaften als Hashtable
        public static Hashtable ObjectToHashtable(object source)
        {
            Hashtable table = new Hashtable();
            foreach (PropertyInfo pi in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    table[pi.Name] = pi.GetValue(source, null);
                }
            }
            return table;
        }

        // Hashtable in die Eigenschaften eines Objekts übernehmen
        public static object HashtableToObject(Hashtable table, object target)
        {
            foreach (PropertyInfo pi in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!pi.CanWrite || !table.ContainsKey(pi.Name)) continue;
                object value = table[pi.Name];
                Type type = pi.PropertyType;
                if (value != null && type.IsEnum) value = Enum.Parse(type, value.ToString());
                else if (value != null) value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                pi.SetValue(target, value, null);
            }
            return target;
        }
    }
}
