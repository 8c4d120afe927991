using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.Common.Presentation.Core;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
    /// <summary>
    /// Popup window that covers any concurrent synchronous (non-native)
    /// operation or an operation that must be performed without traversing
    /// to another Step and operate on a Case (e.g. Merge).
    /// </summary>
    public abstract class NonCancellableBlockingOperationViewModelBase
        : BlockingOperationViewModel
    {
        #region Constructors

        /// <summary>
        /// Adds no members. Derived classes get the state, logging and close handling of
        /// BlockingOperationViewModel, but no CancelCommand or progress properties.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Indeed big class, but when look at the contents the complexity is pretty low.")]
        protected NonCancellableBlockingOperationViewModelBase(IRootContext rootContext, string operationLabel)
            : base(rootContext, operationLabel)
        {
        }

        #endregion // Constructors
    }
}
