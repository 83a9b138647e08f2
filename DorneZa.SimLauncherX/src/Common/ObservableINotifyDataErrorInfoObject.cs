using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DorneZa.SimLauncherX.Common
{
  /// <summary>
  /// View model base that implemenets <see cref="INotifyDataErrorInfo"/> to provide asynchronous validation capabilities.
  /// </summary>
  public class ObservableINotifyDataErrorInfoObject : ObservableObject, INotifyDataErrorInfo
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// SetErrors, ClearErrors and the reads in GetErrors and HasErrors all take errorsLock, so the
    /// dictionary is never changed while another of them runs.
    /// </summary>
    private object errorsLock = new object();

    /// <summary>
    /// Error container
    /// </summary>
    protected Dictionary<string, List<string>> errorsByProperty = new Dictionary<string, List<string>>();

    /// <summary>
    /// Gets the errors.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>Returns a collection of messages for a specific property</returns>
    public IEnumerable GetErrors(string propertyName = null)
    {
      List<string> propertyErrors = new List<string>();

      lock (errorsLock)
      {
        // A null or empty name asks for object-level errors, so all messages are flattened as
        // "Property: message".
        if (String.IsNullOrEmpty(propertyName))
        {
          if (this.HasErrors)
          {
            foreach (var propertyErrorList in errorsByProperty)
            {
              foreach (var message in propertyErrorList.Value)
              {
                propertyErrors.Add(propertyErrorList.Key + ": " + message);
              }
            }
          }

          return propertyErrors;
        }

        if (errorsByProperty.ContainsKey(propertyName))
        {
          // The stored list itself is returned, so a caller that changes it changes the tracked
          // errors too.
          return errorsByProperty[propertyName];
        }
        else
        {
          return propertyErrors;
        }
      }
    }

    /// <summary>
    /// Gets the all errors messages.
    /// </summary>
    /// <returns>Returns a string with all the errors</returns>
    public string GetAllErrors()
    {
      // The cast holds because the null-name branch of GetErrors always returns a List<string>.
      return string.Join("\n", this.GetErrors(null) as List<string>);
    }

    /// <summary>
    /// Gets a value indicating whether this instance has errors.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
    /// </value>
    public bool HasErrors
    {
      get
      {
        lock (errorsLock)
        {
          return errorsByProperty.Any();
        }
      }
    }

    /// <summary>
    /// Occurs when the validation errors have changed for a property or for the entire object.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Sets the errors asynchronous.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="propertyErrors">The property errors.</param>
    public void SetErrors(string propertyName, List<string> propertyErrors)
    {
      if (errorsByProperty == null || String.IsNullOrWhiteSpace(propertyName))
      {
        return;
      }

      try
      {
        lock (errorsLock)
        {
          // Removing first and adding only a non-empty list means an empty or null list clears the
          // property.
          errorsByProperty.Remove(propertyName);

          if (propertyErrors != null && propertyErrors.Any())
          {
            // The caller's list is kept as given, not copied.
            errorsByProperty.Add(propertyName, propertyErrors);
          }

          if (ErrorsChanged != null)
          {
            // The event is raised on the UI thread because bound controls react to it; invoking it
            // the same way from a worker could throw.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
              ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            });
          }
        }
      }
      catch (Exception exception)
      {
        logger.Trace(string.Format("Error setting errors for propertyName {0}", propertyName), exception);
      }
    }

    /// <summary>
    /// Clears the errors.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected void ClearErrors(string propertyName = null)
    {
      try
      {
        lock (errorsLock)
        {
          // A blank name clears every property, and the event then goes out with that same blank
          // name, which tells bindings the whole object changed.
          if (String.IsNullOrWhiteSpace(propertyName))
          {
            errorsByProperty.Clear();
          }
          else
          {
            errorsByProperty.Remove(propertyName);
          }

          if (ErrorsChanged != null)
          {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
              ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            });
          }
        }
      }
      catch (Exception exception)
      {
        if (!String.IsNullOrWhiteSpace(propertyName))
        {
          logger.Trace(string.Format("Error cleareing errors for propertyName {0}", propertyName), exception);
        }
        else
        {
          logger.Trace("Error setting errors", exception);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged" /> event for all properties.
    /// </summary>
    public void RefreshBindings()
    {
      // An empty property name tells WPF bindings that every property on the object changed.
      this.RaisePropertyChanged(string.Empty);
    }
  }
}
