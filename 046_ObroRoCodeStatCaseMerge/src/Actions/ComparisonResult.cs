/*
 * Internal outcome of comparing the two cases' values, used to pick merge behaviour.
 */
namespace ObroRo.CodeStat.CaseMerge.Actions
{
   internal enum ComparisonResult
   {
      Unspecified,
      Common,
      FirstCasePrioritized,
      SecondCasePrioritized,
      Discrepant,
   }
}
