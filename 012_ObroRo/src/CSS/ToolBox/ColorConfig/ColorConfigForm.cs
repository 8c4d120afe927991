using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using ObroRo.CSS.ToolBox.ColorConfig.Controls;
using ObroRo.CSS.ToolBox.ColorConfig.Dialogs;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    /// <SUMMARY>
    /// Color config form class
    /// </SUMMARY>
    public class ColorConfigForm : Form
    {
        #region Member variables

        private readonly ColorDialog _gridColorDialog;
        private readonly LeadConfigControlsManager _leadsManager;

        /// <SUMMARY>
        /// The selected scheme
        /// </SUMMARY>
        private IColorScheme _selectedScheme;

        /// <SUMMARY>
        /// Flag to skip event of SelectIndexChanged when we are changing items in the combo box.
        /// </SUMMARY>
        private bool _blockListChangeEvent;

        /// <SUMMARY>
        /// Flag to block the Form.Closing event (this happens when is called the event of keyboard key "F1").
        /// </SUMMARY>
        private bool _blockFormClosing;

        /// <SUMMARY>
        /// Visibility of some custom controls of the form.
        /// </SUMMARY>
        private readonly ControlsVisibilityManager _visibilityManager;

        /// <SUMMARY>
        /// The color schemas being edited.
        /// </SUMMARY>
        private readonly IColorSchemas _colorSchemas;

        #endregion

        /// <SUMMARY>
        /// Clean up any resources being used.
        /// </SUMMARY>
        /// <PARAM name="disposing">true if managed resources should be disposed; otherwise, false.</PARAM>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <SUMMARY>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </SUMMARY>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorConfigForm));
			this.groupBoxSchemes = new System.Windows.Forms.GroupBox();
			this.buttonRename = new System.Windows.Forms.Button();
			this.cbSchemas = new System.Windows.Forms.ComboBox();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonCreate = new System.Windows.Forms.Button();
			this.panelLeadConfigs = new System.Windows.Forms.Panel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnRestoreLP15Colors = new System.Windows.Forms.Button();
			this.groupBoxSchemes.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxSchemes
			// 
			resources.ApplyResources(this.groupBoxSchemes, "groupBoxSchemes");
			this.groupBoxSchemes.Controls.Add(this.buttonRename);
			this.groupBoxSchemes.Controls.Add(this.cbSchemas);
			this.groupBoxSchemes.Controls.Add(this.buttonDelete);
			this.groupBoxSchemes.Controls.Add(this.buttonCreate);
			this.groupBoxSchemes.MinimumSize = new System.Drawing.Size(384, 81);
			this.groupBoxSchemes.Name = "groupBoxSchemes";
			this.groupBoxSchemes.TabStop = false;
			// 
			// buttonRename
			// 
			resources.ApplyResources(this.buttonRename, "buttonRename");
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.UseVisualStyleBackColor = true;
			this.buttonRename.Click += new System.EventHandler(this.OnRenameButtonClick);
			// 
			// cbSchemas
			// 
			resources.ApplyResources(this.cbSchemas, "cbSchemas");
			this.cbSchemas.DisplayMember = "Name";
			this.cbSchemas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSchemas.FormattingEnabled = true;
			this.cbSchemas.Name = "cbSchemas";
			this.cbSchemas.SelectedIndexChanged += new System.EventHandler(this.OnSchemasComboBoxSelectedIndexChanged);
			// 
			// buttonDelete
			// 
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.OnDeleteButtonClick);
			// 
			// buttonCreate
			// 
			resources.ApplyResources(this.buttonCreate, "buttonCreate");
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.UseVisualStyleBackColor = true;
			this.buttonCreate.Click += new System.EventHandler(this.OnCreateButtonClick);
			// 
			// panelLeadConfigs
			// 
			resources.ApplyResources(this.panelLeadConfigs, "panelLeadConfigs");
			this.panelLeadConfigs.MaximumSize = new System.Drawing.Size(487, 420);
			this.panelLeadConfigs.MinimumSize = new System.Drawing.Size(387, 7);
			this.panelLeadConfigs.Name = "panelLeadConfigs";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.OnOkButtonClick);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.OnCancelButtonClick);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.OnHelpButtonClick);
			// 
			// btnRestoreLP15Colors
			// 
			resources.ApplyResources(this.btnRestoreLP15Colors, "btnRestoreLP15Colors");
			this.btnRestoreLP15Colors.Name = "btnRestoreLP15Colors";
			this.btnRestoreLP15Colors.UseVisualStyleBackColor = true;
			this.btnRestoreLP15Colors.Click += new System.EventHandler(this.OnRestoreLp15ColorsButtonClick);
			// 
			// ColorConfigForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.btnRestoreLP15Colors);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.panelLeadConfigs);
			this.Controls.Add(this.groupBoxSchemes);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorConfigForm";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ColorConfigFormHelpRequested);
			this.groupBoxSchemes.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        /// <SUMMARY>
        /// Event that provides help using pressing F1 key.
        /// </SUMMARY>
        public event EventHandler OnHelp;

        #endregion

        #region Constructor & Destructor

        /// <SUMMARY>
        /// Initializes a new instance of the <SEE cref="ColorConfigForm"/> class.
        /// </SUMMARY>
        /// <PARAM name="colorSchemas">The color schemas.</PARAM>
        /// <PARAM name="visibilityManager">The visibility manager.</PARAM>
        public ColorConfigForm(IColorSchemas colorSchemas, ControlsVisibilityManager visibilityManager)
        {
            InitializeComponent();
            _colorSchemas = colorSchemas;

            _gridColorDialog = new ColorDialog();

            int[] possibleColors = new int[_gridColorDialog.CustomColors.Length];
            for (int i = 0; i < possibleColors.Length; i++)
            {
                // ColorDialog has 16 custom colour slots, so this fills them with greys from black
                // up: i = 1 gives 255.0 / 16 * 1 = 15.9, cast to 15, and i = 15 gives 239, so
                // white is never reached. Red, green and blue are equal, so their byte order in
                // the int does not matter.
                byte grayComponent = (byte)(255.0 / _gridColorDialog.CustomColors.Length * i);
                possibleColors[i] = Color.FromArgb(0, grayComponent, grayComponent, grayComponent).ToArgb();
            }

            _gridColorDialog.CustomColors = possibleColors;

            _visibilityManager = visibilityManager;
            _leadsManager = new LeadConfigControlsManager(panelLeadConfigs);
            // The filter is attached before LoadSchemas, so the first LoadData already hides leads
            // the visibility manager turns off.
            _leadsManager.OnFilterControl += OnFilterControl;
            _leadsManager.OnEnableControls += EnableControls;
            LoadSchemas();

            // Subscribed only after the initial load, so filling the editors at start-up does not
            // count as a user change.
            _leadsManager.OnSettingChange += OnChildSettingChange;

            // Reset because the initial selection in LoadSchemas sets Dirty through the combo
            // handler.
            Dirty = false;
        }

        #endregion

        public void EnableControls(bool enable)
        {
            // Enables or disables the whole form, not single controls.
            Enabled = enable;
        }

        #region Properties

        /// <SUMMARY>
        /// Whether settings have changed.
        /// </SUMMARY>
        public bool SettingsChanged { get; private set; }

        /// <SUMMARY>
        /// Gets or sets a value indicating whether the schema modified.
        /// </SUMMARY>
        protected bool Dirty { get; set; }

        /// <SUMMARY>
        /// Gets or sets the selected scheme.
        /// </SUMMARY>
        /// <VALUE>The selected scheme.</VALUE>
        public IColorScheme SelectedScheme
        {
            get { return _selectedScheme; }
            set { SetSelectedScheme( value ); }
        }

        #endregion

        #region Private Methods

        /// <SUMMARY>
        /// Loads the schemas into the combobox and select the active scheme.
        /// </SUMMARY>
        private void LoadSchemas()
        {
            cbSchemas.Items.Clear();

            foreach( var scheme in _colorSchemas )
            {
                cbSchemas.Items.Add( scheme );
            }

            // With no scheme selected, the first item is chosen, which throws if the collection is
            // empty. A scheme not in the list gives index -1 and clears the selection. Setting the
            // index raises the selection handler, which loads the editors and sets Dirty.
            cbSchemas.SelectedIndex = _selectedScheme == null ? 0 : _colorSchemas.ToList().IndexOf( _selectedScheme );
        }

        /// <SUMMARY>
        /// Handles delete button click event.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnDeleteButtonClick( object sender, EventArgs e )
        {
            // The scheme can be deleted only if we have more than one on the list.
            if( cbSchemas.Items.Count < 2 )
                return;

            IColorScheme schemeToDelete = (IColorScheme)cbSchemas.SelectedItem;

            // Generate the confirmation message.
            string message = String.Format( ColorConfigResources.DeleteConfirmation, schemeToDelete.Name );

            // Show a message box for confirmation.
            DialogResult result = MessageBox.Show( message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question );

            if( result == DialogResult.Yes )
            {
                // In case the user confirmation we delete the current combobox item.
                // We search for the scheme that will be selected after delete the current one.

                // Next item on the list.
                IColorScheme nextScheme = null;

                // Searching.
                bool nextIsTheNextScheme = false;

                // Picks the item after the deleted one, or the one before it if the deleted one is
                // last. For A, B, C: deleting A or C selects B, and deleting B selects C. The
                // match is by reference.
                foreach( var scheme in cbSchemas.Items )
                {
                    //// The current item is the next one we need to select.
                    if( nextIsTheNextScheme )
                    {
                        nextScheme = (IColorScheme)scheme;
                        break;
                    }

                    if( scheme == schemeToDelete )
                    {
                        nextIsTheNextScheme = true;
                    }

                    // If we didn't find the current scheme, we use prev one.
                    if( !nextIsTheNextScheme )
                    {
                        nextScheme = (IColorScheme)scheme;
                    }
                }

                // Remove from the list.
                cbSchemas.Items.Remove( schemeToDelete );

                // Blocks the combo handler while the selection moves, so a dirty form does not
                // save the editors, still showing the deleted scheme, while the selection changes.
                _blockListChangeEvent = true;

                _colorSchemas.Remove( schemeToDelete );

                SetSelectedScheme( nextScheme );

                // The combo handler is blocked, so the editors must be loaded here.
                _leadsManager.LoadData( _selectedScheme );

                _blockListChangeEvent = false;

                Dirty = true;
            }
        }

        /// <SUMMARY>
        /// Sets the active scheme.
        /// </SUMMARY>
        /// <PARAM name="scheme">The color scheme.</PARAM>
        private void SetSelectedScheme( IColorScheme scheme )
        {
            // The combo box is set before the field, so a selection handler raised by the next
            // line still sees the old scheme as _selectedScheme when it saves the editors.
            cbSchemas.SelectedItem = scheme;
            _selectedScheme = scheme;
        }

        /// <SUMMARY>
        /// Handles the create button click event.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnCreateButtonClick( object sender, EventArgs e )
        {
            RenameSchemeForm renameForm = new RenameSchemeForm( GenerateNameForScheme(), Text, _colorSchemas );

            if( renameForm.ShowDialog( this ) == DialogResult.OK )
            {
                IColorScheme newScheme = _colorSchemas.CreateNew( renameForm.SchemeName );
                // The new scheme starts with the stored colours and widths of the current scheme.
                CopyScheme( _selectedScheme, newScheme );

                // Add to the combo box.
                cbSchemas.Items.Add( newScheme );
                _colorSchemas.Add( newScheme );

                SetSelectedScheme( newScheme );

                Dirty = true;
            }
        }

        /// <SUMMARY>
        /// Copies the scheme colors.
        /// </SUMMARY>
        /// <PARAM name="src">The source.</PARAM>
        /// <PARAM name="dest">The destination.</PARAM>
        private static void CopyScheme( IColorScheme src, IColorScheme dest )
        {
            dest.RecoilIndicatorColor = src.RecoilIndicatorColor;
            dest.PauseIndicatorColor = src.PauseIndicatorColor;
            dest.TargetZoneColor = src.TargetZoneColor;
            dest.BackColor = src.BackColor;
            dest.ForeColor = src.ForeColor;
            dest.GridColor = src.GridColor;
            // Only the lead types in LeadTypesToConfigure are copied. The lines above copy the
            // colours that are not per-lead.
            ConfigurableLeads.LeadTypesToConfigure.ToList().ForEach( leadType =>
            {
                dest.SetColor( leadType, src.GetColor( leadType ) );
                dest.SetWidth( leadType, src.GetWidth( leadType ) );
            } );
        }

        /// <SUMMARY>
        /// Generates a unique name for a scheme.
        /// </SUMMARY>
        /// <RETURNS>A unique name for a new scheme.</RETURNS>
        private string GenerateNameForScheme()
        {
            string name = string.Empty;
            bool uniqueName = false;
            int i = 1;

            while( !uniqueName )
            {
                // Tries numbers from 1 and returns the first unused one. If the names for 1 and 2
                // exist, the name for 3 is returned. The match is case-sensitive.
                name = String.Format( ColorConfigResources.NewScheme, i );

                uniqueName = true;

                foreach( IColorScheme scheme in _colorSchemas )
                {
                    if( scheme.Name == name )
                    {
                        uniqueName = false;
                        break;
                    }
                }

                i++;
            }

            return name;
        }

        /// <SUMMARY>
        /// Handles the rename button click event.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnRenameButtonClick( object sender, EventArgs e )
        {
            RenameSchemeForm renameForm = new RenameSchemeForm( _selectedScheme.Name, Text, _colorSchemas );

            if( renameForm.ShowDialog( this ) == DialogResult.OK )
            {
                _selectedScheme.Name = renameForm.SchemeName;
                // The list is rebuilt so the combo box shows the new Name. Reselecting raises the
                // selection handler, which saves and reloads the same scheme.
                LoadSchemas();
                Dirty = true;
            }
        }

        /// <SUMMARY>
        /// Handles OK button click event.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnOkButtonClick( object sender, EventArgs e )
        {
            if( Dirty )
            {
                // Edits live in the editors until saved, so they are written into the selected
                // scheme before the bag is saved.
                _leadsManager.SaveData( _selectedScheme );
                _colorSchemas.Save();

                Dirty = false;
                // Set only when something was actually saved. A clean OK leaves it false.
                SettingsChanged = true;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <SUMMARY>
        /// Handles CANCEL button click event.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnCancelButtonClick( object sender, EventArgs e )
        {
            // Create, delete and rename change _colorSchemas directly, so reloading the bag is
            // what discards them.
            if( Dirty )
            {
                _colorSchemas.Reload();
            }
        }

        /// <SUMMARY>
        /// Handles selected item changes in the schemes combo box.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnSchemasComboBoxSelectedIndexChanged( object sender, EventArgs e )
        {
            // We need this check when we are changing items from code.
            if( _blockListChangeEvent )
                return;

            if( cbSchemas.SelectedItem != null )
            {
                // Writes the editors back into the scheme being left, so edits survive a switch.
                // This only happens when Dirty.
                if( Dirty && _selectedScheme != null )
                {
                    _leadsManager.SaveData( _selectedScheme );
                }

                _selectedScheme = (IColorScheme)cbSchemas.SelectedItem;
                _leadsManager.LoadData( _selectedScheme );

                // Any switch marks the form dirty, so OK will save even without edits.
                Dirty = true;
            }
        }

        /// <SUMMARY>
        /// Tell this form that some setting change on childs forms.
        /// </SUMMARY>
        private void OnChildSettingChange()
        {
            Dirty = true;
        }

        /// <SUMMARY>
        /// Handles the restore default LP15 colors button click.
        /// </SUMMARY>
        /// <PARAM name="sender">The <SEE cref="System.Object"/> instance containing the event data.</PARAM>
        /// <PARAM name="e">The <SEE cref="System.EventArgs"/> instance containing the event data.</PARAM>
        private void OnRestoreLp15ColorsButtonClick( object sender, EventArgs e )
        {
            IColorScheme defaultScheme = _colorSchemas.DefaultLp15Scheme;
            CopyScheme( defaultScheme, _selectedScheme );
            // Reloads the editors from the restored values, so a later SaveData does not write the
            // old editor values back over them.
            _leadsManager.LoadData( _selectedScheme );

            Dirty = true;
        }

        private bool OnFilterControl( Lead_Type leadType )
        {
            // Zero and up are real lead types. Negative values are ExtendedLeadType entries for
            // colours that are not leads, carried in a Lead_Type.
            if( (int)leadType >= 0 )
                return _visibilityManager.GetLeadVisibility( leadType );

            ExtendedLeadType customLead = (ExtendedLeadType)leadType;

            switch( customLead )
            {
                case ExtendedLeadType.BackColor:
                    return _visibilityManager.BackgroundVisible;
                case ExtendedLeadType.GridColor:
                    return _visibilityManager.GridVisible;
                case ExtendedLeadType.TextColor:
                    return _visibilityManager.TextVisible;
                case ExtendedLeadType.RecoilIndicator:
                    return _visibilityManager.RecoilIndicatorVisible;
                case ExtendedLeadType.PauseIndicator:
                    return _visibilityManager.PauseIndicatorVisible;
                case ExtendedLeadType.TargetZone:
                    return _visibilityManager.TargetZoneVisible;
            }

            // Negative values not handled above are always shown.
            return true;
        }

        /// <SUMMARY>
        /// Handles the HelpButton click.
        /// </SUMMARY>
        /// <PARAM name="sender">Event sender.</PARAM>
        /// <PARAM name="e">Event args.</PARAM>
        private void OnHelpButtonClick( object sender, EventArgs e )
        {
            // Help does nothing when no handler is attached.
            if( OnHelp != null )
                OnHelp( this, EventArgs.Empty );
        }

        /// <SUMMARY>
        /// Handles form closing.
        /// Blocks the CLOSE event if it was call by the help action.
        /// The CLOSE event is called after the helppage is called.
        /// </SUMMARY>
        /// <PARAM name="e">The <SEE cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</PARAM>
        protected override void OnClosing( CancelEventArgs e )
        {
            // The flag is used up here, so it cancels at most one close.
            e.Cancel = _blockFormClosing;
            _blockFormClosing = false;

            base.OnClosing( e );

            if( !e.Cancel && DialogResult != DialogResult.OK && Dirty )
            {
                _colorSchemas.Reload();
                Dirty = false;
            }
        }

        /// <SUMMARY>
        /// Handles the HelpRequested event of the ColorConfigForm control.
        /// </SUMMARY>
        /// <PARAM name="sender">The source of the event.</PARAM>
        /// <PARAM name="hlpevent">The <SEE cref="System.Windows.Forms.HelpEventArgs"/> instance containing the event data.</PARAM>
        private void ColorConfigFormHelpRequested( object sender, HelpEventArgs hlpevent )
        {
            // F1 goes through the same path as the Help button.
            OnHelpButtonClick( null, EventArgs.Empty );
        }

        #endregion

        #region Member controls

        private IContainer components = null;
        private Button buttonDelete;
        private Button buttonCreate;
        private Button buttonCancel;
        private Button buttonOK;
        private ComboBox cbSchemas;
        public GroupBox groupBoxSchemes;
        private Button buttonRename;
        private Button btnHelp;
        private Button btnRestoreLP15Colors;
        private Panel panelLeadConfigs;

        #endregion
    }
}
