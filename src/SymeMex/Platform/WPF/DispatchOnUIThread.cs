using System;
using System.Windows;
using SolvaTix;

namespace SymeMex.Platform.WPF
{
    /// <summary>
    /// Runs work on the WPF dispatcher of the application.
    /// </summary>
    public class DispatchOnUIThread : IDispatchOnUIThread
    {
        public void Invoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
