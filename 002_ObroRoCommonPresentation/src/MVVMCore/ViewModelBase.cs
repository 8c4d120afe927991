#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.EventArgs;
using System.Windows.Input;
using System.Windows;
using System.Windows.Forms;
#endregion

namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    ///     Base class for all ViewModel classes in the application.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo, IDisposable, INotifyDisposed
    {
        #region Fields
        bool _isDisposed;
        string _displayName;
        /// <summary>
        /// Starts as null, so Error returns null until it is first set. IsErrorEmpty is true for
        /// both null and empty.
        /// </summary>
        string _error;

        /// <summary>
        /// Maps a base property name to the names of the properties declared as depending on it,
        /// e.g. "Error" -&gt; ["IsErrorEmpty"].
        /// </summary>
        Dictionary<string, string[]> _propertyDependenciesGraph;
        #endregion

        #region Constructor/Destroctor
        protected ViewModelBase(string displayName)
        {
            // GetType() returns the runtime derived type, so the graph covers subclass properties
            // even though it is built in the base constructor. NotifyPropertyChanged looks up this
            // dictionary, so a setter that runs before it is built would hit a null field.
            BuildPropertyDependenciesGraph();  // this must be called before the below property setters are called
            // Written straight to the field, so construction raises no PropertyChanged. A null
            // name becomes empty.
            _displayName = displayName ?? String.Empty;
        }

        protected ViewModelBase()
            : this(String.Empty)
        {
        }
        #endregion // Constructor/Destroctor
        #region Disposing Members

        /// <remarks>
        /// Note that this member is marked as sealed to prevent a subclass from
        /// overriding it. This is because the Dispose(bool) method should now be
        /// used by subclasses as the way that system resources are cleaned up.
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, any finalizer a subclass declares is not run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Raised when this object is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        ///     Call this method to raise the event "Disposed".
        /// </summary>
        void InvokeDisposed()
        {
            // Copying to a local keeps the null check and the call on the same delegate if a
            // subscriber detaches in between.
            var handler = Disposed;
            if (handler != null)
                handler(this, System.EventArgs.Empty);
        }

        /// <summary>
        ///     Has this object been disposed ?
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed; }
            private set { ChangeValueProperty<bool>("IsDisposed", ref _isDisposed, value); }
        }

        /// <summary>
        ///     Allows subclasses to put in code for cleaning up system resources.
        /// </summary>
        /// <param name="disposing">
        ///     Although not used in this particular override, the signature of this method
        ///     should be used by subclasses in case they need to clean up managed and
        ///     unmanaged system resources. When true, signifies that the code was accessed
        ///     via a call to Dispose() and the garbage collector should not call the
        ///     subclass's finalizer.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing, so Disposed is raised at most once.
            if (!IsDisposed)
            {
                // Set before Disposed is raised, so handlers already see IsDisposed true. This
                // also raises PropertyChanged for IsDisposed.
                IsDisposed = true;
                // With false only the flag is set and Disposed is not raised.
                if (disposing)
                    InvokeDisposed();
            }
        }
        #endregion // Disposing Members

        #region Error Handling(User Defined Exceptions)
        /// <summary>
        /// Error Handling.
        /// </summary>
        /// <param name="error">Exception Object.</param>
        /// <param name="textToShow">Text to show in Status Bar.</param>
        public void ProcessException(Exception error, string textToShow = null)
        {
            try
            {
                // Logging comes first, so the error is recorded even if showing the status fails.
                ApplicationWideServices
                    .Lookup<IEventLoggingService>()
                    .EventLogger
                    .LogError(error);
                String messageToShow = textToShow;
                // Null or empty text falls back to a short message built from the exception.
                if (String.IsNullOrEmpty(messageToShow))
                {
                    messageToShow = AppEventLogger.GetShortExceptionMessage(error);
                }

                OnStatusDisplay(new StatusEventArgs(messageToShow, MessageBoxImage.Error));
            }
            catch (Exception error2)
            {
                // Reached when the logger lookup, the logging or the status display throws. The
                // message then carries the full text of both exceptions. Anything thrown by this
                // second display is not caught here.
                OnStatusDisplay(new StatusEventArgs(error + Environment.NewLine + error2, MessageBoxImage.Error));
            }
        }

        /// <summary>
        /// User Defined Exception handling in ViewModel
        /// </summary>
        /// <param name="action">Delegate which contains piece of code for execution.</param>
        public void HandleExceptions(Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                // The exception is consumed here and the caller continues as if the action had
                // returned.
                ProcessException(error);
            }
        }

        /// <summary>
        /// Exception Handling by returning a value.
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="action">Delegate which contains piece of code for execution.</param>
        /// <returns></returns>
        public T HandleExceptions<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception error)
            {
                ProcessException(error);
                // default(T) is null for reference types and zero or false for value types, so
                // callers cannot tell a failure from a real default result.
                return default(T);
            }
        }

        #endregion  // Error Handling(User Defined Exceptions)

        #region Status Display Event
        /// <summary>
        /// Event used to display status messages in the UI.
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusDisplay;

        /// <summary>
        /// Safely calls the StatusDisplay Event.
        /// </summary>
        /// <param name="e">StatusEventArgs</param>
        public void OnStatusDisplay(StatusEventArgs e)
        {
            var handler = StatusDisplay;
            if (handler != null)
                handler(this, e);

            // The service shows the message unless a subscriber set Handled. A subscriber that
            // shows the message itself must set Handled, or the message appears twice.
            if (!e.Handled)
            {
                //Call DisplayStatus.
                IUserInteractionService userInteraction = ApplicationWideServices.Lookup<IUserInteractionService>();
                userInteraction.DisplayStatus(e.StatusMessage, e.StatusType);
            }
        }

        /// <summary>
        /// Safely calls the StatusDisplay Event.
        /// </summary>
        /// <param name="statusMessage">Text to display</param>
        /// <param name="statusType">Message type</param>
        public void OnStatusDisplay(string statusMessage, MessageBoxImage statusType=MessageBoxImage.Information)
        {
            var e = new StatusEventArgs(statusMessage, statusType);
            this.OnStatusDisplay(e);
        }
        #endregion

        #region Request Display Event
        /// <summary>
        /// Event for displaying Request messages.
        /// </summary>
        public event EventHandler<RequestEventArgs> RequestDisplay;

        /// <summary>
        /// Safely calls the RequestDisplay Event.
        /// </summary>
        /// <param name="e">RequestEventArgs</param>
        public void OnRequestDisplay(RequestEventArgs e)
        {
            var handler = RequestDisplay;
            if (handler != null)
                handler(this, e);

            if (!e.Handled)
            {
                //Call DisplayRequest().
                IUserInteractionService userInteraction = ApplicationWideServices.Lookup<IUserInteractionService>();
                // Result is filled in only on this path. A subscriber that sets Handled must also
                // set Result, or callers read MessageBoxResult.None.
                e.Result = userInteraction.DisplayRequest(e.RequestMessage, e.Buttons, e.Icon);
            }
        }

        /// <summary>
        /// Safely calls the StatusDisplay Event.
        /// </summary>
        /// <param name="requestMessage">Text to display</param>
        /// <param name="buttons">Buttons to display in the message box</param>
        /// <param name="icon">Icon to display</param>
        /// <returns>The result of the dialog</returns>
        public MessageBoxResult OnRequestDisplay(string requestMessage, 
            MessageBoxButton buttons = MessageBoxButton.YesNo,
            MessageBoxImage icon=MessageBoxImage.Question)
        {

            var e = new RequestEventArgs(requestMessage, buttons, icon);
            OnRequestDisplay(e);
            return e.Result;
        }
        #endregion

        #region SingleFileForOpenRequested Event
        /// <summary>
        /// Event for displaying OpenFileDialog dialog.
        /// </summary>
        public event EventHandler<SingleFileForOpenRequestedEventArgs> SingleFileForOpenRequested;

        /// <summary>
        /// Safely calls the SingleFileForOpenRequested Event.
        /// </summary>
        /// <param name="e">SingleFileForOpenRequestedEventArgs</param>
        public void OnSingleFileForOpenRequested(SingleFileForOpenRequestedEventArgs e)
        {
            var handler = SingleFileForOpenRequested;
            // Unlike the status and request events, any subscriber replaces the service here.
            // There is no Handled flag, so the subscriber must set Result or it stays null.
            if (handler != null)
                handler(this, e);
            else
            {
                IUserInteractionService fileBrowse = ApplicationWideServices.Lookup<IUserInteractionService>();
                e.Result = fileBrowse.RequestSingleFileForOpen(e.Filter,e.DereferenceLinks);
            }
        }
        #endregion // SingleFileForOpenRequested Event

        #region MultipleFilesForOpenRequested Event
        /// <summary>
        /// Event for displaying OpenFileDialog dialog.
        /// </summary>
        public event EventHandler<MultipleFilesForOpenRequestedEventArgs> MultipleFilesForOpenRequested;

        /// <summary>
        /// Safely calls the MultipleFilesForOpenRequested Event.
        /// </summary>
        /// <param name="e">MultipleFilesForOpenRequestedEventArgs</param>
        public void OnMultipleFilesForOpenRequested(MultipleFilesForOpenRequestedEventArgs e)
        {
            var handler = MultipleFilesForOpenRequested;
            // Same rule as the single-file request: any subscriber replaces the service and must
            // set Result itself.
            if (handler != null)
                handler(this, e);
            else
            {
                IUserInteractionService fileBrowse = ApplicationWideServices.Lookup<IUserInteractionService>();
                e.Result = fileBrowse.RequestMultipleFilesForOpen(e.Filter, e.DereferenceLinks);
            }
        }
        #endregion //MultipleFilesForOpenRequested Event

        #region FileForSaveRequested Event
        /// <summary>
        /// Event for displaying SaveFileDialog dialog.
        /// </summary>
        public event EventHandler<FileForSaveRequestedEventArgs> FileForSaveRequested;

        /// <summary>
        /// Safely calls the FileForSaveRequested Event.
        /// </summary>
        /// <param name="e">FileForSaveRequestedEventArgs</param>
        public void OnFileForSaveRequested(FileForSaveRequestedEventArgs e)
        {
            var handler = FileForSaveRequested;
            // Same rule: with a subscriber attached, the service is not asked and Result is
            // whatever the subscriber assigns.
            if (handler != null)
                handler(this, e);
            else
            {
                IUserInteractionService fileSave = ApplicationWideServices.Lookup<IUserInteractionService>();
                e.Result = fileSave.RequestFileForSave(e.Filter, e.DereferenceLinks,e.DefaultName);
            }
        }
        #endregion //FileForSaveRequested Event

        #region DisplayName
        /// <summary>
        /// Returns the user-friendly name of this object.
        /// </summary>
        public virtual string DisplayName
        {
            get { return _displayName; }
            // Goes through the string overload, so null is stored as empty.
            protected set { ChangeRefProperty("DisplayName", ref _displayName, value); }
        }
        #endregion // Display Name
        #region ApplicationName
        /// <summary>
        /// Returns the application name from the IApplicationNameService.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                // Looked up on every read. No change notification is ever raised for it.
                return ApplicationWideServices
                    .Lookup<IApplicationNameService>()
                    .ApplicationName;
            }
        }
        #endregion // ApplicationName

        #region Builds Property Dependency Graph if any property depends on another.
        /// <summary>
        /// Use Dependancy Attribute, if any Property depends on another.
        /// </summary>
        void BuildPropertyDependenciesGraph()
        {
            // Uses only the public instance properties of the runtime type. Each DependsOnProperty
            // attribute becomes an edge from the named base property to the property carrying it.
            // Example: IsErrorEmpty with DependsOnProperty("Error") yields "Error" ->
            // ["IsErrorEmpty"]. A property with two attributes appears under both base names.
            _propertyDependenciesGraph = GetType().GetProperties() // All Properties(Dependent & Dependency)
                .SelectMany(dependentProp => dependentProp.GetCustomAttributes(typeof(DependsOnPropertyAttribute), true).Cast<DependsOnPropertyAttribute>() //Dependant Property Collection
                  .Select(attribute => attribute.PropertyName),           // Iterating over the DependencyingPropertiesCollection
                    (dependentProp, basePropName) => new { dependentProp, basePropName }) //The Above 2 Statements join together like a join in SQL
                        .GroupBy(a => a.basePropName, a => a.dependentProp.Name) // a --> an Anonymoud Object, whose basePropName = a.basePropName, dependentProp = a.dependentProp.Name 
                        .Select(graphArc => new KeyValuePair<string, IGrouping<string, string>>(graphArc.Key, graphArc)) // Converting IEnumerable to KeyValue
                        .ToDictionary(pair => pair.Key, //Key -> the basePropName
                            pair => pair.Value.ToArray()); // Value -> the array of property names thats are dependent on base Property.
        }
        #endregion //Builds Property Dependency Graph if any property depends on another.
        #region Property Dependency Graph Verification

        /// <summary>
        /// Calls to this method are dropped from builds where DEBUG is not defined at the call
        /// site. It asserts that every key and dependent name in the graph resolves to a property
        /// of this instance, which catches misspelled attribute arguments.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyDependencyGraphPropertyNames()
        {
            var allPropNames = _propertyDependenciesGraph.Keys;
            var deps = _propertyDependenciesGraph.Values
                .SelectMany<string[],string>(values => values);

            // A name can appear more than once and is then simply checked again.
            var propNames = allPropNames.Concat(deps);

            foreach (var propName in propNames)
            {
                Trace.Assert(
                    TypeDescriptor.GetProperties(this)[propName] != null,
                    "ViewModelBase: A defined property dependency in GetPropertyDependenciesGraph()" +
                    " was not found." + propName);
            }
        }
        #endregion // Property Dependency Graph Verification

        #region NotifyPropertyChanged for Value and Reference properties
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// Represents a way for a property in a ViewModel object to notify the client (generally, the UI Controls) that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A fresh set for each top-level change means each name is raised at most once per change.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) { NotifyPropertyChanged(PropertyChanged, propertyName, new HashSet<string>()); }
        void NotifyPropertyChanged(PropertyChangedEventHandler handler, string propertyName, HashSet<string> alreadyNotifiedSet)
        {
            // Raise the event for the name of the property that has changed.
            if (handler == null)
                return;

            // CR 12529, 12548

            if (alreadyNotifiedSet.Contains(propertyName))
                return;

            // TAKE NOTE: only call Invoke once per property name!!

            handler(this, new PropertyChangedEventArgs(propertyName));

            // Recorded before the dependencies are visited, so cyclic declarations (A on B, B on
            // A) stop instead of recursing without end.
            alreadyNotifiedSet.Add(propertyName);

            string[] dependencies;
            // Follows chains: if C depends on B and B depends on A, a change to A raises A, then
            // B, then C.
            if (_propertyDependenciesGraph.TryGetValue(propertyName, out dependencies))
                foreach (string dependency in dependencies)
                    NotifyPropertyChanged(handler, dependency, alreadyNotifiedSet);
        }

        /// <summary>
        ///     Sets a value property and notifies its dependencies via the NotifyPropertyChanged method.
        /// </summary>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyName">The name of the property being set.</param>
        /// <param name="backingField">A reference to the field that backs the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <returns>true if the property's value changed and was set, otherwise false if the property's value did not change.</returns>
        protected bool ChangeValueProperty<TProperty>(string propertyName, ref TProperty backingField, TProperty newValue) where TProperty : struct
        {
            // Compared before writing, so setting the current value raises nothing and returns
            // false.
            if (backingField.Equals(newValue))
                return false;

            backingField = newValue;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        ///     Sets a string property and notifies its dependencies via the NotifyPropertyChanged method.
        /// </summary>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyName">The name of the property being set.</param>
        /// <param name="backingField">A reference to the field that backs the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <returns>true if the property's value changed and was set, otherwise false if the property's value did not change.</returns>
        protected bool ChangeRefProperty(string propertyName, ref string backingField, string newValue)
        {
            // Strings compare by value here, not by reference.
            if (backingField == newValue)
                return false;

            // Automatically set the null string to empty which gets rid of NullReferenceExceptions
            // and is very easy anyway to know when dealing with empty strings:
            backingField = newValue ?? String.Empty;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        ///     Sets a reference property and notifies its dependencies via the NotifyPropertyChanged method.
        /// </summary>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyName">The name of the property being set.</param>
        /// <param name="backingField">A reference to the field that backs the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <returns>true if the property's value changed and was set, otherwise false if the property's value did not change.</returns>
        protected bool ChangeRefProperty<TProperty>(string propertyName, ref TProperty backingField, TProperty newValue) where TProperty : class
        {
            // Compares identity, not equality. A different but equal object still notifies, and
            // changing the current instance in place does not.
            if (ReferenceEquals(backingField, newValue))
                return false;

            backingField = newValue;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        ///     Sets a nullable value property and notifies its dependencies via the NotifyPropertyChanged method.
        /// </summary>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyName">The name of the property being set.</param>
        /// <param name="backingField">A reference to the field that backs the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <returns>true if the property's value changed and was set, otherwise false if the property's value did not change.</returns>
        protected bool ChangeNullableProperty<TProperty>(string propertyName, ref TProperty? backingField, TProperty? newValue) where TProperty : struct
        {
            // Counts as unchanged when both hold equal values or both are null. A change between
            // null and a value always notifies.
            if (backingField != null && newValue != null && backingField.Value.Equals(newValue.Value))
                return false;
            if (backingField == null && newValue == null)
                return false;

            backingField = newValue;
            NotifyPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        ///     Sets a currently selected reference to a new value via a property and notifies its dependencies via the NotifyPropertyChanged method.
        /// </summary>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyName">The name of the property being set.</param>
        /// <param name="allowedValues">A collection of allowed values for this property backing field whose value is the currently selected item.</param>
        /// <param name="backingField">A reference to the field that backs the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <returns>true if the property's value changed and was set, otherwise false if the property's value did not change.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the new value cannot be found in the allowedValues.</exception>
        protected bool ChangeSelectedItemProperty<TProperty>(string propertyName, IEnumerable<TProperty> allowedValues, bool doNotSetToNull, ref TProperty backingField, TProperty newValue) where TProperty : class
        {
            // With doNotSetToNull, a null is ignored without error and the field keeps its value.
            // Otherwise null is accepted only if allowedValues itself contains null.
            if (doNotSetToNull && newValue == null)
                return false;
            // Membership is checked by reference, so an equal but distinct instance throws. A null
            // allowedValues throws ArgumentNullException from Any.
            if (!allowedValues.Any(t => ReferenceEquals(t, newValue)))
                throw new ArgumentOutOfRangeException();
            // An unchanged selection returns false without notifying.
            return ChangeRefProperty(propertyName, ref backingField, newValue);
        }
        #endregion // NotifyPropertyChanged for Value and Reference properties

        #region IDataErrorInfo Members
        /// <summary>
        ///     The method IDataErrorInfo.this[string columnName] is part of a mechanism for using Data Validation Errors within the MVVM framework.
        ///     The Indexer provides an indexed property for getting and setting values of the Error Info implementing class.
        /// </summary>
        public virtual string this[string columnName]
        {
            // An empty string reports no error for any column. Subclasses override this to
            // validate.
            get { return String.Empty; }
        }

        /// <summary>
        /// IDataErrorInfo General string error on the model object
        /// </summary>        
        public string Error
        {
            get { return _error; }
            // Setting Error also notifies IsErrorEmpty, through its DependsOnProperty attribute.
            protected set { ChangeRefProperty("Error", ref _error, value); }
        }

        // Notifies when Error Property changes.
        // This property uses the the Error property, and is notified when Error changes.
        [DependsOnProperty("Error")]
        public bool IsErrorEmpty
        {
            //Returns true if the Error Property is empty
            get { return String.IsNullOrEmpty(_error); }
        }
        #endregion // IDataErrorInfo Members

        #region Show About Box
        DelegateCommand _showAboutBoxCommand;
        /// <summary>
        /// Show the About box
        /// </summary>
        public ICommand ShowAboutBoxCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // instance. Failures from the About box go through ProcessException instead of
                // reaching the command source.
                return _showAboutBoxCommand ?? (_showAboutBoxCommand = new DelegateCommand(
                    () => HandleExceptions(() => ApplicationWideServices
                        .Lookup<IUserInteractionService>().ShowAboutBox())));
            }
        }
        #endregion // Show About Box
    }
}
