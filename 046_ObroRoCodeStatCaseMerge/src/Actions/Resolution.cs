/*
 * Settable choice on a case field saying where its merged value comes from.
 */
namespace ObroRo.CodeStat.CaseMerge.Actions
{
   public enum Resolution
   {
      Unspecified,
      TakeFromFirstCase,
      TakeFromSecondCase,
      Combine,
      Indifferent,
   }
}
