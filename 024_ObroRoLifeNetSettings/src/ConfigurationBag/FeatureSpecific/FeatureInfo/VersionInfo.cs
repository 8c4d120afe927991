/*
 * Holds a four-part version number and formats it back with a chosen number of fields. It is built
 * either from major and minor alone or by parsing dot-separated text. Parts that are not supplied
 * stay 0.
 */
using System;
using System.Globalization;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo
{
	public class VersionInfo : IVersion
	{
		/// <summary>
		/// Initializes a new instance of the VersionInfo class.
		/// </summary>
		public VersionInfo(int major, int minor)
		{
			Major = major;
			Minor = minor;
		}

		/// <summary>
		/// Initializes a new instance of the VersionInfo class.
		/// </summary>
		public VersionInfo(string version)
		{
			if (string.IsNullOrEmpty(version))
				throw new ArgumentNullException("version");

			// Parts are parsed in order with the invariant culture: "2.5" gives Major 2, Minor 5,
			// Build 0 and Revision 0. Parts beyond the fourth are ignored, and a non-numeric part
			// throws FormatException.
			var items = version.Split('.');
			if (items.Length > 0)
				Major = Int32.Parse(items[0], CultureInfo.InvariantCulture);
			if (items.Length > 1)
				Minor = Int32.Parse(items[1], CultureInfo.InvariantCulture);
			if (items.Length > 2)
				Build = Int32.Parse(items[2], CultureInfo.InvariantCulture);
			if (items.Length > 3)
				Revision = Int32.Parse(items[3], CultureInfo.InvariantCulture);
		}

		public string ToVersionString(int fieldCount)
		{
			switch (fieldCount)
			{
				case 1:
					return Major.ToString(CultureInfo.InvariantCulture);
				case 2:
					return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Major, Minor);
				case 3:
					return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Build);
				case 4:
				// Any count other than 1 to 3, such as 0 or 7, gives all four fields.
				default:
					return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", Major, Minor, Build, Revision);
			}
		}

		public int Major { get; private set; }
		public int Minor { get; private set; }
		public int Build { get; private set; }
		public int Revision { get; private set; }
	}
}
