/*
 * Represents one field compared between two cases: its category, name, both values as text and a
 * settable resolution.
 */
namespace ObroRo.CodeStat.CaseMerge.Actions.Abstract
{
   public interface ICaseField : IMergeAction
   {
      string FieldCategory { get; }

      string FieldName { get; }

      string FirstValueString { get; }

      string SecondValueString { get; }

      Resolution Resolution { get; set; }

      bool IsResolved { get; }

      bool IsHiddenFromComparisonViews { get; }
   }
}
