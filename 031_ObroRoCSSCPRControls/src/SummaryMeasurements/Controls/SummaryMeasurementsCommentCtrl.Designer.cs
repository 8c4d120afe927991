namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
    partial class SummaryMeasurementsCommentCtrl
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
            this.txtComment = new ObroRo.CSS.CPRControls.InternalControls.PrintableTextBox();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.AcceptsReturn = true;
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.BackColor = System.Drawing.SystemColors.Window;
            this.txtComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtComment.Font = new System.Drawing.Font("MS Shell Dlg", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtComment.ForeColor = System.Drawing.Color.Black;
            this.txtComment.IsPrintMode = false;
            this.txtComment.Location = new System.Drawing.Point(89, 3);
            this.txtComment.MaxLength = 6000;
            this.txtComment.MaxLines = 3;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(290, 19);
            this.txtComment.TabIndex = 1;
            // 
            // SummaryMeasurementsCommentCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.txtComment);
            this.DoubleBuffered = true;
            this.Name = "SummaryMeasurementsCommentCtrl";
            this.Size = new System.Drawing.Size(382, 25);
            this.BackColorChanged += new System.EventHandler(this.OnBackColorChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ObroRo.CSS.CPRControls.InternalControls.PrintableTextBox txtComment;
    }
}
