namespace TinyIoC
{
    /// <summary>
    /// Resolution actions for when a type is requested that has not been registered.
    /// </summary>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// The container will attempt to resolve the unregistered type and all of its dependencies.
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// The container will fail to resolve the type.
        /// </summary>
        Fail,

        /// <summary>
        /// The container will only attempt to resolve the type if it is a generic type. 
        /// </summary>
        GenericsOnly
    }

    /// <summary>
    /// Resolution actions for when a named type is requested but not found.
    /// </summary>
    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Fallback to attempt unnamed resolution on an implementation.
        /// </summary>
        AttemptUnnamedResolution,

        /// <summary>
        /// Fail resolution.
        /// </summary>
        Fail
    }

    /// <summary>
    /// Options for duplicate registration actions.
    /// </summary>
    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// Registration should add the implementation to the dictionary as a new item.
        /// 
        /// <para>
        ///     The service will be resolved on an attempt to resolve by name.
        /// </para>
        /// </summary>
        RegisterSingle,

        /// <summary>
        /// Registration should allow multiple implementations.
        /// 
        /// <para>
        ///     The service will be resolved on an attempt to resolve by name, however, is the resolution is unnamed and there are
        ///     multiple implementations of the service then all implementations will be returned instead of a non-specific single type.
        /// </para>
        /// </summary>
        RegisterMultiple,

        /// <summary>
        /// Registration should fail if an implementation has already been registered.
        /// </summary>
        Fail
    }
}
