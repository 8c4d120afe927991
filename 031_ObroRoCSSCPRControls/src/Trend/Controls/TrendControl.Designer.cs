using System;

namespace ObroRo.CSS.CPRControls.Trend.Controls
{
	/// <summary>
	/// Trend user control designer
	/// </summary>
	public partial class TrendControl
	{		
		#region ITrendEvents Event Delegates
		/// <summary>
		/// Navigate to a position in data view event delegate.
		/// </summary>
		/// <param name="positionDeviceTime">The navigation point device time</param>
		public delegate void NavigateDelegate(System.DateTime positionDeviceTime);

		/// <summary>
		/// Right Button down event delegate
		/// </summary>
		public delegate void RButtonDownDelegate();
		
		/// <summary>
		/// Right Button up event delegate
		/// </summary>
		public delegate void RButtonUpDelegate();
        #endregion

		/// <summary>
		/// Designer components container
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes control's resources
		/// </summary>
		/// <param name="disposing">If true, free manage resource</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Initializes control
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TrendControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.DoubleBuffered = true;
            this.Name = "TrendControl";
			this.Size = new System.Drawing.Size(624, 129);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.TrendControlPaint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrendControlMouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrendControlMouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrendControlMouseUp);
			this.SizeChanged += new System.EventHandler(this.TrendControlSizeChanged);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
