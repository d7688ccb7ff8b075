using System;
using TinyIoC;

namespace SolvaTix
{
    /// <summary>
    /// Hands work to the IDispatchOnUIThread registered in TinyIoC, so it runs on the UI thread.
    /// </summary>
    public class DispatchAdapter
    {
        public static void Invoke(Action action)
        {
            TinyIoCContainer.Current.Resolve<IDispatchOnUIThread>().Invoke(action);
        }
    }
}
