/*
 * Looks up a single value in an INI-style text file by section and key. The whole file is reread
 * on every call. An empty string comes back when the file, the section or the key is missing.
 */
namespace 统一收款收据开票系统
{
    using System;
    using System.IO;
    using System.Text;

    public class IniFiles
    {
        public string inipath;

        public IniFiles(string INIPath)
        {
            inipath = INIPath;
        }

        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(inipath))
            {
                return "";
            }
            string section = "";
            foreach (string line in File.ReadAllLines(inipath, Encoding.Default))
            {
                string str = line.Trim();
                // Because index must be above zero, lines without '=' and lines that start with
                // '=' never match, so a key is never empty.
                int index = str.IndexOf('=');
                // A header only sets the current section. Section and key names both match
                // case-insensitively, and the first match wins, so a repeated key later in the
                // same section is ignored.
                if (str.StartsWith("[") && str.EndsWith("]"))
                {
                    section = str.Substring(1, str.Length - 2).Trim();
                }
                else if ((index > 0) && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase) && string.Equals(str.Substring(0, index).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    return str.Substring(index + 1).Trim();
                }
            }
            return "";
        }
    }
}
