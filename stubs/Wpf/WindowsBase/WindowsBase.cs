// Stand-in for the WPF assembly WindowsBase, for test runs under Mono (which has no WPF, and whose
// own WindowsBase lacks Dispatcher.Invoke(Action)): the dispatcher members SymeMex.UI.MessageBox
// names, running each action at once.
namespace System.Windows.Threading
{
    public enum DispatcherPriority
    {
        Normal = 9
    }

    public class Dispatcher
    {
        public void Invoke(Action callback)
        {
            callback();
        }

        public object Invoke(DispatcherPriority priority, Delegate method)
        {
            return method.DynamicInvoke();
        }
    }

    public class DispatcherObject
    {
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}
