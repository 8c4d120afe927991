/*
 * Holds the twelve-lead display choices for a case view: a lead type from two entries and a format
 * from four, each pairing an enum value with a localized label. The constructor builds both fixed
 * lists, then sets the first selections from the application-wide twelve-lead viewer
 * configuration. Views change the selections through two commands that pass an enum value. That
 * value and the configured one go through the same lookup, so a value missing from its list falls
 * back to the list's first entry. Boolean flags report which entry is current, one flag per entry.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class TwelveLeadViewContainerViewModel : ViewerContainerViewModel
    {
        /// <summary>
        /// Backing fields for the current selections. After construction, each holds an element of
        /// the matching array below.
        /// </summary>
        private EnumLocalizer<TwelveLeadType> _selectedTwelveLeadType;
        private EnumLocalizer<TwelveLeadFormat> _selectedTwelveLeadFormat;

        /// <summary>
        /// Built once in the constructor and exposed as TwelveLeadTypes and TwelveLeadFormats.
        /// These are also the allowed lists passed to ChangeSelectedItemProperty.
        /// </summary>
        private readonly EnumLocalizer<TwelveLeadType>[] _twelveLeadTypes;
        private readonly EnumLocalizer<TwelveLeadFormat>[] _twelveLeadFormats;

        public TwelveLeadViewContainerViewModel( IRootContext rootContext,
                                                 CaseDataAccessor caseAccessor,
                                                 IReportEntity reportEntity,
                                                 UIPropertyBag uiSettings )
            : base( rootContext, caseAccessor, reportEntity, uiSettings )
        {
            try
            {
                // These arrays are the only values the selections can take. The first entry of
                // each is also the fallback, so reordering them changes the defaults (now Standard
                // and TwelveLeadFormat3Channel).
                _twelveLeadTypes = new[]
                {
                    new EnumLocalizer<TwelveLeadType>( TwelveLeadType.Standard, LocalizableCaseViewStrings.TwelveLeadTypeStandard ),
                    new EnumLocalizer<TwelveLeadType>( TwelveLeadType.Cabrera, LocalizableCaseViewStrings.TwelveLeadTypeCabrera )
                };
                _twelveLeadFormats = new[]
                {
                    new EnumLocalizer<TwelveLeadFormat>( TwelveLeadFormat.TwelveLeadFormat3Channel, LocalizableCaseViewStrings.TwelveLeadFormat3Channel ),
                    new EnumLocalizer<TwelveLeadFormat>( TwelveLeadFormat.TwelveLeadFormat4Channel, LocalizableCaseViewStrings.TwelveLeadFormat4Channel ),
                    new EnumLocalizer<TwelveLeadFormat>( TwelveLeadFormat.TwelveLeadFormat12Channel, LocalizableCaseViewStrings.TwelveLeadFormat12Channel ),
                    new EnumLocalizer<TwelveLeadFormat>( TwelveLeadFormat.TwelveLeadMeasurementMatrix, LocalizableCaseViewStrings.TwelveLeadFormatMeasurementMatrix )
                };

                // This runs after both arrays exist because the setters below call First on them
                // for the fallback.
                var setting = ApplicationWideServices.Lookup<IConfigurationService>().Configuration
                                                     .FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig;

                // Configured values go through the same lookup as command input, so an unlisted
                // configured value selects the first entry instead of failing.
                SetSelectedTwelveLeadType( setting.TwelveLeadTypeEnum );
                SetSelectedTwelveLeadFormat( setting.TwelveLeadChannelsEnum );
            }
            catch
            {
                // On failure, Dispose is handed to DebugHelper.LogExceptions and the original
                // exception is rethrown.
                DebugHelper.LogExceptions( Dispose );
                throw;
            }
        }

        #region Twelve Lead Type Selection

        private ICommand _selectTwelveLeadTypeCommand;
        public ICommand SelectTwelveLeadTypeCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance. Its TwelveLeadType parameter goes through the fallback lookup inside
                // HandleExceptions.
                return _selectTwelveLeadTypeCommand ?? ( _selectTwelveLeadTypeCommand = new DelegateCommand<TwelveLeadType>(
                    ( TwelveLeadType type ) =>
                    {
                        HandleExceptions(
                            () =>
                            {
                                SetSelectedTwelveLeadType( type );
                            } );
                    } ) );
            }
        }

        private void SetSelectedTwelveLeadType( TwelveLeadType type )
        {
            // Each enum value appears once in the list, so Where yields zero or one item.
            // DefaultIfEmpty turns zero into the first entry, so Single only throws if a value is
            // ever listed twice. For example, an unlisted type selects Standard.
            SelectedTwelveLeadType = TwelveLeadTypes.Where( t => t.Value == type ).DefaultIfEmpty( TwelveLeadTypes.First() ).Single();
        }

        public EnumLocalizer<TwelveLeadType> SelectedTwelveLeadType
        {
            get { return _selectedTwelveLeadType; }
            set
            {
                // The allowed list, doNotSetToNull: true and the backing field by ref go to the
                // base helper, which assigns the field. Setting this property directly skips the
                // fallback in SetSelectedTwelveLeadType.
                ChangeSelectedItemProperty( "SelectedTwelveLeadType",
                                            TwelveLeadTypes,
                                            doNotSetToNull: true,
                                            backingField: ref _selectedTwelveLeadType,
                                            newValue: value );
            }
        }

        public IEnumerable<EnumLocalizer<TwelveLeadType>> TwelveLeadTypes
        {
            get { return _twelveLeadTypes; }
        }

        /// <summary>
        /// DependsOnProperty ties this flag to SelectedTwelveLeadType. With one of the two listed
        /// types selected, exactly one of this and IsCabreraTypeSelected is true.
        /// </summary>
        [DependsOnProperty( "SelectedTwelveLeadType" )]
        public bool IsStandardTypeSelected
        {
            // Reads the field without a null check, relying on the constructor having already set
            // a selection.
            get { return _selectedTwelveLeadType.Value == TwelveLeadType.Standard; }
        }

        [DependsOnProperty( "SelectedTwelveLeadType" )]
        public bool IsCabreraTypeSelected
        {
            get { return _selectedTwelveLeadType.Value == TwelveLeadType.Cabrera; }
        }

        #endregion

        #region Twelve Lead Format Selection

        private ICommand _selectTwelveLeadFormatCommand;
        public ICommand SelectTwelveLeadFormatCommand
        {
            get
            {
                // Built the same way as SelectTwelveLeadTypeCommand but with a TwelveLeadFormat
                // parameter. For example, passing TwelveLeadFormat12Channel makes
                // Is12ChannelFormatSelected true and the other three format flags false.
                return _selectTwelveLeadFormatCommand ?? ( _selectTwelveLeadFormatCommand = new DelegateCommand<TwelveLeadFormat>(
                    ( TwelveLeadFormat format ) =>
                    {
                        HandleExceptions(
                            () =>
                            {
                                SetSelectedTwelveLeadFormat( format );
                            } );
                    } ) );
            }
        }

        private void SetSelectedTwelveLeadFormat( TwelveLeadFormat format )
        {
            // Same fallback as the type selection: a format not in the list selects TwelveLeadFormat3Channel.
            SelectedTwelveLeadFormat = TwelveLeadFormats.Where( f => f.Value == format ).DefaultIfEmpty( TwelveLeadFormats.First() ).Single();
        }

        public EnumLocalizer<TwelveLeadFormat> SelectedTwelveLeadFormat
        {
            get { return _selectedTwelveLeadFormat; }
            set
            {
                // The same helper call as for the type, with TwelveLeadFormats as the allowed
                // list.
                ChangeSelectedItemProperty( "SelectedTwelveLeadFormat",
                                            TwelveLeadFormats,
                                            doNotSetToNull: true,
                                            backingField: ref _selectedTwelveLeadFormat,
                                            newValue: value );
            }
        }

        public IEnumerable<EnumLocalizer<TwelveLeadFormat>> TwelveLeadFormats
        {
            get { return _twelveLeadFormats; }
        }

        /// <summary>
        /// Each of the four format flags tests one entry of _twelveLeadFormats, so at most one is
        /// true at a time.
        /// </summary>
        [DependsOnProperty( "SelectedTwelveLeadFormat" )]
        public bool Is3ChannelFormatSelected
        {
            get { return _selectedTwelveLeadFormat.Value == TwelveLeadFormat.TwelveLeadFormat3Channel; }
        }

        [DependsOnProperty( "SelectedTwelveLeadFormat" )]
        public bool Is4ChannelFormatSelected
        {
            get { return _selectedTwelveLeadFormat.Value == TwelveLeadFormat.TwelveLeadFormat4Channel; }
        }

        [DependsOnProperty( "SelectedTwelveLeadFormat" )]
        public bool Is12ChannelFormatSelected
        {
            get { return _selectedTwelveLeadFormat.Value == TwelveLeadFormat.TwelveLeadFormat12Channel; }
        }

        [DependsOnProperty( "SelectedTwelveLeadFormat" )]
        public bool IsMeasurementMatrixFormatSelected
        {
            get { return _selectedTwelveLeadFormat.Value == TwelveLeadFormat.TwelveLeadMeasurementMatrix; }
        }

        #endregion
    }
}
