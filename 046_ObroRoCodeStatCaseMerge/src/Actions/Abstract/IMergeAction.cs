/*
 * A merge step that reports whether it can run and then executes against first, second and target
 * cases.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.CaseMerge.Actions.Abstract
{
   public interface IMergeAction
   {
      bool CanExecute { get; }

      void Execute(ICaseEntity firstCase, ICaseEntity secondCase, ICaseEntity targetCase);

      bool IsFirstCaseMeaningful { get; }
   }
}
