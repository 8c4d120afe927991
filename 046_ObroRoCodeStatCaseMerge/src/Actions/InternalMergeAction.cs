/*
 * Wraps one callback that runs on the target case when the merge executes. It has no resolution,
 * is always executable, and reports the IsFirstCaseMeaningful value fixed at construction.
 */
namespace ObroRo.CodeStat.CaseMerge.Actions
{
    using System;
    using Abstract;
    using CodeStatDataModel.Entities.Abstract;

    internal class InternalMergeAction : IMergeAction
    {
        public InternalMergeAction(Action<ICaseEntity> action, bool isFirstCaseMeaningful)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            this._action = action;
            this.IsFirstCaseMeaningful = isFirstCaseMeaningful;
        }

        public bool CanExecute
        {
            get
            {
                return true;
            }
        }

        public void Execute(ICaseEntity firstCase, ICaseEntity secondCase, ICaseEntity targetCase)
        {
            // The two source cases are ignored; only the target reaches the callback.
            this._action(targetCase);
        }

        public bool IsFirstCaseMeaningful { get; private set; }

        private readonly Action<ICaseEntity> _action;
    }
}
