/*
 * Adapts one lead's entry in a color scheme to the SDK. The SDK lead type is converted once to the
 * internal Lead_Type in the constructor, and every color and width read or write then goes to the
 * scheme for that lead. Width writes are checked against the limits of the scheme's ColorSchemas
 * before they reach the scheme.
 */
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;
using EnumTypesConverter = ObroRo.SDK.Types.Extensions.EnumTypesConverter;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
	internal class LeadColorScheme : ILeadColorScheme
	{
		private readonly LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme _colorScheme;
		/// <summary>
		/// Stored in internal form so calls to the scheme need no conversion, and LeadType converts
		/// it back.
		/// </summary>
		private readonly Lead_Type _leadType;

		public LeadColorScheme(SdkLeadType leadEnum, LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme colorScheme)
		{
			_colorScheme = colorScheme;
			_leadType = EnumTypesConverter.ToInternalType(leadEnum);
		}

		public SdkLeadType LeadType
		{
			get { return EnumTypesConverter.ToImportedType(_leadType); }
		}

		public Color TraceColor
		{
			get { return _colorScheme.GetColor(_leadType); }
			set { _colorScheme.SetColor(_leadType, value); }
		}

		public int TraceWidth
		{
			get { return _colorScheme.GetWidth(_leadType); }
			set
			{
				// The bounds are inclusive. With a minimum of 1 and a maximum of 5, the values 1
				// and 5 are stored, while 0 or 6 throws.
				if (value > _colorScheme.ColorSchemas.MaxTraceWidth || value < _colorScheme.ColorSchemas.MinTraceWidth)
				{
					var min = _colorScheme.ColorSchemas.MinTraceWidth;
					var max = _colorScheme.ColorSchemas.MaxTraceWidth;

					// The message names the lead and the allowed range, and nothing is written
					// when this throws.
					throw new SdkConfigurationException(string.Format(LocalizableStrings.ErrorTraceWidthIsOutOfRange, LeadType, min, max));
				}

				_colorScheme.SetWidth(_leadType, value);
			}
		}

		public int MaxTraceWidth
		{
			get { return _colorScheme.ColorSchemas.MaxTraceWidth; }
		}

		public int MinTraceWidth
		{
			get { return _colorScheme.ColorSchemas.MinTraceWidth; }
		}
	}
}
