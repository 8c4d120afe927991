/*
 * Contracts for a root context that holds blocking popups, an async task manager,
 * exception-handling wrappers and a window close command. Popups are added through
 * EnqueueBlockingPopupViewModel and removed through RemoveBlockingPopupViewModel, and
 * HasBlockingPopupChanged carries bool values for HasBlockingPopup.
 */
using System;
using System.Windows.Input;
using ObroRo.Common.Presentation.Behaviors;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStat.Presentation.Core {
  public interface IBlockingPopup {
    void PopupActivated();
    string DisplayName { get; }
    bool TryClose();
    }

  public interface IRootContext  {
    event EventHandler<PropertyChangedEventArgs<bool>> HasBlockingPopupChanged;
    IBlockingPopup ActiveBlockingPopupViewModel { get; }

    void EnqueueBlockingPopupViewModel(IBlockingPopup popupViewModel);
    void RemoveBlockingPopupViewModel(IBlockingPopup popupViewModel);

    bool HasBlockingPopup { get; }

    AsyncTaskManager AsyncTaskManager { get; }

    void HandleExceptions(Action action);
    /// <summary>
    /// Generic form returns a value of the given function's result type T.
    /// </summary>
    T HandleExceptions<T>(Func<T> action);
    /// <summary>
    /// textToShow is optional and defaults to null.
    /// </summary>
    void ProcessException(Exception error, string textToShow = null);

    ICommand RequestWindowCloseCommand { get; }
    WindowCloseRequest WindowCloseRequest { get; }
    }
  }
