/*
 * Builds a vertical stack of color-setting child controls inside a container from an IColorScheme,
 * and writes the edited values back into a scheme. LoadData removes the previous controls and adds
 * one LeadConfigControl per lead type left by the feature flags and the OnFilterControl event. It
 * then adds the indicator, grid and text-color rows and lays them out top to bottom. Child changes
 * are passed on through OnSettingChange, and color-dialog open and close become
 * OnEnableControls(false) and (true). SaveData walks the same list and switches on each control's
 * LeadType, so it only writes what the last LoadData created.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using ObroRo.CSS.ToolBox.ColorConfig.Controls;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;
using Common.FeatureKey.Abstract;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Each child control is added both to the container's Controls and to _leadConfigControls, and
    /// the list order is the display order and the save order.
    /// </summary>
    internal class LeadConfigControlsManager
    {
        #region Data Members

        /// <summary>
        /// Container where we are adding child lead controls.
        /// </summary>
        private readonly Control _container;

        /// <summary>
        /// Collection of individual lead configuration controls.
        /// </summary>
        private readonly List<LeadConfigControl> _leadConfigControls;
        /// <summary>
        /// Recoil Indicator Control
        /// </summary>
        private IndicatorConfigControl _recoilIndicatorConfigControl;
        /// <summary>
        /// Pause Indicator Control
        /// </summary>
        private IndicatorConfigControl _pauseIndicatorConfigControl;
        /// <summary>
        /// Target Zone Control
        /// </summary>
        private IndicatorConfigControl _targetZoneConfigControl;

        #endregion

        #region Properties
        /// <summary>
        /// Read-only view of collection of lead configuration controls.
        /// </summary>
        public ReadOnlyCollection<LeadConfigControl> LeadConfigs
        {
            get
            {
                // Wraps the live list, so the view shows controls added by later LoadData calls
                // while callers cannot add or remove entries.
                return _leadConfigControls.AsReadOnly();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Invoked when any setting provided by this manager changes.
        /// </summary>
        public event SettingChangeHandler OnSettingChange;
        /// <summary>
        /// Invoked before control with given lead type is added. 
        /// When delegate returns false, then control with given lead type is not added
        /// </summary>
        public event FilterEventHandler OnFilterControl;
        /// <summary>
        /// Called when we have to disable certain controls
        /// </summary>
        public event EnableControlsHandler OnEnableControls;
        #endregion

        #region Constructor
        public LeadConfigControlsManager(Control container)
        {
            // Only stores the container; no child controls exist until LoadData runs, so SaveData
            // called before that writes nothing to the scheme.
            _leadConfigControls = new List<LeadConfigControl>();
            _container = container;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Updates internal data with values from given scheme.
        /// </summary>
        /// <param name="scheme">Color scheme to be loaded.</param>
        public void LoadData(IColorScheme scheme)
        {
            // Painting of the container is suspended while controls are removed, added and
            // positioned; the matching call at the end of this method passes IntPtr.Zero to
            // release it.
            NativeMethods.LockWindowUpdate(_container.Handle);

            // clear previously rendered configuration controls
            foreach (LeadConfigControl config in _leadConfigControls)
            {
                // Removes only the controls tracked in the list, so other children of the
                // container stay in place.
                _container.Controls.Remove(config);
            }
            _leadConfigControls.Clear();

            // The scheme-wide colors are read once and handed to every row, so each preview draws
            // on the same grid, background and text colors.
            var recoilColor = scheme.RecoilIndicatorColor;
            var pauseColor = scheme.PauseIndicatorColor;
            var targetZoneColor = scheme.TargetZoneColor;
            var gridColor = scheme.GridColor;
            var backColor = scheme.BackColor;
            var textColor = scheme.ForeColor;
            GetLeadTypesToConfigure().ForEach(leadType =>
            {
                var waveformColor = scheme.GetColor(leadType);
                var colorWidth = scheme.GetWidth(leadType);

                // Returning from the lambda skips only this lead type, like continue in a loop.
                // With no subscriber every lead is kept, and with several subscribers only the
                // last handler's return value decides.
                if (OnFilterControl != null && !OnFilterControl(leadType))
                {
                    return;
                }

                var schemes = scheme.ColorSchemas;
                // The trace-width bounds come from the scheme's ColorSchemas and are passed into
                // each lead control's constructor.
                var minWidth = schemes.MinTraceWidth;
                var maxWidth = schemes.MaxTraceWidth;
                // Add controls
                var leadConfig = new LeadConfigControl(minWidth, maxWidth)
                {
                    Location = new Point(0, 0)
                };
                // List order here decides the row's vertical position in RefreshLayout and its
                // place in SaveData.
                _container.Controls.Add(leadConfig);
                _leadConfigControls.Add(leadConfig);

                // The enum name is used as the resource key in the ColorConfigResources culture.
                // ResourceManager.GetString returns null when no entry has that name.
                var caption = ColorConfigResources.ResourceManager.GetString(leadType.ToString(), ColorConfigResources.Culture);

                // Set property values
                leadConfig.LeadType = leadType;
                leadConfig.GridColor = gridColor;
                leadConfig.BackColor = backColor;
                leadConfig.TextColor = textColor;
                leadConfig.WaveformColor = waveformColor;
                leadConfig.Caption = caption;
                leadConfig.LeadWidth = colorWidth;

                // Register to configuration control events
                // Color settings window should be notified if any of child controls changes any value.
                leadConfig.OnSettingChange += OnChildSettingChange;
                // The dialog open and close handlers let the owner disable its other controls
                // while a color dialog is showing.
                leadConfig.OnColorDialogOpen += OnColorDialogOpen;
                leadConfig.OnColorDialogClose += OnColorDialogClose;
            });

            // Add configuration controls for indicators, Grid Color and Text Color
            var appConfig = ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>().Configuration;
            var featureInfo = appConfig.FeatureSpecificSettings.FeatureInfo;
            // for Cpro Trending View use 
            if (featureInfo.FeatureKeyInfo.IsEnabled((TraitTypeEnum)LifenetInterfaceDefsExtensions.LeadTypeCpro_EnableTrendDisplay))
            {
                // The recoil row needs both the trend-display feature key and the filter. The
                // pause, target-zone, grid and text rows depend only on the filter.
                // ExtendedLeadType values are cast to Lead_Type so the same filter event and
                // LeadType property also cover these non-lead rows.
                if (OnFilterControl == null || OnFilterControl((Lead_Type)ExtendedLeadType.RecoilIndicator))
                {
                    // The returned control is kept in a field so SaveData and the color-change
                    // handler can reach it directly.
                    _recoilIndicatorConfigControl = AddIndicatorConfigControl(recoilColor, gridColor, backColor,
                                                                        textColor, ColorConfigResources.RecoilIndicator, ExtendedLeadType.RecoilIndicator);
                    // The handler writes the new color back onto this same control.
                    _recoilIndicatorConfigControl.IndicatorColorChanged += OnRecoilIndicatorColorChange;
                }
            }

            if (OnFilterControl == null || OnFilterControl((Lead_Type)ExtendedLeadType.PauseIndicator))
            {
                _pauseIndicatorConfigControl = AddIndicatorConfigControl(pauseColor, gridColor, backColor,
                                                                            textColor, ColorConfigResources.PauseIndicator, ExtendedLeadType.PauseIndicator);
                _pauseIndicatorConfigControl.IndicatorColorChanged += OnPauseIndicatorColorChange;
            }

            if (OnFilterControl == null || OnFilterControl((Lead_Type)ExtendedLeadType.TargetZone))
            {
                _targetZoneConfigControl = AddIndicatorConfigControl(targetZoneColor, gridColor, backColor,
                                                                        textColor, ColorConfigResources.TargetZone, ExtendedLeadType.TargetZone);
                _targetZoneConfigControl.IndicatorColorChanged += OnTargetZoneColorChange;
            }

            // The grid row broadcasts a new grid color to every row through OnGridColorChange.
            // SaveData also takes the grid, back and fore colors from this row.
            if (OnFilterControl == null || OnFilterControl((Lead_Type)ExtendedLeadType.GridColor))
            {
                // Add configuration control for Grid Color
                var gridControl = new GridConfigControl
                {
                    GridColor = gridColor,
                    BackColor = backColor,
                    TextColor = textColor,
                    Caption = ColorConfigResources.GridColor,
                    WidthIsVisible = false,
                    LeadType = (Lead_Type)ExtendedLeadType.GridColor
                };
                gridControl.OnGridColorChange += OnGridColorChange;
                gridControl.OnSettingChange += OnChildSettingChange;
                gridControl.OnColorDialogOpen += OnColorDialogOpen;
                gridControl.OnColorDialogClose += OnColorDialogClose;
                gridControl.Location = new Point(0, 0);
                _container.Controls.Add(gridControl);
                _leadConfigControls.Add(gridControl);
            }

            // The text row's OnTextColorChange pushes the new text color to every row in the list,
            // including the grid row that SaveData reads it from.
            if (OnFilterControl == null || OnFilterControl((Lead_Type)ExtendedLeadType.TextColor))
            {
                // Add configuration control for Text Color                
                var textControl = new Dialogs.TextColorControl()
                {
                    GridColor = gridColor,
                    BackColor = backColor,
                    TextColor = textColor,
                    Caption = ColorConfigResources.TextColor,
                    WidthIsVisible = false,
                    LeadType = (Lead_Type)ExtendedLeadType.TextColor,
                };
                textControl.OnTextColorChange += OnTextColorChange;
                textControl.OnSettingChange += OnChildSettingChange;
                textControl.OnColorDialogOpen += OnColorDialogOpen;
                textControl.OnColorDialogClose += OnColorDialogClose;
                textControl.Location = new Point(0, 0);
                _container.Controls.Add(textControl);
                _leadConfigControls.Add(textControl);
            }


            // Layout runs after all rows exist and before painting is unlocked, so the rows appear
            // only in their final positions.
            RefreshLayout();

            NativeMethods.LockWindowUpdate(System.IntPtr.Zero);
        }

        /// <summary>
        /// Reads the application configuration on each call and filters
        /// ConfigurableLeads.LeadTypesToConfigure, keeping its order.
        /// </summary>
        private static List<Lead_Type> GetLeadTypesToConfigure()
        {
            var appConfig = ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>().Configuration;
            IFeature featureInfo = appConfig.FeatureSpecificSettings.FeatureInfo;
            // when the physio-only view is not enabled, do not show Capno Lead type fields and CO2 (Neo)
            bool isPhysioOnlyView = featureInfo.TrueCPRPhysioOnlyViewEnabled;
            // for Lead Type Impedance, do not show field if this flag is not enabled
            bool isImpedanceEnabled = featureInfo.FeatureKeyInfo.IsEnabled((TraitTypeEnum)LifenetInterfaceDefsExtensions.LeadTypeImpedanceFlag);


            return ConfigurableLeads.LeadTypesToConfigure.
                Where(leadType =>
                      {
                          // When TrueCPRPhysioOnlyViewEnabled is false, SKY, SKY_DEV and CO2_NEO
                          // are dropped; IMPEDANCE is dropped when its feature key is off. For
                          // example, with both flags off, a source holding SKY, LEADTYPE_IMPEDANCE
                          // and one other lead yields only the other lead.
                          if (!isPhysioOnlyView)
                          {
                              switch (leadType)
                              {
                                  case Lead_Type.Lead_Type_SKY:
                                  case Lead_Type.Lead_Type_SKY_DEV:
                                  case Lead_Type.Lead_Type_CO2_NEO:
                                      return false;
                              }
                          }
                          if (!isImpedanceEnabled && leadType == Lead_Type.LEADTYPE_IMPEDANCE)
                              return false;
                          return true;
                      })
                .ToList();
        }

        private IndicatorConfigControl AddIndicatorConfigControl(System.Drawing.Color indicatorColor, System.Drawing.Color gridColor, System.Drawing.Color backColor, System.Drawing.Color textColor, string caption, ExtendedLeadType leadType)
        {
            // Every indicator row is created with its width editor hidden and placed at the
            // origin, where RefreshLayout later repositions it. It is then registered in both the
            // container and the list, like the lead rows.
            var indicatorControl = new IndicatorConfigControl
            {
                IndicatorColor = indicatorColor,
                GridColor = gridColor,
                BackColor = backColor,
                TextColor = textColor,
                Caption = caption,
                WidthIsVisible = false,
                LeadType = (Lead_Type)leadType
            };
            indicatorControl.OnSettingChange += OnChildSettingChange;
            indicatorControl.OnColorDialogOpen += OnColorDialogOpen;
            indicatorControl.OnColorDialogClose += OnColorDialogClose;
            indicatorControl.Location = new Point(0, 0);
            _container.Controls.Add(indicatorControl);
            _leadConfigControls.Add(indicatorControl);
            return indicatorControl;
        }


        /// <summary>
        /// Updates color scheme with values stored in this manager.
        /// </summary>
        /// <param name="scheme">Color scheme object to save data to</param>
        public void SaveData(IColorScheme scheme)
        {
            // Each control's LeadType is cast back to ExtendedLeadType to choose which scheme
            // member it updates; the rows are visited in list order.
            foreach (var config in _leadConfigControls)
            {
                switch ((ExtendedLeadType)config.LeadType)
                {
                    case ExtendedLeadType.GridColor:
                        // ForeColor comes from this grid row's TextColor, which OnTextColorChange
                        // keeps in step with edits made in the text row. The text row has no case
                        // of its own and falls through to default.
                        scheme.GridColor = config.GridColor;
                        scheme.BackColor = config.BackColor;
                        scheme.ForeColor = config.TextColor;
                        break;
                    case ExtendedLeadType.RecoilIndicator:
                        // Reads the stored field; for a list entry reached by this case it is the
                        // control that LoadData created in this pass.
                        scheme.RecoilIndicatorColor = _recoilIndicatorConfigControl.IndicatorColor;
                        break;
                    case ExtendedLeadType.PauseIndicator:
                        scheme.PauseIndicatorColor = _pauseIndicatorConfigControl.IndicatorColor;
                        break;
                    case ExtendedLeadType.TargetZone:
                        scheme.TargetZoneColor = _targetZoneConfigControl.IndicatorColor;
                        break;
                    default:
                        // Only LeadType values above zero are written as a per-lead color and
                        // width. A zero or negative value not matched by a case above writes
                        // nothing.
                        if ((int)config.LeadType > 0)
                            // Only for real Leads
                        {
                            scheme.SetColor(config.LeadType, config.WaveformColor);
                            scheme.SetWidth(config.LeadType, (int)config.LeadWidth);
                        }
                        break;
                }
            }
        }
        #endregion

        #region Event Helpers
        /// <summary>
        /// Passes any child's change on as one parameterless OnSettingChange; the null check skips
        /// it when nobody has subscribed.
        /// </summary>
        protected void OnChildSettingChange()
        {
            if (OnSettingChange != null)
            {
                OnSettingChange();
            }
        }

        void OnRecoilIndicatorColorChange(System.Drawing.Color newColor)
        {
            // The null check covers the case where the trend-display key or the filter kept this
            // control from being created.
            if (_recoilIndicatorConfigControl != null)
            {
                _recoilIndicatorConfigControl.IndicatorColor = newColor;
            }
        }

        void OnPauseIndicatorColorChange(System.Drawing.Color newColor)
        {
            if (_pauseIndicatorConfigControl != null)
            {
                _pauseIndicatorConfigControl.IndicatorColor = newColor;
            }
        }

        void OnTargetZoneColorChange(System.Drawing.Color newColor)
        {
            if (_targetZoneConfigControl != null)
            {
                _targetZoneConfigControl.IndicatorColor = newColor;
            }
        }

        void OnTextColorChange(System.Drawing.Color newColor)
        {
            // The color goes to every row, including the indicator, grid and text rows, so all
            // previews use the new text color.
            foreach (var Control in _leadConfigControls)
            {
                Control.TextColor = newColor;
            }
        }

        void OnGridColorChange(System.Drawing.Color newColor)
        {
            // Updates every row so all previews redraw with the same grid color.
            foreach (var libControl in _leadConfigControls)
            {
                libControl.GridColor = newColor;
            }
        }

        void OnColorDialogOpen(object sender, System.EventArgs e)
        {
            // Disables the owner's controls while any child's color dialog is open.
            if (OnEnableControls != null)
            {
                OnEnableControls(false);
            }
        }

        void OnColorDialogClose(object sender, System.EventArgs e)
        {
            // Re-enables the owner's controls when the dialog closes.
            if (OnEnableControls != null)
            {
                OnEnableControls(true);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Stacks the rows in list order with a 5-pixel gap, keeping each X position and setting
        /// each width to 20 less than the container. For example, in a 300-wide container three
        /// rows 40 high get tops 0, 45 and 90, each 280 wide.
        /// </summary>
        private void RefreshLayout()
        {
            var selectionTop = 0;
            var selectionWidth = _container.Width - 20;
            foreach (var libControl in _leadConfigControls)
            {
                libControl.Location = new Point(libControl.Location.X, selectionTop);
                selectionTop = selectionTop + libControl.Height + 5;
                libControl.Width = selectionWidth;
            }
        }
        #endregion
    }
}
