/*
 * Reads the recipe instructions from the Typst text of Resource/instruction.typ. Each entry starts
 * with a level-1 heading line "= <command>" and runs to the next such heading; lines before the
 * first heading are ignored. GetConfigJsonByName returns the trimmed body of the entry named after
 * a recipe command, or an empty string when the file has no such entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DorroNex.Function
{
    public class TypstConfigManager
    {
        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();

        public TypstConfigManager(string typstText)
        {
            string name = null;
            var body = new StringBuilder();
            foreach (string line in typstText.Split('\n'))
            {
                if (line.StartsWith("= "))
                {
                    if (name != null) _entries[name] = body.ToString().Trim();
                    name = line.Substring(2).Trim();
                    body.Clear();
                }
                else if (name != null)
                {
                    body.AppendLine(line.TrimEnd('\r'));
                }
            }
            if (name != null) _entries[name] = body.ToString().Trim();
        }

        /// <summary>
        /// 按命令名获取配方说明
        /// </summary>
        public string GetConfigJsonByName(string name)
        {
            return _entries.TryGetValue(name, out var text) ? text : string.Empty;
        }
    }
}
