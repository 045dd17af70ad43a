/*
 * Parses a file in PHP's serialize format into nested Hashtables. ReadFile reads all the bytes and
 * hands them to ReadValue. ReadValue reads one value at a shared position and calls itself for
 * each array entry, first for the key and then for the value. ReadUntil collects the ASCII text up
 * to a delimiter and steps past it. The top value must be an array; otherwise ReadFile throws a
 * FormatException.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace ImageUtilities
{
    /// <summary>
    /// Reads the settings files, which hold one array in PHP's serialize format:
    /// a:N:{s:LEN:"key";VALUE...} with s:, i:, b: and d: values (string lengths in UTF-8 bytes).
    /// </summary>
    public static class Utils
    {
        // Datei einlesen
        public static Hashtable ReadFile(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            int pos = 0;
            object result = ReadValue(data, ref pos);
            Hashtable table = result as Hashtable;
            if (table == null) throw new FormatException("Not a serialized array: " + fileName);
            return table;
        }

        private static object ReadValue(byte[] data, ref int pos)
        {
            char type = (char)data[pos];
            // Skips the type letter and the character after it: the colon, or the semicolon of
            // "N;".
            pos += 2;
            switch (type)
            {
                case 's':
                    int len = int.Parse(ReadUntil(data, ref pos, ':'), CultureInfo.InvariantCulture);
                    // The length counts the bytes between the quotes.
                    string s = Encoding.UTF8.GetString(data, pos + 1, len);
                    // For s:5:"hello"; the length field leaves pos on the opening quote, the text
                    // starts at pos + 1, and len + 3 steps over both quotes and the semicolon.
                    pos += len + 3;
                    return s;
                case 'i':
                    return int.Parse(ReadUntil(data, ref pos, ';'), CultureInfo.InvariantCulture);
                case 'b':
                    return ReadUntil(data, ref pos, ';') == "1";
                case 'd':
                    return double.Parse(ReadUntil(data, ref pos, ';'), CultureInfo.InvariantCulture);
                case 'a':
                    int count = int.Parse(ReadUntil(data, ref pos, ':'), CultureInfo.InvariantCulture);
                    Hashtable table = new Hashtable();
                    pos++; // {
                    for (int i = 0; i < count; i++)
                    {
                        object key = ReadValue(data, ref pos);
                        table[key] = ReadValue(data, ref pos);
                    }
                    pos++; // }
                    return table;
                case 'N':
                    return null;
                default:
                    throw new FormatException("Unknown value type '" + type + "' at " + (pos - 2));
            }
        }

        /// <summary>
        /// The delimiter must occur before the end of the data; otherwise the loop runs off the
        /// array and throws IndexOutOfRangeException.
        /// </summary>
        private static string ReadUntil(byte[] data, ref int pos, char end)
        {
            int start = pos;
            while (data[pos] != end) pos++;
            pos++;
            return Encoding.ASCII.GetString(data, start, pos - start - 1);
        }
    }
}
