/*
 * Abstract base view model for one case presentation, built around a case data accessor that must
 * be supplied at construction. It exposes three bindable values: a validation flag that
 * ValidateUserInput returns by default, a visibility flag and a status bar item collection.
 * Derived classes change these only through protected setters, which pass the property name and
 * backing field to the base ChangeValueProperty or ChangeRefProperty helpers. ApplyChanges is an
 * empty hook for derived classes to override.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.StatusBar;
using ObroRo.CodeStatDataModel.Entities;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    public abstract class CasePresentationViewModel : LazyLoadableChildAsyncViewModel, ISupportsUserInputValidation, INotifyPropertyChanged, IStatusBarItemsSource
    {
        #region Fields

        private readonly CaseDataAccessor _caseAccessor;
        /// <summary>
        /// Starts true, so a derived view that never validates reports valid input.
        /// </summary>
        private bool _lastValidationResult = true;
        private bool _isVisible = true;
        /// <summary>
        /// Stays null until a derived class assigns a collection through the protected setter.
        /// </summary>
        private ReadOnlyObservableCollection<StatusBarItemViewModel> _statusBarItems;

        #endregion

        #region Constructor
        protected CasePresentationViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor)
            : base(rootContext)
        {
            // Rejecting null here means CaseAccessor can be used by derived classes without a null
            // check.
            if (caseAccessor == null)
            {
                throw new ArgumentNullException("caseAccessor");
            }

            _caseAccessor = caseAccessor;
        }
        #endregion

        #region Properties
        public CaseDataAccessor CaseAccessor { get { return _caseAccessor; } }
        
        #endregion

        #region ISupportsUserInputValidation Implementation

        /// <summary>
        /// Returns the cached LastValidationResult rather than re-checking anything, so a derived
        /// class must either keep that flag current or override this method.
        /// </summary>
        public virtual bool ValidateUserInput()
        {
            return LastValidationResult;
        }

        public virtual void ApplyChanges()
        { }

        public bool LastValidationResult
        {
            get { return _lastValidationResult; }
            // The string passed to ChangeValueProperty must match the property name for bindings
            // to pick up the change.
            protected set { ChangeValueProperty("LastValidationResult", ref _lastValidationResult, value); }
        }

        #endregion

        #region Public Properties

        public bool IsVisible 
        { 
            get { return _isVisible; } 
            protected set
            { 
                ChangeValueProperty("IsVisible", ref _isVisible, value); 
            } 
        }

        #endregion

        #region IStatusBarItemsSource Implementation

        public ReadOnlyObservableCollection<StatusBarItemViewModel> StatusBarItems
        {
            get { return _statusBarItems; }
            protected set { ChangeRefProperty("StatusBarItems", ref _statusBarItems, value); }
        }

        #endregion
    }
}
