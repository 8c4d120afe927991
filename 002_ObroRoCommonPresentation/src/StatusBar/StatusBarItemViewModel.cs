/*
 * Status bar entry whose tooltip is not stored text but is rebuilt by a caller-supplied function
 * from the item itself, first at construction and again whenever Value changes.
 */
using System;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.Common.Presentation.StatusBar
{
    public class StatusBarItemViewModel : ViewModelBase
    {
        private string _value;
        private string _toolTip;
        private readonly Func<StatusBarItemViewModel, string> _toolTipBuilder;

        /// <summary>
        /// A null name or value becomes an empty string, and a null builder throws at once.
        /// </summary>
        public StatusBarItemViewModel(string name, string value, Func<StatusBarItemViewModel, string> toolTipBuilder) : base(name ?? string.Empty)
        {
            if (toolTipBuilder == null) throw new ArgumentNullException("toolTipBuilder");

            _value = value ?? string.Empty;
            _toolTipBuilder = toolTipBuilder;
            // Runs after _value is assigned so the builder already sees the initial Value.
            _toolTip = toolTipBuilder.Invoke(this);
        }

        public StatusBarItemViewModel(string name, Func<StatusBarItemViewModel, string> toolTipBuilder) : this(name, string.Empty, toolTipBuilder)
        {
        }

        public string Value
        {
            get { return _value; }
            set
            {
                // The tooltip is rebuilt only when ChangeRefProperty reports a change, so setting
                // the same string twice calls the builder once.
                if (ChangeRefProperty("Value", ref _value, value))
                {
                    ToolTip = _toolTipBuilder.Invoke(this);
                }
            }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            protected set { ChangeRefProperty("ToolTip", ref _toolTip, value); }
        }
    }
}
