/*
 * Holds a fixed warning text plus a hidden flag that can be toggled, but only for messages created
 * as hideable. When a UIPropertyBag is supplied, the constructor binds this instance to it, and
 * IsHidden carries the attribute that marks it for that binding.
 */
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels
{
    public class WarningMessageViewModel : ViewModelLight
    {
        private readonly string _message;
        private readonly bool _canHide;
        private bool _isHidden;

        public WarningMessageViewModel(string message, bool canHide, UIPropertyBag uiSettings)
        {
            // Rejecting null here means Message never returns null.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            _message = message;
            _canHide = canHide;

            // A null bag simply skips binding; the two-argument constructor relies on this by
            // always passing null.
            if (uiSettings != null) { uiSettings.Bind(this, true); }
        }

        public WarningMessageViewModel(string message, bool canHide) : this(message, canHide, null) { }

        public string Message
        {
            get { return _message; }
        }

        public bool CanHide
        {
            get { return _canHide; }
        }

        // Whether this warning message is hidden

        [BoundWithUIPropertyBag]
        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                // Make sure we aren't trying to change an unhideable warning message

                if (!_canHide)
                {
                    if (value)
                    {
                        throw new InvalidOperationException();
                    }
                }

                // Set the value

                ChangeValueProperty("IsHidden", ref _isHidden, value);
            }
        }
    }
}
