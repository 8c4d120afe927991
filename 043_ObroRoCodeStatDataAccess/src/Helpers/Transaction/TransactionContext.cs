using System;
using System.Collections.Generic;

namespace ObroRo.CodeStatDataAccess.Helpers.Transaction
{
    /// <summary>
    /// This class represents a container for set of transactional operations.
    /// </summary>
    internal sealed class TransactionContext : IDisposable
    {
        #region Fields.

        /// <summary>
        /// Whether this object got disposed.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Collection of rollback commands.
        /// </summary>
        private readonly Stack<IRollbackCommand> _commands;

        #endregion

        #region Construction.

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionContext"/> class.
        /// </summary>
        public TransactionContext()
        {
            // A stack, so rollback runs in reverse order of registration and the last operation
            // pushed is undone first.
            _commands = new Stack<IRollbackCommand>();
        }

        #endregion

        #region Commands.

        /// <summary>
        /// Pushes command to this transaction context.
        /// </summary>
        /// <param name="command">Command to be pushed in this transaction context.</param>
        public void PushCommand(IRollbackCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _commands.Push(command);
        }

        /// <summary>
        /// Commits all commands in this transaction context.
        /// </summary>
        public void Commit()
        {
            // Commit only discards the rollback commands without touching the operations
            // themselves. A later Dispose then has nothing to undo.
            _commands.Clear();
        }

        /// <summary>
        /// Rolls back all commands in this transaction context.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
        public void Rollback()
        {
            // Each command is popped before it runs, so a Rollback that throws is not retried. The
            // commands below it stay queued.
            while (_commands.Count > 0)
            {
                IRollbackCommand command = _commands.Pop();
                command.Rollback();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Integrates methods specific to disposing of the context.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // Disposing without Commit undoes everything pushed. If Rollback throws, the flag
                // stays false and a later Dispose resumes with the remaining commands.
                Rollback();
                _isDisposed = true;
            }
        }

        #endregion
    }
}
