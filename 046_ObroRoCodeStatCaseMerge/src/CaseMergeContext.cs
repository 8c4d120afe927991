/*
 * Holds two source cases and a fixed list of merge actions, and applies those actions once to a
 * target case. Callers can inspect the case fields through GetFields and check CanMerge before
 * calling Merge. Merge refuses to run a second time, or while any action reports that it cannot
 * execute. The actions run in list order inside one editing session opened on the target case's
 * entity tree manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.CaseMerge
{
   public sealed class CaseMergeContext
   {
      private readonly ICaseEntity _firstCase;
      private readonly ICaseEntity _secondCase;
      private readonly ReadOnlyCollection<IMergeAction> _actions;
      /// <summary>
      /// Set only after every action has executed without throwing, so a second Merge call then
      /// fails.
      /// </summary>
      private bool _haveCasesBeenMerged;

      public CaseMergeContext(ICaseEntity firstCase, ICaseEntity secondCase, IEnumerable<IMergeAction> actions)
      {
         if (firstCase == null)
         {
            throw new ArgumentNullException("firstCase");
         }

         if (secondCase == null)
         {
            throw new ArgumentNullException("secondCase");
         }

         if (actions == null)
         {
            throw new ArgumentNullException("actions");
         }

         _firstCase = firstCase;
         _secondCase = secondCase;
         // ToArray enumerates the actions once, so a lazy sequence is evaluated here and later
         // changes to the source do not affect this context.
         _actions = new ReadOnlyCollection<IMergeAction>(actions.ToArray());
      }

      public ICaseEntity FirstCase
      {
         get
         {
            return _firstCase;
         }
      }

      public ICaseEntity SecondCase
      {
         get
         {
            return _secondCase;
         }
      }

      public ReadOnlyCollection<IMergeAction> Actions
      {
         get
         {
            return _actions;
         }
      }

      public ICaseField[] GetFields()
      {
         return _actions.OfType<ICaseField>().ToArray();
      }

      public bool CanMerge()
      {
         // With no actions, All yields true, so an empty context can always merge.
         return _actions.All(f => f.CanExecute);
      }

      public bool IsFirstCaseMeaningful()
      {
         // True when at least one action flags the first case as meaningful, and false for an
         // empty action list.
         return _actions.Any(f => f.IsFirstCaseMeaningful);
      }

      public bool HaveCasesBeenMerged
      {
         get
         {
            return _haveCasesBeenMerged;
         }
      }

      public void Merge(ICaseEntity targetCase)
      {
         if (_haveCasesBeenMerged)
         {
            throw new InvalidOperationException(NonLocalizableStrings.CasesHaveBeenAlreadyMerged);
         }

         if (CanMerge() == false)
         {
            throw new InvalidOperationException(NonLocalizableStrings.SomeOfDiscrepantFieldsAreNotResolved);
         }

         // All actions share one editing session on the target, which is closed when the using
         // block ends even if an action throws.
         using (var editingHandler = targetCase.EntityTreeManager.StartEditing())
         {
            foreach (IMergeAction action in _actions)
            {
               action.Execute(_firstCase, _secondCase, targetCase);
            }
         }

         // Reached only if no action threw, so a failed merge leaves the flag false and Merge can
         // be called again.
         _haveCasesBeenMerged = true;
      }
   }
}
