// The start's command loop: each command is a method of Shell marked [Command("name ARGS")],
// taking the words after the name. A bad command or argument prints a one-line usage and
// changes nothing; after each command the screen and the phone's new outputs are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace StandIn.Device
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string usage) { Usage = usage; }
        public string Usage { get; }
        public string Name => Usage.Split(' ')[0];
    }

    /// <summary>A command's arguments were wrong; its usage line is printed.</summary>
    sealed class UsageException : Exception
    {
    }

    public partial class Shell
    {
        readonly TextWriter output;
        readonly Dictionary<string, (CommandAttribute Command, MethodInfo Method)> commands;
        readonly Outputs outputs = new Outputs();

        public Shell(TextWriter output)
        {
            this.output = output;
            commands = GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Select(m => (Command: m.GetCustomAttribute<CommandAttribute>(), Method: m))
                .Where(c => c.Command != null)
                .ToDictionary(c => c.Command.Name);
        }

        /// <summary>Runs one command line and prints the screen and the new outputs.</summary>
        public void Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            if (!commands.TryGetValue(words[0], out var command))
            {
                output.WriteLine("unknown command; commands: " + string.Join(" | ", commands.Values.Select(c => c.Command.Usage).OrderBy(u => u)));
                return;
            }
            try
            {
                command.Method.Invoke(this, new object[] { words.Skip(1).ToArray() });
            }
            catch (TargetInvocationException e) when (e.InnerException is UsageException)
            {
                output.WriteLine("usage: " + command.Command.Usage);
                return;
            }
            catch (TargetInvocationException e) when (e.InnerException is ArgumentException || e.InnerException is InvalidOperationException)
            {
                output.WriteLine("usage: " + command.Command.Usage + " (" + e.InnerException.Message + ")");
                return;
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine("the app failed: " + e.InnerException);
            }
            if (words[0] != "log")
            {
                output.Write(ScreenText.Describe());
                output.Write(outputs.New());
            }
        }

        static void Need(string[] args, int min, int max = -1)
        {
            if (args.Length < min || args.Length > (max < 0 ? min : max))
                throw new UsageException();
        }

        static int Number(string word) => int.TryParse(word, out var n) ? n : throw new UsageException();

        static bool OnOff(string word) => word == "on" ? true : word == "off" ? false : throw new UsageException();
    }
}
