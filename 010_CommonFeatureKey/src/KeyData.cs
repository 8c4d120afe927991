/*
 * Decodes a feature key into six trait bytes, a ship-day word and a stored CRC, then recomputes
 * the CRC from the serial number and the decoded data. It sets the validity and expiry flags that
 * FeatureKeyInfo reads. Parse builds each instance, and its static helpers fill fields through the
 * shared KeyData reference. A key that fails the length, serial or CRC check is disabled with all
 * trait bytes zero, and a valid expiring key past its day loses its import and device bits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;


namespace Common.FeatureKey
{
	internal class KeyData
	{
		#region Constants

		private const int FeatureKeyLength = 20;
		private const int FeatureDataLength = 6;
		private const ushort Rs2011Seed = 0xDEAF;
		private const int SecondsPerDay = 86400;

		#endregion


		#region Properties

		/// <summary>
		/// Six bytes decoded from the first twelve hex characters; FeatureKeyInfo tests bits in
		/// them by byte offset.
		/// </summary>
		public byte[] TraitData { get; private set; }

		public bool IsExpiring { get; private set; }

		public bool IsExpired { get; private set; }

		public bool IsValid { get; private set; }

		/// <summary>
		/// Bit 0x8000 marks an expiring key; the low 15 bits then hold a day count from the epoch
		/// in IsDataExpired.
		/// </summary>
		public ushort ShipDay { get; private set; }

		public ushort Crc { get; private set; }

		#endregion


		#region Methods

		public static KeyData Parse(string serialNumber, string featureKey)
		{
			var keyData = new KeyData {TraitData = new byte[FeatureDataLength]};

			// remove all '-'
			var cleanKeyChars = new StringBuilder();
			// Dashes are dropped wherever they appear, so the grouping never matters; only the
			// count of the remaining characters is checked.
			featureKey.Where(ch => ch != '-')
					  .ToList()
					  .ForEach(ch => cleanKeyChars.Append(ch));

			string cleanKey = cleanKeyChars.ToString();

			if (!String.IsNullOrEmpty(serialNumber)
				&& (cleanKey.Length == FeatureKeyLength)
				)
			{
				// The 20 hex characters split as 12 for trait bytes, 4 for ShipDay and 4 for the
				// stored CRC. A segment that fails to parse leaves its field at zero.
				int delta = 0;
				int size = 12;
				SetTraitData(cleanKey.Substring(delta, size), ref keyData);
				delta = delta + size;

				size = 4;
				SetShipDay(cleanKey.Substring(delta, size), ref keyData);
				delta = delta + size;

				size = 4;
				SetCrc(cleanKey.Substring(delta, size), ref keyData);

				// Both CRCs share the seed and receive identical input except for the serial
				// number's case; the stored CRC may match either one.
				var crcObj = new Crc16Ciit(seed: Rs2011Seed); // RS 
				var oldCrcObj = new Crc16Ciit(seed: Rs2011Seed); // Century

				System.Text.Encoding.ASCII.GetBytes(serialNumber.ToLower())
							  .ToList()
							  .ForEach(oldCrcObj.Update);

				System.Text.Encoding.ASCII.GetBytes(serialNumber.ToUpper())
							  .ToList()
							  .ForEach(crcObj.Update);
	 
				// The CRC covers the decoded trait bytes rather than their hex text, so upper- and
				// lowercase hex digits give the same result; reordering the serial, trait and
				// ShipDay updates would change both CRCs.
				keyData.TraitData
							  .ToList()
							  .ForEach(oldCrcObj.Update);

				keyData.TraitData
							.ToList()
							.ForEach(crcObj.Update);

				oldCrcObj.Update(keyData.ShipDay);
				crcObj.Update(keyData.ShipDay);

				keyData.IsValid = ((keyData.Crc == crcObj.Crc) || (keyData.Crc == oldCrcObj.Crc));
				if (!keyData.IsValid)
				{
					Disable(ref keyData);
				}
				else
				{
					// IsExpired is computed only for expiring keys, so a valid non-expiring key
					// reports it as false.
					keyData.IsExpiring = IsDataExpiring(keyData.ShipDay);
					if (keyData.IsExpiring)
					{
						keyData.IsExpired = IsDataExpired(keyData.ShipDay);
						if (keyData.IsExpired)
						{
							keyData.SetExpiredTraitData();
						}
					}
				}
			}
			else
			{
				keyData.IsValid = false;
				Disable(ref keyData);
			}

			return keyData;
		}

		private static void Clear(ref KeyData keyData)
		{
			for (var i = 0; i < keyData.TraitData.Length; i++)
			{
				keyData.TraitData[i] = 0;
			}
		}

		/// <summary>
		/// ShipDay 3 lacks the 0x8000 bit, so a disabled key never counts as expiring and
		/// FeatureKeyInfo reports no encoded expiry for it.
		/// </summary>
		private static void Disable(ref KeyData keyData)
		{
			keyData.IsExpired = false;
			keyData.IsValid = false;

			//expired key is 2, unlicenced key is 3
			keyData.ShipDay = 3; 

			Clear(ref keyData);
		}

		private static void SetCrc(IEnumerable<char> fkChars, ref KeyData keyData)
		{
			// Parse Chars to get the Subject CRC of the Key.
			var valueStr = new StringBuilder();

			fkChars.ToList()
				   .ForEach(ch => valueStr.Append(ch));

			ushort parsedValue;

			if (ushort.TryParse(valueStr.ToString()
										, NumberStyles.HexNumber
										, CultureInfo.InvariantCulture
										, out parsedValue)
				)
			{
				keyData.Crc = parsedValue;
			}
		}

		private static void SetShipDay(IEnumerable<char> fkChars, ref KeyData keyData)
		{
			// Parse Chars into ShipDay of the Feature Key.
			var result = new StringBuilder();

			fkChars.ToList()
				   .ForEach(ch => result.Append(ch));

			ushort parsedValue;

			if (ushort.TryParse(result.ToString()
									   , NumberStyles.HexNumber
									   , CultureInfo.InvariantCulture
									   , out parsedValue)
				)
			{
				keyData.ShipDay = parsedValue;
			}
		}

		private static void SetTraitData(IEnumerable<char> traitData, ref KeyData keyData)
		{
			// Parse out each byte.
			const int traitDataSection = 2;

			// The index steps by two (0, 2, … 10) to fill bytes 0 to 5; a pair such as "A5" parses
			// to 0xA5, and two hex digits always fit a byte.
			for (var i = 0; i < traitData.Count(); i += traitDataSection)
			{
				var value = new StringBuilder(traitDataSection);

				traitData.Skip(i)
						 .Take(traitDataSection)
						 .ToList()
						 .ForEach(ch => value.Append(ch));

				ushort parsedValue;

				if (ushort.TryParse(value.ToString()
											  , NumberStyles.HexNumber
											  , CultureInfo.InvariantCulture
											  , out parsedValue)
				)
				{
					keyData.TraitData[(i/traitDataSection)] = (byte) parsedValue;
				}
			}
		}

		/// <summary>
		/// Only the import and device bits are cleared here; every other trait bit survives expiry.
		/// </summary>
		private void SetExpiredTraitData()
		{
			DisableTrait(0, 0x01); // cb0ImportEnabled
			DisableTrait(1, 0x80); // uw0DeviceTrueCPR
			DisableTrait(1, 0x10); // uw0DeviceLp12
			DisableTrait(1, 0x04); // uw0DeviceLp500
			DisableTrait(1, 0x20); // uw0DeviceLpCpr2
			DisableTrait(2, 0x10); // uw0DeviceLp1000
			DisableTrait(2, 0x01); // uw0DeviceLp20
			DisableTrait(5, 0x10); // cb5LpCrp
		}

		private void DisableTrait(int traitByteIdx, byte trait)
		{
			// ANDs with the inverted mask, so only that bit drops, and clearing a bit that is
			// already clear changes nothing.
			TraitData[traitByteIdx] &= (byte)~trait;
		}

		private static bool IsDataExpiring(ushort shipDay)
		{
			// Check to see if Expiring License Bit is set. 
			const ushort expiringLicense = 0x8000;

			return ((shipDay & expiringLicense) != 0);
		}

		/// <summary>
		/// Example: ShipDay 0xCA38 has the flag bit set, leaving 0x4A38 = 19000 days, or
		/// 1,641,600,000 seconds; the key counts as expired once the current time is past that many
		/// seconds after the epoch.
		/// </summary>
		private static bool IsDataExpired(ushort shipDay)
		{
			// Base Date for all FK Key Calculations.
			var epoch2000 = new DateTime(1970, 1, 1);

			// Calculate the number of seconds since the epoch.
			var julianSeconds = System.Convert.ToInt64((DateTime.Now - epoch2000).TotalSeconds);

			// Clear the Expired License flag bit, while we are doing this comparison. 
			const ushort noExpLicense = 0x7FFF;

			// get target julian date 
			var numSeconds = (shipDay & noExpLicense)*SecondsPerDay;

			// shipDay value is expired date
			// shipDay is value is #Days since Jan 1, 1970
			return (julianSeconds > numSeconds);
		}

		#endregion
	}
}
