/*
 * Secondary filter on audio presence. The inversed flag picks the type passed to the base: true
 * gives DoesNotContainAudio and false gives ContainsAudio.
 */
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    public class SecondaryContainsAudioFilterViewModel : SecondaryFilterViewModel
    {
        public SecondaryContainsAudioFilterViewModel( string displayName, bool inversed )
            : base( displayName, inversed ? SecondaryFilterType.DoesNotContainAudio : SecondaryFilterType.ContainsAudio )
        {
        }
    }
}
