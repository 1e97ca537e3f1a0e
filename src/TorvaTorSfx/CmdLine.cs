/*
 * Holds the process arguments, splits them into one chunk per known command name and runs each
 * chunk through a System.CommandLine root built from the registered commands, so each command sees
 * only its own options. CreateAndInit is the usual entry: it may drop a leading executable
 * argument, registers the shared and caller-supplied commands, then calls Init, which has to come
 * after all commands are in the list because both the root and the chunking read it. In help mode
 * the same parsing writes to a captured console instead, leaving the text in Help. Other members
 * expose the arguments as text for logging, masking values that follow a password option.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Help;
using System.CommandLine.Parsing;
using System.IO;
using System.Linq;
using System.Text;
using Diag.CmdLineCommands;
using Diag.Lib;
using Diag.Sfx;

namespace Diag
{
    public class CmdLine
    {
        /// <summary>
        /// Prefixes used to build the masked forms of password options; besides hyphen and slash
        /// they include the en and em dashes.
        /// </summary>
        private static List<string> _prefixes = new() {"-", "/", "–", "—"};
        /// <summary>
        /// Keeps the first argument when CreateAndInit removed it, so it is still available.
        /// </summary>
        public string Arg0IfStripped { get; set; }

        private string[] _cmdLineArgs;

        public CmdLine(string[] cmdLineArgs)
        {
            _cmdLineArgs = cmdLineArgs;
        }

        /// <summary>
        /// Commands are looked up by name and the first match wins if two share a name.
        /// </summary>
        public List<CmdLineCommand> Commands = new();

        #region PasswordOptions
        public List<string> PasswordOptions { get; } = new();
        /// <summary>
        /// Cached in a static field, so the list is built once on first use from whatever
        /// PasswordOptions holds then and is shared by every instance; options added afterwards are
        /// not seen.
        /// </summary>
        private static List<string> __PasswordOptionStrs;
        private List<string> _PasswordOptionStrs
        {
            get
            {
                if (__PasswordOptionStrs != null)
                    return __PasswordOptionStrs;

                __PasswordOptionStrs = new List<string>();
                // For option pw the list gains pw, -pw, /pw, –pw and —pw; a double-hyphen form is
                // not added.
                foreach (var option in PasswordOptions)
                {
                    var optionStr = option.ToString();
                    __PasswordOptionStrs.Add(optionStr);

                    foreach (var prefix in _prefixes)
                    {
                        __PasswordOptionStrs.Add(prefix + optionStr);
                    }
                }

                return __PasswordOptionStrs;
            }
        }
        #endregion
        public static CmdLine CreateAndInit(string[] args, List<CmdLineCommand> additionalCommands)
        {
            CmdLine cmdLine = null;
            
            // There is a bug in 4.1.11.48 that the first argument will be the name of the executable (DalreLin).
            // Let us parse it out first.
            //
            if (args.Length > 0 && args[0].ToLowerInvariant().Contains("dalrelin"))
            {
                var tmpargs = new List<string>();
                // Just copy the remaining with the expectation that we will not find the full pathname of the executable.
                // QueryAutoSave will fail if it contains the fullpathname of the executable.
                for (var i = 1; i < args.Length; i++)
                {
                    tmpargs.Add(args[i]);
                }
                cmdLine = new CmdLine(tmpargs.ToArray()) {Arg0IfStripped = args[0]};
            }
            else
            {
                cmdLine = new CmdLine(args);
            }

            // Shared commands go in ahead of the additional ones, so a shared command wins a name
            // clash in FindCommand.
            cmdLine.Commands.AddRange(CmdLineShared.Commands);

            if (additionalCommands != null) cmdLine.Commands.AddRange(additionalCommands);

            // Init needs the final command list, so it runs last.
            cmdLine.Init();

            return cmdLine;
        }

        /// <summary>
        /// Appends both the command and its argument form to the stored arguments, so AsString,
        /// SafeCommandLine and WriteArgs include it; Init is not run again, so the command is not
        /// parsed here.
        /// </summary>
        public void AddCmdLineCommand(CmdLineCommand arg)
        {
            Commands.Add(arg);
            
            var argsList = _cmdLineArgs.ToList();
            argsList.AddRange(arg.AsArgs());
            _cmdLineArgs = argsList.ToArray();
        }

        /// <summary>
        /// Returns null when no command has the name or when the match is not a T.
        /// </summary>
        public T FindCommand<T>(string name) where T : CmdLineCommand
        {
            return Commands.FirstOrDefault(p => p.Name == name) as T;
        }

        public CmdLineCommand FindCommand(string name)
        {
            return Commands.FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Joins the raw arguments with single spaces, without quoting and, unlike SafeCommandLine,
        /// without masking password values.
        /// </summary>
        public string AsString => GetArgsAsStr();

        private string GetArgsAsStr()
        {
            var arg = new StringBuilder();
            foreach (var str in _cmdLineArgs)
                System.Text.ExtensionMethods.AppendDelimited(arg, str, " ");
            return arg.ToString();
        }

        // remove sd-update and the next two arguments, that should be sd-update-dir, sd-update-file
        public string ArgsWithoutSdUpdate()
        {
            if (_cmdLineArgs.Length == 0) return string.Empty;

            var arg = new StringBuilder();
            // Any argument starting with sd-update other than sd-update-only drops itself and the
            // next two, so sd-s sd-update d f x gives "sd-s x". Kept arguments are quoted when
            // they hold spaces so the result can be passed on as a command line.
            for (var i = 0; i < _cmdLineArgs.Length;)
            {
                if (_cmdLineArgs[i] != "sd-update-only" &&
                    _cmdLineArgs[i].StartsWith("sd-update"))
                {
                    i += 3; // skip next two arguments also
                    continue;
                }

                System.Text.ExtensionMethods.AppendDelimited(arg, AddQuotesIfSpaces(_cmdLineArgs[i++]), " ");
            }

            return arg.ToString();
        }

        public void WriteArgs()
        {
            for (var i = 0; i < _cmdLineArgs.Length; i++)
            {
                // An argument is logged as [password] when the one before it is any form of a
                // password option.
                var value = i > 0 && _PasswordOptionStrs.Contains(_cmdLineArgs[i - 1]) ? "[password]" : _cmdLineArgs[i];
                LogFile.Current.Write($"    arg[{i}]={value}");
            }
        }

        public static string AddQuotesIfSpaces(string arg)
        {
            // Wraps the argument in double quotes only when it has a space; quotes already inside
            // it are not escaped.
            return arg.Contains(" ") ? '\"' + arg + '\"' : arg;
        }

        public void Init()
        {
            // The root gets an empty name and each registered command attaches itself through
            // AddTo.
            var root = new RootCommand("")
            {
                Description = "Commands for Alvovio Diagnostic Tool"
            };

            foreach (var p in Commands)
            {
                p.AddTo(root);
            }

            if (IsHelp)
            {
                // Create a memory stream to hold the redirected output
                var memoryStream = new MemoryStream();
                // Console output is captured because the help builder writes to Console.Out; Help
                // receives the decoded UTF-8 text afterwards.
                var streamWriter = new StreamWriter(memoryStream);

                // Redirect the console output to the memory stream
                Console.SetOut(streamWriter);
                var t = FindCommand<CmdLineSdDest>("sd-dest");
                var parser = new CommandLineBuilder(root).UseDefaults();
                CustomizeHelp(parser);
                var p = parser.Build();
                var argChunks = ParseArgsIntoCommandChunks();

                foreach (var argChunk in argChunks)
                {
                    p.Invoke(argChunk, null);
                }

                // The flush has to come before reading the stream, or buffered help text would be
                // missing from Help.
                streamWriter.Flush();
                Help = Encoding.UTF8.GetString(memoryStream.ToArray());

                streamWriter.Close();
                // Standard output is restored with AutoFlush so later writes are not held in a
                // buffer.
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) {AutoFlush = true});
            }
            else if (!IsVersion)
            {
                // Each chunk is a separate invocation of the root; when --version is present no
                // chunk is run at all.
                var argChunks = ParseArgsIntoCommandChunks();
                foreach (var argChunk in argChunks)
                {
                    root.Invoke(argChunk);
                }
            }
        }

        private void CustomizeHelp(CommandLineBuilder parser)
        {
            // Every command implementing ICustomHelp registers a help customization for its own
            // symbol and columns.
            var helps = Commands.FindAll(p => p is ICustomHelp);
            foreach (var cmdLineApp in helps)
            {
                if (cmdLineApp is ICustomHelp cmdLineHelp)
                {
                    parser.UseHelp(ctx =>
                    {
                        ctx.HelpBuilder.CustomizeSymbol(cmdLineHelp.HelpSymbol, cmdLineHelp.FirstColumn,
                            cmdLineHelp.SecondColumn);
                    });
                }
            }
        }

        /// <summary>
        /// A new chunk begins at every argument that exactly equals a command name, and anything
        /// before the first such name forms its own chunk. With commands sd-dest and sd-s, the
        /// arguments a sd-dest d sd-s give the chunks [a], [sd-dest, d] and [sd-s]. No arguments
        /// give no chunks.
        /// </summary>
        private List<string[]> ParseArgsIntoCommandChunks()
        {
            var argsChunk = new List<string[]>();
            var tempArgs = new List<string>();

            foreach (var arg in _cmdLineArgs)
            {
                if (Commands.Exists(p => p.Name == arg))
                {
                    if (tempArgs.Count > 0)
                    {
                        argsChunk.Add(tempArgs.ToArray());
                        tempArgs = new List<string>();
                    }

                    tempArgs.Add(arg);
                }
                else
                {
                    tempArgs.Add(arg);
                }

            }

            if (tempArgs.Count > 0)
                argsChunk.Add(tempArgs.ToArray());

            return argsChunk;
        }

        /// <summary>
        /// Help and version switches are matched exactly and case-sensitively anywhere in the
        /// arguments.
        /// </summary>
        private static List<string> Helps = new() {"-?", "-h", "--help"};

        public bool IsHelp => CheckFor(Helps);

        public string Help { get; set; }

        private bool IsPresent(string name)
        {
            // False both when the command is unknown and when it was not supplied.
            return FindCommand(name)?.IsPresent == true;
        }

        private static List<string> Versions = new(){"--version"};

        public bool IsVersion => CheckFor(Versions);

        public bool IsSilent => IsPresent("sd-s");

        private bool CheckFor(List<string> forItems)
        {
            foreach (var arg in _cmdLineArgs)
            {
                if (forItems.Contains(arg)) return true;
            }

            return false;
        }

        public SfxExit.Code CheckIfQuickExit()
        {
            // Help is checked first, so passing both help and version reports Help.
            if (IsHelp) return SfxExit.Code.Help;
            if (IsVersion) return SfxExit.Code.Version;

            return SfxExit.Code.Ok;
        }

        public string SafeCommandLine
        {
            get
            {
                int skipNArgs = 0;
                
                // Sometimes the full path of the executable is also included in the commandline.
                // We should start logging after this argument.
                //
                if (_cmdLineArgs.Length > 0 && _cmdLineArgs[0].ToLowerInvariant().EndsWith("dalrelin.exe"))
                {
                    skipNArgs = 1;
                }
                
                // With the executable path in front the copy is one shorter and every index shifts
                // down by one.
                var args = new string[_cmdLineArgs.Length - skipNArgs];

                // The first kept argument has no predecessor in range and is copied as is.
                if (_cmdLineArgs.Length > skipNArgs) args[0] = _cmdLineArgs[skipNArgs];

                // For dalrelin.exe -pw secret x, with pw a password option, the result is "-pw
                // [password] x".
                for (var i = 1 + skipNArgs; i < _cmdLineArgs.Length; i++)
                {
                    var lastArg = _cmdLineArgs[i - 1];

                    if (!_PasswordOptionStrs.Contains(lastArg))
                    {
                        args[i - skipNArgs] = _cmdLineArgs[i];
                        continue;    
                    }

                    args[i - skipNArgs] = "[password]";
                }

                return System.ExtensionMethods.ToDelimitedList(args, " ");
            }
        }
    }
}
