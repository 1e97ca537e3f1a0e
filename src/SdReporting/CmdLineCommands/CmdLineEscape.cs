/*
 * Builds command-line text that a program splitting arguments by the Windows C runtime rules turns
 * back into the same strings. AppendArgument does the work for one argument, and EscapeArgument
 * and Join wrap it. QuoteExecutablePath handles the program path, which is quoted but not escaped.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Diag.CmdLineCommands
{
    public static class CmdLineEscape
    {
        public static string EscapeArgument(string argument) {
            if (argument == null)
                throw new ArgumentNullException("argument");

            StringBuilder stringBuilder = new StringBuilder();
            AppendArgument(stringBuilder, argument);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Arguments are separated by a single space, and a null element is written as an empty
        /// quoted argument.
        /// </summary>
        public static string Join(IEnumerable<string> arguments) {
            if (arguments == null)
                throw new ArgumentNullException("arguments");

            StringBuilder stringBuilder = new StringBuilder();
            foreach (string str in arguments)
            {
                if (stringBuilder.Length > 0)
                    stringBuilder.Append(' ');
                AppendArgument(stringBuilder, str ?? string.Empty);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The path is wrapped as is, so a quote inside it would close the quoted path early; such
        /// paths are rejected instead.
        /// </summary>
        public static string QuoteExecutablePath(string exePath) {
            if (string.IsNullOrEmpty(exePath))
                throw new ArgumentException("exePath is required", "exePath");
            if (exePath.IndexOf('"') >= 0)
                throw new ArgumentException("An executable path cannot contain a quote.", "exePath");
            return "\"" + exePath + "\"";
        }

        public static void AppendArgument(StringBuilder builder, string argument) 
        {
            if (builder == null)
                throw new ArgumentNullException("builder");
            if (argument == null)
                throw new ArgumentNullException("argument");

            // A non-empty argument with no whitespace or quotes is copied unchanged, backslashes
            // included, since backslashes only matter before a quote; an empty argument falls
            // through and becomes a pair of quotes.
            if (argument.Length != 0 && ContainsNoWhitespaceOrQuotes(argument)) 
            {
                builder.Append(argument);
                return;
            }
            builder.Append('"');
            var position = 0;
            while (position < argument.Length)
            {
                var currentChar = argument[position++];
                if (currentChar == '\\')
                {
                    var nbSlashes = 1;
                    while (position < argument.Length && argument[position] == '\\')
                    {
                        position++;
                        nbSlashes++;
                    }
                    // A backslash run at the end is doubled, because the closing quote follows it.
                    // Before a quote it becomes twice the count plus one, so the quote stays
                    // literal, and elsewhere it is copied as is. For example, a, one backslash,
                    // quote, b becomes a, three backslashes, quote, b inside quotes, and my dir
                    // ending in one backslash becomes "my dir" with two backslashes before the
                    // closing quote.
                    if (position == argument.Length)
                        builder.Append('\\', nbSlashes * 2);
                    else if (argument[position] == '"')
                    {
                        builder.Append('\\', nbSlashes * 2 + 1).Append('"');
                        position++;
                    }
                    else
                        builder.Append('\\', nbSlashes);
                }
                else if (currentChar == '"')
                    builder.Append('\\').Append('"');
                else
                    builder.Append(currentChar);
            }
            builder.Append('"');
        }

        private static bool ContainsNoWhitespaceOrQuotes(string value) 
        {
            for (var i = 0; i < value.Length; i++) 
            {
                var ch = value[i];
                if (char.IsWhiteSpace(ch) || ch == '"')
                    return false;
            }
            return true;
        }
    }
}
