// Stand-in for the WPF dispatcher behind SolvaTix.IDispatchOnUIThread (WPF does not run here):
// there is no UI thread, so the action runs at once on the calling thread.
using System;
using SolvaTix;

namespace SymeMex.Stubs
{
    public class DispatchOnUIThread : IDispatchOnUIThread
    {
        public void Invoke(Action action)
        {
            action();
        }
    }
}
