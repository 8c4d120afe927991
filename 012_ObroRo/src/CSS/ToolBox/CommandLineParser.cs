/*
 * Parses the process command line once into switches with parameters and plain file names, and
 * serves both from one shared instance created on first use. Arguments that start with / or - and
 * match the pattern become entries in a map with lowercase keys; every other non-empty argument
 * becomes a file name. The FindCommand overloads all chain down to the array lookup and pad absent
 * parameters with empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ObroRo.CSS.ToolBox
{
    public class CommandLineParser
    {
        public static CommandLineParser Instance
        {
            get
            {
                // The lock ensures only one instance is built even when several threads ask for it
                // at the same time.
                lock (Locker)
                {
                    if (_instance == null)
                    {
                        _instance = new CommandLineParser();
                    }
                }

                return _instance;
            }
        }

        public bool FindCommand(string code, out string[] parameters)
        {
            // Lowercasing the code matches the lowercase keys, so /Open and -open are the same
            // command. A null code throws here.
            return _commandCodeToParametersMap.TryGetValue(code.ToLower(), out parameters);
        }

        public bool FindCommand(string code, out string param1, out string param2, out string param3)
        {
            string[] parameters;

            if (FindCommand(code, out parameters))
            {
                // Example: asking for three parameters for /print(a;b) gives a, b and an empty
                // third; a bare /print gives a single empty first parameter.
                param1 = parameters.Count() >= 1 ? parameters[0] : string.Empty;
                param2 = parameters.Count() >= 2 ? parameters[1] : string.Empty;
                param3 = parameters.Count() >= 3 ? parameters[2] : string.Empty;

                return true;
            }

            param1 = string.Empty;
            param2 = string.Empty;
            param3 = string.Empty;

            return false;
        }

        public bool FindCommand(string code, out string param1, out string param2)
        {
            string param3;
            return FindCommand(code, out param1, out param2, out param3);
        }

        public bool FindCommand(string code, out string param1)
        {
            string param2;
            return FindCommand(code, out param1, out param2);
        }

        public bool FindCommand(string code)
        {
            string param1;
            return FindCommand(code, out param1);
        }

        /// <summary>
        /// The Conditional attribute drops calls to this method and to TraceFileNames from builds
        /// without DEBUG defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void TraceCommands()
        {
            foreach (var cmd in _commandCodeToParametersMap)
            {
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void TraceFileNames()
        {
            foreach (var fileName in FileNames)
            {
            }
        }

        public IList<string> FileNames { get; private set; }

        private CommandLineParser()
        {
            // Command format spec:
            //  commandCode[(param[1][;param2[;...[;paramN]]])]
            // where
            //   commandCode is an alphanumeric code
            //   param is any character allowed in file system

            var extractCommandAndParamsRegex = new Regex(@"^[/-]{1}(\w+)(\((.+)\))?$");

            // Skip(1) drops the program path that GetCommandLineArgs puts first. The query is
            // lazy, so the regex runs again for each of the two queries built from it below.
            var commands =
                Environment.GetCommandLineArgs().Skip(1).Select(arg => new {Text = arg, Match = extractCommandAndParamsRegex.Match(arg)});

            // This pattern always yields four groups, so a bare switch gets one empty-string
            // parameter. If the same code appears twice after lowercasing, the last occurrence
            // wins.
            _commandCodeToParametersMap = commands
                .Where(arg => arg.Match.Success)
                .Select(arg => new {arg, commandCode = arg.Match.Groups.Count >= 2 ? arg.Match.Groups[1].Value.ToLower() : string.Empty})
                .Select(d => new {d, parameters = d.arg.Match.Groups.Count >= 4 ? d.arg.Match.Groups[3].Value.Split(';') : new string[0]})
                .Select(d => new {d.d.commandCode, d.parameters})
                .GroupBy(cmd => cmd.commandCode)
                .Select(g => g.Last())
                .ToDictionary(cmd => cmd.commandCode, cmd => cmd.parameters, StringComparer.InvariantCulture);

            // Example: /x() fails the pattern because the parameter group needs at least one
            // character, and /my-opt fails because - is not a word character; both are kept as
            // file names.
            FileNames = commands.Where(arg => !arg.Match.Success && !string.IsNullOrEmpty(arg.Text)).Select(arg => arg.Text).ToList().AsReadOnly();

            TraceCommands();
            TraceFileNames();
        }

        private readonly Dictionary<string, string[]> _commandCodeToParametersMap;
        private static CommandLineParser _instance;
        private static readonly object Locker = new object();
    }
}
