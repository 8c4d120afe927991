/*
 * View model for a settings row that pairs a check box with a nullable parameter. The parameter
 * lives in a property of the holder and is read and written through reflection. The display text
 * is cut at the first "{0}": the head goes to the base class as the check box label, and the tail
 * becomes DisplayText2. Holder changes to that property are re-raised as ParamValue, and its
 * validation comes from the holder's indexer.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ObroRo.CSS.UI.Administration.Resources;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public abstract class CprViewSectionSettingParamNullableViewModel<T> : CprViewSectionSettingViewModel where T : struct
    {
        private const string DisplayTextParamMarker = "{0}";

        private readonly PropertyInfo _textProperty;
        private bool _isParamEnabled;
        public string DisplayText2 { get; private set; }

        public string ParamName { get; private set; }

      
        public T? ParamValue
        {
            get
            {
                return (T?)_textProperty.GetValue(Holder, null);
            }
            set
            {
                _textProperty.SetValue(Holder, value, null);
            }

        }

        public bool IsParamEnabled
        {
            get { return _isParamEnabled; }
            private set { ChangeValueProperty("IsParamEnabled", ref _isParamEnabled, value); }
        }

        protected CprViewSectionSettingParamNullableViewModel(CprViewSettingsViewModel holder, string checkName, string paramName, string displayText)
            : base(holder, checkName, GetDisplayTextHead(displayText))
        {
            ParamName = paramName;
            // The holder must expose a property with this name and exactly the type T?, for
            // example int? for the integer variant; otherwise construction throws
            // ArgumentException.
            _textProperty = holder.GetType().GetProperty(ParamName, typeof(T?));
            if (_textProperty == null)
                throw new ArgumentException("valueName");
            DisplayText2 = GetDisplayTextTail(displayText);
        }

        /// <summary>
        /// For "Keep {0} days" the head is "Keep " and the tail below is " days"; with no marker
        /// the whole text is the head and the tail is empty.
        /// </summary>
        private static string GetDisplayTextHead(string displayText)
        {
            int index = displayText.IndexOf(DisplayTextParamMarker);
            if (index < 0)
            {
                return displayText;
            }
            return displayText.Substring(0, index);
        }

        private static string GetDisplayTextTail(string displayText)
        {
            int index = displayText.IndexOf(DisplayTextParamMarker);
            if (index < 0)
            {
                return string.Empty;
            }
            return displayText.Substring(index + DisplayTextParamMarker.Length);
        }

        protected override void OnHolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnHolderPropertyChanged(sender, e);
            if(e.PropertyName == ParamName)
            {
                NotifyPropertyChanged("ParamValue");
            }
            // This is recomputed after every holder property change, whatever its name, so it
            // always equals IsChecked && IsEnabled.
            IsParamEnabled = IsChecked && IsEnabled;
        }

        public override string this[string propName]
        {
            get
            {
                if(propName == "ParamValue")
                {
                    // Errors for ParamValue are those the holder reports for its underlying
                    // property; other names fall through to the base indexer.
                    return Holder[this.ParamName];
                }
                return base[propName];
            }
        }
    }

    public class CprViewSectionSettingParamNullableIntegerViewModel : CprViewSectionSettingParamNullableViewModel<int>
    {
        public CprViewSectionSettingParamNullableIntegerViewModel(CprViewSettingsViewModel holder, string checkName, string paramName, string displayText)
            : base(holder, checkName, paramName, displayText)
        {
        }
    }
}
