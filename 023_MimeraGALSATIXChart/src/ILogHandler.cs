#region Using directives

using System;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This interface represents methods and events for class that can be accepted by IntelliChart as Logger handle .
    /// </summary>
    public interface ILogHandler
    {
        #region Method(s)

        /// <summary>
        /// This method is used to create a new logger object 
        /// </summary>
        /// <param name="type">The type for which Log are required.</param>
        /// <returns>An object implementing ILogger.</returns>
        ILogger GetLogger(Type type);

        /// <summary>
        /// This method is used to create a new logger object 
        /// </summary>
        /// <param name="name">The name for which Log are required.</param>
        /// <returns>An object implementing ILogger.</returns>
        ILogger GetLogger(string name);

        #endregion
    }
}
