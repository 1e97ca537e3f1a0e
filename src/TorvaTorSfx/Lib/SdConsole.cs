/*
 * Wraps Console.WriteLine behind one shared switch, which Init turns off when the command line
 * carries "sd-s". Until Init runs or the property is set, IsDisplayed is false and nothing is
 * printed.
 */
using System;

namespace Diag.Lib {
    public static class SdConsole {
        public static bool IsDisplayed { get; set; }

        public static void Init(CmdLine cmdLine) {
            IsDisplayed = !cmdLine.FindCommand("sd-s").IsPresent;
        }

        public static void WriteLine() {
            if (IsDisplayed) Console.WriteLine();
        }

        public static void WriteLine(string value) {
            if (IsDisplayed) Console.WriteLine(value);
        }

        public static void WriteLine(object value) {
            if (IsDisplayed) Console.WriteLine(value);
        }
    }
}
