/*
 * Pairs a non-null ICommand with a name so both can be exposed together. A null name is stored as
 * an empty string.
 */
namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.Windows.Input;

    public class NamedCommand : ViewModelLight
    {
        private readonly ICommand _command;
        private readonly string _name;

        public NamedCommand(ICommand command, string name)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _command = command;
            _name = name ?? string.Empty;
        }

        public string Name
        {
            get { return _name; }
        }

        public ICommand Command
        {
            get
            {
                return _command;
            }
        }
    }
}
