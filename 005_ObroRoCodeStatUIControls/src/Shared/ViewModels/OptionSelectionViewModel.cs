/*
 * A non-blocking popup listing options, where picking any option ends the choice. An option's
 * Selected event deactivates the popup, and deactivation sets CanSelect false on every option.
 * Options added later take CanSelect from the current IsActive, and removed options are
 * unsubscribed.
 */
using System;
using System.Collections.Specialized;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public class OptionSelectionViewModel : NonBlockingPopupViewModel
    {
        readonly ObservableCollectionEx<OptionSelectionOptionViewModel> _options;

        public OptionSelectionViewModel(IRootContext rootContext, string displayName)
            : base(rootContext)
        {
            DisplayName = displayName;
            _options = new ObservableCollectionEx<OptionSelectionOptionViewModel>();
            _options.CollectionChanged += Options_OnCollectionChanged;
            _options.CollectionReset += Options_OnCollectionReset;
        }

        /// <summary>
        /// Keeps event subscriptions matched to membership, so a removed option can no longer
        /// deactivate the popup.
        /// </summary>
        void Options_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (OptionSelectionOptionViewModel option in e.OldItems)
                    option.Selected -= OptionSelected;
            }
            if (e.NewItems != null)
            {
                foreach (OptionSelectionOptionViewModel option in e.NewItems)
                {
                    option.CanSelect = IsActive;
                    option.Selected += OptionSelected;
                }
            }
        }

        void Options_OnCollectionReset(object sender, CollectionResetEventArgs e)
        {
            // A reset is passed on as a Replace carrying its new and old items, so one handler
            // covers both kinds of change.
            Options_OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems));
        }

        void OptionSelected(object sender, EventArgs e)
        {
            IsActive = false;
        }

        public System.Collections.ObjectModel.ObservableCollection<OptionSelectionOptionViewModel> Options
        {
            get
            {
                return _options;
            }
        }

        /// <summary>
        /// Updates every option before the base handles the change.
        /// </summary>
        protected override void OnIsActiveChanged(bool newValue)
        {
            foreach (OptionSelectionOptionViewModel option in _options)
                option.CanSelect = newValue;

            base.OnIsActiveChanged(newValue);
        }
    }
}
