namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
    partial class SummaryMeasurementsItemCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.textBoxValue = new ObroRo.CSS.CPRControls.InternalControls.WidthLimitedTextBox();
            this.SuspendLayout();
            // 
            // textBoxValue
            // 
            this.textBoxValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxValue.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textBoxValue.Font = new System.Drawing.Font("MS Shell Dlg", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.textBoxValue.LimitTextWidth = false;
            this.textBoxValue.Location = new System.Drawing.Point(115, 3);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(102, 13);
            this.textBoxValue.TabIndex = 2;
            this.textBoxValue.Text = "*Value";
            this.textBoxValue.Visible = false;
            this.textBoxValue.WordWrap = false;
            // 
            // SummaryMeasurementsItemCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxValue);
            this.DoubleBuffered = true;
            this.Name = "SummaryMeasurementsItemCtrl";
            this.Size = new System.Drawing.Size(220, 26);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SummaryMeasurementsItemCtrlPaint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SummaryMeasurementsItemCtrlMouseMove);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SummaryMeasurementsItemCtrlMouseClick);
            this.SizeChanged += new System.EventHandler(this.SummaryMeasurementsItemCtrlSizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ObroRo.CSS.CPRControls.InternalControls.WidthLimitedTextBox textBoxValue;
    }
}
