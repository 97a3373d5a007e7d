namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;

    /// <summary>
    /// Represents an object that can create <see cref="Exception"/> objects specific to its own type.
    /// </summary>
    internal interface IExceptionFactory
    {
        /// <summary>
        /// Creates an <see cref="Exception"/> for the <c>this</c> object (puts source file, line number etc.)
        /// </summary>
        /// <param name="message">The message to override what ever the parsing context generated</param>
        /// <returns>
        /// The new <see cref="System.IO.FileFormatException"/> to be thrown that points out line number
        /// and source file where the exception occurred along with the specified <paramref name="message"/>
        /// </returns>
        Exception CreateException(string message);
    }
}
