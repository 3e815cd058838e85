/*
 * Pretty-prints a JSON string by scanning it one character at a time: it adds a line break and
 * four-space indents after opening brackets and commas and before closing brackets, and a space
 * after colons. A quoted flag records whether the scan is inside a string literal, so punctuation
 * there is copied unchanged. The ForEach extension in FENVELIX.Util is what lets the indent steps
 * run over Enumerable.Range.
 */
using FENVELIX.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
public static class JsonHelper
{
    /// <summary>
    /// インデント表示の一単位
    /// </summary>
    const string INDENT_STRING = "    ";

    /// <summary>
    /// Json文字列に整形用の改行とインデントを挿入する
    /// </summary>
    /// <param name="str">整形前の文字列</param>
    /// <returns>整形済み文字列</returns>
    public static string FormatJson(string str)
    {

        // Current nesting depth; it is not checked, so a closing bracket with no opener makes it
        // negative and Enumerable.Range then throws ArgumentOutOfRangeException.
        int indentCount = 0;
        bool quoted = false;
        var sb = new StringBuilder();

        for (int i = 0; i < str.Length; i++)
        {
            char ch = str[i];
            switch (ch)
            {
                case '{':
                case '[':
                    sb.Append(ch);
                    if (!quoted)
                    {
                        sb.AppendLine();
                        // Pre-increment so the new line is one level deeper, e.g. depth 0 becomes
                        // 1 and four spaces are written.
                        Enumerable.Range(0, ++indentCount).ForEach(item => sb.Append(INDENT_STRING));
                    }
                    break;
                case '}':
                case ']':
                    if (!quoted)
                    {
                        sb.AppendLine();
                        Enumerable.Range(0, --indentCount).ForEach(item => sb.Append(INDENT_STRING));
                    }
                    sb.Append(ch);
                    break;
                case '"':
                    sb.Append(ch);
                    bool escaped = false;
                    int index = i;
                    // Walks back over consecutive backslashes; an odd count marks the quote as
                    // escaped, so one backslash keeps the quoted state while two let the quote
                    // toggle it.
                    while (index > 0 && str[--index] == '\\')
                        escaped = !escaped;
                    if (!escaped)
                        quoted = !quoted;
                    break;
                case ',':
                    sb.Append(ch);
                    if (!quoted)
                    {
                        sb.AppendLine();
                        Enumerable.Range(0, indentCount).ForEach(item => sb.Append(INDENT_STRING));
                    }
                    break;
                case ':':
                    sb.Append(ch);
                    if (!quoted)
                        sb.Append(" ");
                    break;
                default:
                    // Existing whitespace is copied too, so input that is already indented gains
                    // extra spacing.
                    sb.Append(ch);
                    break;
            }
        }

        return sb.ToString();
    }
}
namespace FENVELIX.Util
{
    internal static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> ie, Action<T> action)
        {
            foreach (T i in ie)
            {
                action(i);
            }
        }
    }
}
