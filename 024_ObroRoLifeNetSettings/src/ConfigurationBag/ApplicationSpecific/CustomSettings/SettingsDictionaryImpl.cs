/*
 * Exposes one registry branch as a typed key/value dictionary that can also hold nested
 * dictionaries. Get methods look up a setting of the matching type and key and return the caller's
 * default when none is found. Put methods update that setting, or create and register a new one
 * that carries this dictionary's encryption flag. Save and Reload first pass the same call to
 * every child dictionary and only then handle this level. Reload rebuilds this level's settings
 * from the values stored in the branch, choosing each setting's type from the value's registry
 * kind.
 */
using System;
using Microsoft.Win32;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.CustomSettings
{
	internal class SettingsDictionaryImpl : SettingsBag, ISettingsDictionary1
	{
		/// <summary>
		/// Child dictionaries, created in the constructor with this instance as their parent; Save
		/// and Reload walk them before this level.
		/// </summary>
		private SettingsDictionariesImpl _childStorages;

		/// <summary>
		/// The branch is the location with the name appended by ComposePath, so each nested level
		/// adds one path segment below its parent.
		/// </summary>
		internal SettingsDictionaryImpl(SettingsBag owner, SettingsDictionaryImpl parentStorage, string name, RootKeys rootKey, string location, bool isEncrypted = false)
			: base(owner, rootKey, RegistryBranchProvider.ComposePath(location, name))
		{
			IsEncrypted = isEncrypted;
			Parent = parentStorage;
			Name = name;
			_childStorages = new SettingsDictionariesImpl(this);
		}

		public bool GetBooleanValue(string key, bool defaultValue)
		{
			var setting = Find<BooleanSetting>(it => it.Key == key);
			return setting == null ? defaultValue : setting.BooleanValue;
		}

		public DateTime GetDateValue(string key, DateTime defaultValue)
		{
			var setting = Find<DateTimeSetting>(it => it.Key == key);
			return setting == null ? defaultValue : setting.DateTimeValue;
		}

		public int GetLongValue(string key, int defaultValue)
		{
			var setting = Find<DWordSetting>(it => it.Key == key);
			return setting == null ? defaultValue : setting.DWordValue;
		}

		public string GetStringValue(string key, string defaultValue)
		{
			var setting = Find<StringSetting>(it => it.Key == key);
			return setting == null ? defaultValue : setting.StringValue;
		}

		public void PutBooleanValue(string key, bool newVal)
		{
			var setting = Find<BooleanSetting>(it => it.Key == key);
			// When Find returns nothing, a setting is built with no default and this dictionary's
			// IsEncrypted flag, given the value and added to the bag; otherwise only the existing
			// setting's value changes.
			if (setting == null)
				AddSettingToBag(new BooleanSetting(this, key, null, IsEncrypted) { Value = newVal });
			else
				setting.Value = newVal;
		}

		public void PutDateValue(string key, DateTime newVal)
		{
			var setting = Find<DateTimeSetting>(it => it.Key == key);
			if (setting == null)
				AddSettingToBag(new DateTimeSetting(this, key, null, IsEncrypted) { Value = newVal });
			else
				setting.Value = newVal;
		}

		public void PutLongValue(string key, int newVal)
		{
			var setting = Find<DWordSetting>(it => it.Key == key);
			if (setting == null)
				AddSettingToBag(new DWordSetting(this, key, null, IsEncrypted) { Value = newVal });
			else
				setting.Value = newVal;
		}

		public void PutStringValue(string key, string newVal)
		{
			var setting = Find<StringSetting>(it => it.Key == key);
			if (setting == null)
				AddSettingToBag(new StringSetting(this, key, null, IsEncrypted) { Value = newVal });
			else
				setting.Value = newVal;
		}

		public override void Save()
		{
			// Children are saved before the base class writes this level's own values.
			DoAction(storage => storage.Save());
			base.Save();
		}

		public override void Reload()
		{
			DoAction(storage => storage.Reload());
			// Value names are listed first; the bag is then cleared and one setting is added for
			// each listed value whose kind is handled below.
			var valueNames = RegistryHelper.ListValues(RootKey, RegistryBranch);
			ClearSettingBag(this);
			foreach (var valueName in valueNames)
			{
				var valueType = RegistryHelper.GetValueKind(RootKey, RegistryBranch, valueName);
				var value = RegistryHelper.ReadValue(RootKey, RegistryBranch, valueName);
				switch (valueType)
				{
					case RegistryValueKind.DWord:
						AddSettingToBag(new DWordSetting(this, valueName, null, IsEncrypted) { Value = value });
						break;
					case RegistryValueKind.String:
						bool logicValue;
						// A string value that parses as a Boolean, such as "True", becomes a
						// BooleanSetting; any other text, such as "yes", stays a StringSetting.
						if (Boolean.TryParse(value as string, out logicValue))
						{
							AddSettingToBag(new BooleanSetting(this, valueName, logicValue, null, IsEncrypted));
						}
						else
						{
							AddSettingToBag(new StringSetting(this, valueName, value.ToString(), null, IsEncrypted));
						}
						break;
					case RegistryValueKind.QWord:
						// The 64-bit value's bits are reinterpreted as a double and read as an OLE
						// Automation date; kinds other than DWord, String and QWord match no case
						// and are not added.
						var dateTimeOa = BitConverter.Int64BitsToDouble((long)value);
						var netDatetime = DateTime.FromOADate(dateTimeOa);
						AddSettingToBag(new DateTimeSetting(this, valueName, netDatetime, null, IsEncrypted));
						break;
				}
			}
		}

		private void DoAction(Action<SettingsBag> action)
		{
			foreach (SettingsBag storage in _childStorages)
			{
				action(storage);
			}
		}

        public ISettingsDictionaries Items
        {
            get
            {
                // Returns the collection made in the constructor; a new one is created only when
                // the field is null.
                return _childStorages ?? (_childStorages = new SettingsDictionariesImpl(this));
            }
        }

        public string Name
        {
            get;
            private set;
        }

        public ISettingsDictionary1 Parent
        {
            get;
            private set;
        }

        public bool IsEncrypted
        {
            get;
            private set;
        }
    }
}
