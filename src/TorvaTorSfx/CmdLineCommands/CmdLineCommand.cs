/*
 * Models a command-line switch that System.CommandLine parses as a subcommand taking one argument.
 * AddTo registers the subcommand on a RootCommand. When the parser invokes its handler, IsPresent
 * becomes true and CmdLineValue holds the parsed value, so Value switches from DefaultValue to it.
 * AsArgs turns the switch back into raw arguments, name first and then the value.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Invocation;

namespace Diag.CmdLineCommands
{
    public abstract class CmdLineCommand
    {
        public string Name { get; }

        public bool IsPresent { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// Returns only the name when ValueAsString is null; for example a command "x" whose value
        /// is 5 gives { "x", "5" }.
        /// </summary>
        public virtual string[] AsArgs()
        {
            // The value goes in as it is, like every other raw argument; CmdLine.ArgsWithoutSdUpdate
            // quotes one that holds a space when the command line is rejoined.
            var args = new List<string> { Name };
            if ( ValueAsString != null )
                args.Add( ValueAsString );
            return args.ToArray();
        }

        public abstract string ValueAsString { get; }

        public abstract void AddTo( RootCommand rootCommand );

        protected CmdLineCommand( string name )
        {
            Name = name;
        }
    }

    public class CmdLineCommand<T> : CmdLineCommand
    {
        private string _argumentName;

        public T Value
        {
            // Before parsing, or when the subcommand was not given, this falls back to
            // DefaultValue.
            get { return IsPresent ? CmdLineValue : DefaultValue; }
        }

        public T DefaultValue { get; set; }

        public T CmdLineValue { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Follows Value, so AsArgs emits the default when the switch was not given.
        /// </summary>
        public override string ValueAsString => Value.ToString();

        public CmdLineCommand( string name, string argumentName, T defaultValue, string description ) : base( name )
        {
            _argumentName = argumentName;
            DefaultValue = defaultValue;
            Description = description;
        }

        public override void AddTo( RootCommand rootCommand )
        {
            // The argument default lets the subcommand be typed without a value; the description
            // gets two leading tabs for the help text.
            var argument = new Argument<T>( _argumentName, () => DefaultValue, "\t\t" + Description );

            var command = new Command( Name, Description )
            {
                argument
            };

            // The handler only records the value, and it runs only when the parser invokes this
            // subcommand, so IsPresent stays false otherwise.
            command.SetHandler<T>( ( valueArg ) =>
             {
                 IsPresent = true;
                 CmdLineValue = valueArg;
             }, argument
            );

            rootCommand.Add( command );
        }
    }
}
