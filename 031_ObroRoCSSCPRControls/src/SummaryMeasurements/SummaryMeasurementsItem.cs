/*
 * Holds the data for one summary measurement item: label, value, read-only flag, character limit,
 * colors as OLE integers, visibility and a Tag owned by the caller. Every setter except Tag raises
 * ItemChanged so a bound view can refresh, even when the new value equals the old one. Setting
 * Value then also raises ValueChanged, which SummaryMeasurementsCtrl passes on to its own clients.
 */
using System.Drawing;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements
{
	internal class SummaryMeasurementsItem: ISummaryMeasurementsItem
	{
		internal delegate void ItemChangedDelegate(SummaryMeasurementsItem item);
		internal delegate void ValueChangedDelegate(SummaryMeasurementsItem item);

		internal event ItemChangedDelegate ItemChanged;
		internal event ValueChangedDelegate ValueChanged;

		private string _label = string.Empty;
		private string _itemValue = string.Empty;
		/// <summary>
		/// Items start out read-only.
		/// </summary>
		private bool _readOnly = true;
		private int _maxChars = 0;
		private int _backColor;
		private int _labelColor;
		private int _valueColor;
		private bool _visible = true;

		/// <summary>
		/// New items default to a white background with black label and value text, and
		/// SummaryMeasurementsCtrl.AddItem replaces these with its own colors.
		/// </summary>
		public SummaryMeasurementsItem()
		{
			_backColor = ColorTranslator.ToOle(Color.White);
			_labelColor = ColorTranslator.ToOle(Color.Black);
			_valueColor = ColorTranslator.ToOle(Color.Black);
		}

		public void OnItemChanged()
		{
			// The handler is copied to a local first so that a subscriber removed between the null
			// check and the call cannot cause a null invocation.
			ItemChangedDelegate handler = ItemChanged;

			if (handler != null)
			{
				handler(this);
			}
		}

		public void OnValueChanged()
		{
			ValueChangedDelegate handler = ValueChanged;

			if (handler != null)
			{
				handler(this);
			}
		}

		#region ISummaryMeasurementsItem Members

		/// <summary>
		/// Changing the Tag raises no event, and FindItemByTag compares against it using Equals.
		/// </summary>
		public object Tag { get; set; }

		public string Label
		{
			get { return _label; }
			set
			{
				_label = value;
				OnItemChanged();
			}
		}

		public string Value
		{
			get { return _itemValue; }
			set
			{
				_itemValue = value;
				OnItemChanged();
				OnValueChanged();
			}
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				_readOnly = value;
				OnItemChanged();
			}
		}

		public int MaxChars
		{
			get { return _maxChars; }
			set
			{
				// Negative limits are clamped to 0.
				_maxChars = value < 0 ? 0 : value;
				OnItemChanged();
			}
		}

		public int BackColor
		{
			get { return _backColor; }
			set
			{
				_backColor = value;
				OnItemChanged();
			}
		}

		public int LabelColor
		{
			get { return _labelColor; }
			set
			{
				_labelColor = value;
				OnItemChanged();
			}
		}

		public int ValueColor
		{
			get { return _valueColor; }
			set
			{
				_valueColor = value;
				OnItemChanged();
			}
		}

		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				OnItemChanged();
			}
		}

		#endregion
	}
}
