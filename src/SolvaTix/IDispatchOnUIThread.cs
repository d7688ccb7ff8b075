/*
 * Abstraction for running an Action on the user-interface thread.
 */
using System;

namespace SolvaTix
{
    public interface IDispatchOnUIThread
    {
        void Invoke(Action action);
    }
}
