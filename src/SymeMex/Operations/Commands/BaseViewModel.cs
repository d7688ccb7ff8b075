using System;
using System.ComponentModel;
using System.Threading;

namespace SymeMex.Operations.Commands
{
    /// <summary>
    /// Base of the view models: change notification, event raising and the cancellation source of
    /// the model's background work.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public CancellationTokenSource TokenSource { get; set; } = new CancellationTokenSource();

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaiseEvent(EventHandler handler)
        {
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
