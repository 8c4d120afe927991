/*
 * Shows a titled grid of measurement items in several columns, with an optional comment box below
 * it, and exposes it to COM clients with its own event interface. AddItem pairs a
 * SummaryMeasurementsItem data model with a SummaryMeasurementsItemCtrl view in panelItems and
 * returns the model for the caller to fill in. Value edits come back out as ValueChanged, comment
 * edits as CommentChanged, and right clicks anywhere in the control as RButtonUp/RButtonDown.
 * ArrangeControls is the single layout routine: changes to column count, spacing, item visibility,
 * comment visibility, comment line count and size all call it to place items again and recompute
 * the control's height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ObroRo.CSS.ToolBox;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
	[ComVisible(true)]
	[Guid(@"A9884E00-CF2E-4D78-872C-E4F8E6D993B5")]
	[ProgId("Rs10v1CPRControls.SummaryMeasurements")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(ISummaryMeasurementsEvents))]
	public class SummaryMeasurementsCtrl : UserControl, ISummaryMeasurements, IPrintManagement, IPrintObject
	{
		/// <summary>
		/// Raised with the item's data model object, a SummaryMeasurementsItem, each time that
		/// item's Value is set.
		/// </summary>
		public delegate void ValueChangedDeleagte(object summaryMeasurementsItem);

		public delegate void RButtonUpDelegate();
		public delegate void RButtonDownDelegate();

		public delegate void CommentChangedDelegate(string commentText);

		public event ValueChangedDeleagte ValueChanged;

		public event RButtonUpDelegate RButtonUp;
		public event RButtonDownDelegate RButtonDown;

		public event CommentChangedDelegate CommentChanged;

		private IContainer components = null;
		private Label labelTitle;
		private Panel panelItems;
		private SummaryMeasurementsCommentCtrl commentCtrl;

		/// <summary>
		/// Number of item columns, kept at 1 or more so the column width division in
		/// ArrangeControls never divides by zero.
		/// </summary>
		private int _columnCount = 1;
		/// <summary>
		/// Horizontal gap in pixels between adjacent columns, kept at 0 or more.
		/// </summary>
		private int _itemsClearance = 1;
		/// <summary>
		/// Kept apart from commentCtrl.Visible because ArrangeControls reads it to decide whether
		/// the comment's height counts toward this control's height.
		/// </summary>
		private bool _commentVisible = true;

		public SummaryMeasurementsCtrl()
		{
			InitializeComponent();

			// Comment edits reach clients through OnCommentChanged as this control's
			// CommentChanged event.
			commentCtrl.CommentChanged += OnCommentChanged;
		}

		#region COM registration methods

		// These methods are called whenever a class is registered/unregistered.
		[ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			// Registration is passed to ActiveXHelper together with this assembly.
			ActiveXHelper.RegisterClass(key, Assembly.GetExecutingAssembly());
		}

		[ComUnregisterFunction]
		public static void UnregisterClass(string key)
		{
			ActiveXHelper.UnregisterClass(key);
		}

		#endregion

		#region Properties

		public string Title
		{
			get { return labelTitle.Text; }
			set { labelTitle.Text = value; }
		}

		public int ItemsClearance
		{
			get { return _itemsClearance; }
			set
			{
				// Negative spacing is clamped to 0, and the layout is redone at once.
				_itemsClearance = value < 0 ? 0 : value;
				ArrangeControls();
			}
		}

		public int ColumnCount
		{
			get { return _columnCount; }
			set
			{
				// Values below 1 become 1, so setting 0 gives a single column.
				_columnCount = value < 1 ? 1 : value;
				ArrangeControls();
			}
		}

		/// <summary>
		/// COM clients exchange colors as OLE color integers, which are translated to and from the
		/// WinForms BackColor and ForeColor.
		/// </summary>
		public int BackgroundColor
		{
			get { return ColorTranslator.ToOle(BackColor); }
			set { BackColor = ColorTranslator.FromOle(value); }
		}

		public int ForegroundColor
		{
			get { return ColorTranslator.ToOle(ForeColor); }
			set { ForeColor = ColorTranslator.FromOle(value); }
		}

		public string Comments
		{
			get { return commentCtrl.Comments; }
			set { commentCtrl.Comments = value; }
		}

		public int MaxCommentLinesCount
		{
			get { return commentCtrl.MaxCommentLinesCount; }
			set { commentCtrl.MaxCommentLinesCount = value; }
		}

		public bool CommentReadOnly
		{
			get { return commentCtrl.ReadOnly; }
			set { commentCtrl.ReadOnly = value; }
		}

		public bool CommentVisible
		{
			get { return _commentVisible; }
			set
			{
				// The layout is redone only when the visibility actually changes.
				if (_commentVisible != value)
				{
					_commentVisible = value;
					commentCtrl.Visible = value;
					ArrangeControls();
				}
			}
		}

		#endregion

		#region ISummaryMeasurements Members

		/// <summary>
		/// Builds a model and view pair, appends the view as the last slot in the grid, and returns
		/// the model so the caller can set its label, value and other fields.
		/// </summary>
		public ISummaryMeasurementsItem AddItem()
		{
			// Create a data model item
			SummaryMeasurementsItem summaryMeasurementsItem = new SummaryMeasurementsItem();
			summaryMeasurementsItem.ValueChanged += OnSummaryMeasurementsItemValueChanged;

			// Create a ui item
			SummaryMeasurementsItemCtrl summaryMeasurementsItemCtrl = new SummaryMeasurementsItemCtrl();
			// Hiding or showing an item starts a new layout, so hidden items leave no gap.
			summaryMeasurementsItemCtrl.VisibleChanged += OnSummaryMeasurementsControlVisibilityChanged;
			// Item colors start from this control's current colors and are set before Initialize,
			// so the view is bound to a model that already has them.
			summaryMeasurementsItem.BackColor = ColorTranslator.ToOle(BackColor);
			summaryMeasurementsItem.LabelColor = ColorTranslator.ToOle(ForeColor);
			summaryMeasurementsItem.ValueColor = ColorTranslator.ToOle(ForeColor);
			summaryMeasurementsItemCtrl.Initialize(summaryMeasurementsItem);
			// Right clicks on items rise to this control's RButtonUp and RButtonDown.
			summaryMeasurementsItemCtrl.MouseUp += OnMouseUp;
			summaryMeasurementsItemCtrl.MouseDown += OnMouseDown;

			// Add to panel container
			panelItems.Controls.Add(summaryMeasurementsItemCtrl);
			ArrangeControls();

			// Return a reference to the data model item
			return summaryMeasurementsItem;
		}

		/// <summary>
		/// Returns the first item in panel order whose Tag equals the given tag, or null if none
		/// matches; items with a null Tag are skipped.
		/// </summary>
		public ISummaryMeasurementsItem FindItemByTag(object tag)
		{
			// Search all controls that is SummaryMeasurementsItemCtrl
			// having a data model item that is matching the passed tag
			return panelItems.Controls.OfType<SummaryMeasurementsItemCtrl>()
				.Where(smiItem => smiItem.SummaryMeasurementsItem.Tag != null && smiItem.SummaryMeasurementsItem.Tag.Equals(tag))
				.Select(smiItem => smiItem.SummaryMeasurementsItem)
				.FirstOrDefault();
		}

		public void Clear()
		{
			// The child list is copied before clearing so each removed item control can still be
			// disposed afterwards.
			Control[] removed = panelItems.Controls.Cast<Control>().ToArray();
			panelItems.Controls.Clear();
			foreach (Control control in removed)
			{
				control.Dispose();
			}
			// With no items the panel height drops to 0 and the comment moves up under the title
			// area.
			ArrangeControls();
		}

		/// <summary>
		/// Sets each item control into print mode
		/// </summary>
		public void PrepareForPrinting()
		{
			// Set each summary measurements ctrl item to print mode...
			foreach (Control control in panelItems.Controls)
			{
				if (control is SummaryMeasurementsItemCtrl)
				{
					((SummaryMeasurementsItemCtrl) control).SetEditMode(false);
				}
			}

			commentCtrl.IsPrintMode = true;
		}

		/// <summary>
		/// Restores each item control from the print mode
		/// </summary>
		public void RestoreAfterPrinting()
		{
			commentCtrl.IsPrintMode = false;
		}

		#endregion

		#region Event Handlers and Methods

		/// <summary>
		/// Passes a model's ValueChanged on as this control's ValueChanged, with the model as the
		/// argument.
		/// </summary>
		private void OnSummaryMeasurementsItemValueChanged(SummaryMeasurementsItem item)
		{
			ValueChangedDeleagte handler = ValueChanged;

			if (handler != null)
			{
				handler(item);
			}
		}

		private void OnSummaryMeasurementsControlVisibilityChanged(object sender, EventArgs e)
		{
			ArrangeControls();
		}

		private void OnCommentChanged(string commentText)
		{
			CommentChangedDelegate handler = CommentChanged;

			if (handler != null)
			{
				CommentChanged(commentText);
			}
		}

		/// <summary>
		/// Places visible item controls row by row in _columnCount columns of equal width, sizes
		/// panelItems to fit, puts the comment below it, and sets this control's height.
		/// </summary>
		private void ArrangeControls()
		{
			// Example: a client width of 529, clearance 1 and 2 columns give (529 - 1) / 2 = 264
			// pixels per column, and the second column starts at 1 * (264 + 1) = 265.
			int columnWidth = (panelItems.ClientSize.Width - _itemsClearance * (_columnCount - 1)) / _columnCount;
			int currentColumn = 0;
			int top = 0;
			int panelHeight = 0;

			// panelHeight ends as the bottom of the last visible control plus 2 pixels, or 0 when
			// no item is visible.
			foreach (Control control in panelItems.Controls)
			{
				// Invisible items are skipped and take no slot in the grid.
				if (control.Visible)
				{
					// Fit control prpprties
					control.Width = columnWidth;
					control.Left = currentColumn * (columnWidth + _itemsClearance);
					control.Top = top;

					// Remember bottom most control position
					panelHeight = control.Top + control.Height + 2;

					// Handle controls packing
					currentColumn++;

					// When a row fills, the next row starts lower by the height of the control
					// that completed the row.
					if (currentColumn >= _columnCount)
					{
						currentColumn = 0;
						top += control.Height;
					}
				}
			}

			// Set panel height
			panelItems.Height = panelHeight;

			// Set comment's top
			commentCtrl.Top = panelItems.Top + panelItems.Height;

			// Prevent resize event and set self height at end
			Resize -= OnResize;
			// OnResize is detached while Height is set, because setting Height raises Resize and
			// its handler would call ArrangeControls again; finally reattaches it even if the
			// assignment throws.
			try
			{
				// When the comment is hidden its Top is still set, but its height is left out.
				Height = _commentVisible ? commentCtrl.Top + commentCtrl.Height : commentCtrl.Top;
			}
			finally
			{
				Resize += OnResize;
			}
		}

		/// <summary>
		/// Only the right button raises RButtonUp and other buttons are ignored; the title, the
		/// panel, the comment, this control and each item control all send their mouse events here.
		/// </summary>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				var handler = RButtonUp;

				if (handler != null) RButtonUp();
			}
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				var handler = RButtonDown;

				if (handler != null) RButtonDown();
			}
		}

		private void OnResize(object sender, EventArgs e)
		{
			ArrangeControls();
		}

		/// <summary>
		/// commentCtrl raises this when its line count changes, so the control's height follows the
		/// comment's size.
		/// </summary>
		private void OnCommentLineCountChanged()
		{
			ArrangeControls();
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelItems = new System.Windows.Forms.Panel();
			this.commentCtrl = new SummaryMeasurementsCommentCtrl();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelTitle.Font = new System.Drawing.Font("MS Shell Dlg", 18.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(529, 24);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "*Title";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.labelTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			// 
			// panelItems
			// 
			this.panelItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelItems.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelItems.BackColor = System.Drawing.Color.Transparent;
			this.panelItems.Location = new System.Drawing.Point(0, 34);
			this.panelItems.Name = "panelItems";
			this.panelItems.Size = new System.Drawing.Size(529, 30);
			this.panelItems.TabIndex = 2;
			this.panelItems.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.panelItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			// 
			// commentCtrl
			// 
			this.commentCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.commentCtrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.commentCtrl.Comments = "";
			this.commentCtrl.IsPrintMode = false;
			this.commentCtrl.Location = new System.Drawing.Point(0, 68);
			this.commentCtrl.MaxCommentLinesCount = 3;
			this.commentCtrl.Name = "commentCtrl";
			this.commentCtrl.ReadOnly = false;
			this.commentCtrl.Size = new System.Drawing.Size(529, 28);
			this.commentCtrl.TabIndex = 6;
			this.commentCtrl.LineCountChanged += new SummaryMeasurementsCommentCtrl.LineCountChangedDeleagte(this.OnCommentLineCountChanged);
			this.commentCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.commentCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			// 
			// SummaryMeasurementsCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.commentCtrl);
			this.Controls.Add(this.panelItems);
			this.Controls.Add(this.labelTitle);
			this.Name = "SummaryMeasurementsCtrl";
			this.Size = new System.Drawing.Size(529, 100);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Resize += new System.EventHandler(this.OnResize);
			this.ResumeLayout(false);
		}

		#endregion

		#region ISummaryMeasurements Members

		/// <summary>
		/// Explicit interface member for COM callers that forwards to Control.Invalidate, where
		/// true also invalidates child controls.
		/// </summary>
		void ISummaryMeasurements.Invalidate(bool A_1)
		{
			Invalidate(A_1);
		}

		#endregion
	}
}
