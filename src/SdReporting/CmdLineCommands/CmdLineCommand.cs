/*
 * Wraps each command-line subcommand in an object that registers itself on a System.CommandLine
 * root through AddTo. When the parsed subcommand's handler runs, the object records that it was
 * present and what it carried. The generic form holds both a default and a parsed value. AsArgs
 * turns any command back into a name and value pair of strings.
 */
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;

namespace Diag.CmdLineCommands
{
    public class CmdLineCommand<T> : CmdLineCommand
    {
        private string _argumentName;

        /// <summary>
        /// DefaultValue applies until the handler has run and set IsPresent.
        /// </summary>
        public T Value => IsPresent ? CmdLineValue : DefaultValue;

        public T DefaultValue { get; set; }

        public T CmdLineValue { get; set; }

        public string Description { get; set; }

        public override string ValueAsString => Value.ToString();

        public CmdLineCommand(string name, string argumentName, T defaultValue, string description) :
            base(name)
        {
            _argumentName = argumentName;
            DefaultValue = defaultValue;
            Description = description;
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // The default is read through a lambda while parsing, so a DefaultValue changed after
            // AddTo still applies; the two tabs indent the text in help output.
            var argument = new Argument<T>(_argumentName, () => DefaultValue, "\t\t" + Description);

            var command = new Command(Name, Description) { argument }; 
            command.IsHidden = IsHidden;

            command.SetHandler(
                (T valueArg) =>
                {
                    IsPresent = true;
                    CmdLineValue = valueArg;
                }, argument);
            
            rootCommand.Add(command);

        }
    }


    public abstract class CmdLineCommand
    {
        public string Name { get; }
        public bool IsPresent { get; set; }

        public bool IsHidden { get; set; }
        
        public abstract string ValueAsString { get; }
        public abstract void AddTo(RootCommand rootCommand);

        public virtual string[] AsArgs()
        {
            var args = new List<string>() { Name, ValueAsString };
            return args.ToArray();
        }

        protected CmdLineCommand(string name)
        {
            Name = name;
        }
    }
}
