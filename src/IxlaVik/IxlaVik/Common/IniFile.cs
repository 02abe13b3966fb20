/*
 * Reads values from an INI file with plain file I/O. Each lookup rereads the whole file, tracking
 * the current section header line by line, and returns the first matching key's value.
 */
using System;
using System.IO;

namespace MedicalInsurance.Common
{
    /// <summary>
    /// INI配置文件读取（托管实现，不依赖kernel32）
    /// </summary>
    public class IniFile
    {
        private string path;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="path">INI文件路径，"\"按当前平台的目录分隔符处理</param>
        public IniFile(string path)
        {
            // Backslashes become the platform separator, so "a\b.ini" still resolves where the
            // separator is '/'.
            this.path = path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// 读取节点值，文件、节或键不存在时返回空串
        /// </summary>
        /// <param name="section">节</param>
        /// <param name="key">键</param>
        public string ReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            string currentSection = "";
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Lines before any header count as section "", and every later header replaces
                    // the current section.
                    currentSection = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int pos = line.IndexOf('=');
                // pos > 0 skips lines with no '=' or with an empty key. Section and key are
                // trimmed and compared case-insensitively, and if a key repeats, the first match
                // wins.
                if (pos > 0
                    && string.Equals(currentSection, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, pos).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // Everything after the first '=' is the value, so "k = a=b" yields "a=b".
                    return line.Substring(pos + 1).Trim();
                }
            }
            return "";
        }
    }
}
