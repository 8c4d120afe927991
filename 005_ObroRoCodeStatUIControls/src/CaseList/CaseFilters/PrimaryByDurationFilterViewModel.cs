/*
 * Primary filter on case duration that enables a lower bound (DprLongerThan), an upper bound
 * (DprShorterThan), or both, as chosen at construction. Each enabled bound gets a default value
 * and is bound to a property in the given UIPropertyBag. A disabled bound stays null, and its
 * setter throws. Accepted changes go through ChangeNullableProperty on the base.
 */
using System;
using ObroRo.CodeStatDataModel;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public class PrimaryByDurationFilterViewModel : PrimaryFilterViewModel
    {
        /// <summary>
        /// Fixed at construction; these decide which bounds exist and guard the two setters.
        /// </summary>
        private readonly bool _canSetDprLongerThan;
        private readonly bool _canSetDprShorterThan;
        private TimeSpan? _dprLongerThan;
        private TimeSpan? _dprShorterThan;
        private readonly UIPropertyBag _uiSettings;

        public PrimaryByDurationFilterViewModel( string displayName, bool canSetDprLongerThan, bool canSetDprShorterThan,
                                                 UIPropertyBag uiSettings )
            : base( displayName, PrimaryFilterType.ByDprDuration )
        {
            if( uiSettings == null )
                throw new ArgumentNullException( "uiSettings" );

            _canSetDprLongerThan = canSetDprLongerThan;
            _canSetDprShorterThan = canSetDprShorterThan;
            _uiSettings = uiSettings;

            // The default is stored before BindProperty runs, so a value is already in place when
            // the property is attached to the bag. Longer-than starts at 5 minutes and
            // shorter-than at 30.
            if( canSetDprLongerThan )
            {
                _dprLongerThan = TimeSpan.FromMinutes( 5 );
                _uiSettings.BindProperty( this, ReflectionHelper.GetProperty( this, x => x.DprLongerThan ), true );
            }

            if( canSetDprShorterThan )
            {
                _dprShorterThan = TimeSpan.FromMinutes( 30 );
                _uiSettings.BindProperty( this, ReflectionHelper.GetProperty( this, x => x.DprShorterThan ), true );
            }
        }
        public override bool CanSetDprLongerThan
        {
            get { return _canSetDprLongerThan; }
        }

        public override TimeSpan? DprLongerThan
        {
            get { return _dprLongerThan; }
            set
            {
                // Writing a bound that was not enabled is an error rather than a no-op.
                if( !_canSetDprLongerThan )
                    throw new InvalidOperationException();

                ChangeNullableProperty( "DprLongerThan", ref _dprLongerThan, value );
            }
        }

        public override bool CanSetDprShorterThan
        {
            get { return _canSetDprShorterThan; }
        }

        public override TimeSpan? DprShorterThan
        {
            get { return _dprShorterThan; }
            set
            {
                if( !_canSetDprShorterThan )
                    throw new InvalidOperationException();

                ChangeNullableProperty( "DprShorterThan", ref _dprShorterThan, value );
            }
        }

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }
    }
}
