/*
 * Provides a capture adder whose one method always throws, for use where adding a Capture command
 * must never happen.
 */
using System;

using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// Will throw an exception if used
    /// </summary>
    public class NullCaptureAdder : FlowCellUpdater.ICaptureAdder
    {
        /// <summary>
        /// Never returns a command: commandId is ignored and every call fails with
        /// InvalidOperationException.
        /// </summary>
        public BaseCommand AddCopyOfCaptureAndClearPartially( Guid commandId )
        {
            throw new InvalidOperationException( "The expansion from 1 to 2 flow cells when converting the method from 1K to 8K shall not involve that Capture commands are added." );
        }
    }
}
