/*
 * Describes a file format by its extension and description, and saves a framework element at a
 * given size to a stream.
 */
using System.IO;
using System.Windows;

using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    internal interface IFormatDescription
    {
        string Extension { get; }
        string Description { get; }
        void SaveToStream(FrameworkElement control, Size size, Stream stream);
    }
}
