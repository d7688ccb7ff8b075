/*
 * Defines one event-data type per web service operation, each a subclass of
 * AsyncCompletedEventArgs that adds no members and only forwards the error, the cancellation flag
 * and the caller's state to the base constructor. Every constructor is internal, so only code in
 * this assembly can create instances, and a handler reads everything it gets from the base Error,
 * Cancelled and UserState properties.
 */
namespace SymeMex.RalteRix
{
    // The event data that the delegates in WebServiceSurveysSoap.cs name. Nothing raises these
    // events, so they carry no result of their own.
    public class ValidateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// The base class keeps these as Error, Cancelled and UserState. A handler calling
        /// RaiseExceptionIfNecessary gets a set exception rethrown inside a
        /// TargetInvocationException, or an InvalidOperationException when cancelled is true and no
        /// exception is set.
        /// </summary>
        internal ValidateUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class ChangePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal ChangePasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetUserInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal GetUserInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetApplicationPathCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal GetApplicationPathCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetStreamServicePathCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal GetStreamServicePathCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetSyncServicePathCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// RalteRix.GetSyncServicePath returns a string, but this type has no Result property, so a
        /// handler for this event cannot read that URL from it.
        /// </summary>
        internal GetSyncServicePathCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetDataServicePathCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal GetDataServicePathCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetPasswordHelpTextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal GetPasswordHelpTextCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class CreateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal CreateUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class DeleteUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// A null exception with cancelled false describes a successful completion, and userState
        /// is whatever object the caller supplied to match the completion to its call.
        /// </summary>
        internal DeleteUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    public class SetPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal SetPasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
