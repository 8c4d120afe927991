using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.ColorConfig.Controls
{
    internal partial class LeadConfigControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxLead;
        private System.Windows.Forms.Button buttonColor;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelColor;
        protected BufferedPanel panelPreview;
        private System.Windows.Forms.Panel panelWidth;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.TrackBar trackBarWidth;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeadConfigControl));
            this.groupBoxLead = new System.Windows.Forms.GroupBox();
            this.buttonColor = new System.Windows.Forms.Button();
            this.panelWidth = new System.Windows.Forms.Panel();
            this.labelWidth = new System.Windows.Forms.Label();
            this.trackBarWidth = new System.Windows.Forms.TrackBar();
            this.labelColor = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelPreview = new ObroRo.CSS.ToolBox.ColorConfig.Controls.BufferedPanel();
            this.groupBoxLead.SuspendLayout();
            this.panelWidth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxLead
            // 
            this.groupBoxLead.Controls.Add(this.panelPreview);
            this.groupBoxLead.Controls.Add(this.buttonColor);
            this.groupBoxLead.Controls.Add(this.panelWidth);
            this.groupBoxLead.Controls.Add(this.labelColor);
            resources.ApplyResources(this.groupBoxLead, "groupBoxLead");
            this.groupBoxLead.Name = "groupBoxLead";
            this.groupBoxLead.TabStop = false;
            // 
            // buttonColor
            // 
            this.buttonColor.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.buttonColor, "buttonColor");
            this.buttonColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonColor.Name = "buttonColor";
            this.toolTip.SetToolTip(this.buttonColor, resources.GetString("buttonColor.ToolTip"));
            this.buttonColor.UseVisualStyleBackColor = false;
            this.buttonColor.Click += new System.EventHandler(this.ButtonColorClick);
            // 
            // panelWidth
            // 
            this.panelWidth.Controls.Add(this.labelWidth);
            this.panelWidth.Controls.Add(this.trackBarWidth);
            resources.ApplyResources(this.panelWidth, "panelWidth");
            this.panelWidth.Name = "panelWidth";
            // 
            // labelWidth
            // 
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            // 
            // trackBarWidth
            // 
            resources.ApplyResources(this.trackBarWidth, "trackBarWidth");
            this.trackBarWidth.LargeChange = 1;
            this.trackBarWidth.Maximum = 5;
            this.trackBarWidth.Minimum = 1;
            this.trackBarWidth.Name = "trackBarWidth";
            this.toolTip.SetToolTip(this.trackBarWidth, resources.GetString("trackBarWidth.ToolTip"));
            this.trackBarWidth.Value = 2;
            this.trackBarWidth.Scroll += new System.EventHandler(this.TrackBarWidthScroll);
            // 
            // labelColor
            // 
            resources.ApplyResources(this.labelColor, "labelColor");
            this.labelColor.Name = "labelColor";
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 1000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;
            // 
            // panelPreview
            // 
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.BackColor = System.Drawing.Color.White;
            this.panelPreview.Name = "panelPreview";
            this.toolTip.SetToolTip(this.panelPreview, resources.GetString("panelPreview.ToolTip"));
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelPreviewPaint);
            // 
            // LeadConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLead);
            this.Name = "LeadConfigControl";
            this.groupBoxLead.ResumeLayout(false);
            this.panelWidth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarWidth)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
