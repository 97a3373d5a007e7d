/*
 * Signals an entity version number with no matching parser or converter, keeping that number in
 * Version.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters
{
    public class VersionNotSupportedException : Exception
    {
        public int Version { get; }

        public VersionNotSupportedException(int version) : base($"Version not supported : {version}")
        {
            Version = version;
        }
    }
}
