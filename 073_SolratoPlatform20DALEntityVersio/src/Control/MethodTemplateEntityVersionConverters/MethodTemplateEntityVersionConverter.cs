/*
 * Reads stored method-template XML of any supported schema version, upgrades it step by step to
 * the current version-3 root, and writes current roots back to XML. The version is read from the
 * text, and the matching serializer parses it into an old or a current entity root. A switch then
 * chains the 1-to-2 and 2-to-3 converters through goto case until the current type is reached. The
 * detected version is kept in the instance field _version, so DeserializeXmlToEntity must run
 * before the private conversion on the same instance. The two-argument
 * ConvertVersionOfVersionedMethodTemplateRoot sets that field directly instead.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version1To2;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version2To3;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodTemplateEntityVersion.Version2;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters
{
    public sealed class MethodTemplateEntityVersionConverter
    {
        private int _version;

        /// <summary>
        /// Writes only the current root type; nothing here serializes an older schema.
        /// </summary>
        public static string GetVersionedMethodTemplateRootXmlFrom(Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot entity)
        {
            XmlSerializer<Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot> xmlSerializer =
                new XmlSerializer<Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot>();
            return xmlSerializer.ToXmlString(entity);
        }

        public Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot ConvertToVersionedMethodTemplateRootFrom(string versionedXmlContent)
        {
            // A null string yields an empty current root instead of an exception. The guard also
            // keeps null away from the StartsWith calls in ReadEntityVersionFromXml.
            if (versionedXmlContent == null)
            {
                return new Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot();
            }

            EntityRoot versionedEntityRoot = DeserializeXmlToEntity(versionedXmlContent);
            return ConvertVersionedMethodTemplateRoot(versionedEntityRoot);
        }

        public EntityRoot DeserializeXmlToEntity(string versionedXmlContent)
        {
            // Runs outside the try, so an exception from version detection is not turned into a
            // FormatException; a null argument fails here.
            _version = ReadEntityVersionFromXml(versionedXmlContent);

            try
            {
                switch (_version)
                {
                    case (int)MethodTemplateEntityVersion.Version1:
                        return MethodTemplateEntityConverterVersion1To2.ParseXml(versionedXmlContent);
                    case (int)MethodTemplateEntityVersion.Version2:
                    {
                        // Version 2 text first goes through the 1-to-2 converter's repair step. It
                        // is then parsed into the old Version2-namespace
                        // VersionedMethodTemplateRoot, not the current one.
                        versionedXmlContent = MethodTemplateEntityConverterVersion1To2.RepairVersion2Content(versionedXmlContent);
                        XmlSerializer<VersionedMethodTemplateRoot> parserVersion2To3 = new XmlSerializer<VersionedMethodTemplateRoot>();
                        return parserVersion2To3.ParseXml(versionedXmlContent);
                    }

                    case (int)MethodTemplateEntityVersion.Version3:
                        return new XmlSerializer<Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot>().ParseXml(versionedXmlContent);

                    default:
                        // VersionNotSupportedException derives directly from Exception, so neither
                        // catch below matches it and it reaches the caller unwrapped.
                        throw new VersionNotSupportedException(_version);
                }
            }
            catch (InvalidOperationException ex)
            {
                // Parser failures of either caught type become a FormatException with a
                // user-facing message, keeping the original as the inner exception.
                throw CreateFormatException(ex);
            }
            catch (SerializationException ex)
            {
                throw CreateFormatException(ex);
            }
        }
        private static FormatException CreateFormatException(Exception ex)
        {
            return new FormatException(@"Failed to open the method. This is likely caused by the method being saved with a version that is no longer supported", ex);
        }

        private static int ReadEntityVersionFromXml(string versionedEntityXmlString)
        {
            // Version 1 content is recognized by its text prefix rather than through
            // EntityVersionReader. The text must start with a <configuration element, either bare
            // or after the exact XML declaration followed by two newline characters. The
            // comparison is ordinal, so any other leading text falls through to the reader.
            if (versionedEntityXmlString.StartsWith(@"<configuration", StringComparison.Ordinal) ||
                versionedEntityXmlString.StartsWith(@"<?xml version=""1.0""?>" + "\n" + "\n" + @"<configuration", StringComparison.Ordinal))
            {
                return (int)MethodTemplateEntityVersion.Version1;
            }

            return EntityVersionReader.ReadEntityVersionFromXml(versionedEntityXmlString);
        }

        public Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot ConvertVersionOfVersionedMethodTemplateRoot(EntityRoot entityRoot, int version)
        {
            _version = version;
            return ConvertVersionedMethodTemplateRoot(entityRoot);
        }

        /// <summary>
        /// Upgrades by falling through the cases. Version 1 converts to 2 and jumps to case 2,
        /// which converts to 3 and jumps to case 3, where the result is cast to the current type.
        /// For example, _version 2 runs only the 2-to-3 converter. The entity's runtime type must
        /// match _version, or a cast throws InvalidCastException.
        /// </summary>
        private Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot ConvertVersionedMethodTemplateRoot(EntityRoot entityRoot)
        {
            switch (_version)
            {
                case (int)MethodTemplateEntityVersion.Version1:
                {
                    MethodTemplateEntityConverterVersion1To2 converterVersion1To2 = new MethodTemplateEntityConverterVersion1To2();
                    entityRoot = converterVersion1To2.Convert((Old.Control.MethodTemplateEntityVersion.Version1.VersionedMethodTemplateRoot)entityRoot);
                    goto case (int)MethodTemplateEntityVersion.Version2;
                }

                case (int)MethodTemplateEntityVersion.Version2:
                {
                    MethodTemplateEntityConverterVersion2To3 converterVersion2To3 = new MethodTemplateEntityConverterVersion2To3();
                    entityRoot = converterVersion2To3.Convert((VersionedMethodTemplateRoot)entityRoot);
                    goto case (int)MethodTemplateEntityVersion.Version3;
                }

                case (int)MethodTemplateEntityVersion.Version3:
                {
                    return (Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot)entityRoot;
                }

                default:
                    throw new VersionNotSupportedException(_version);
            }
        }

        /// <summary>
        /// Follows the same chain, but it is driven by the version parameter, leaves _version
        /// untouched and stops once toVersion is reached. For example, version 1 with toVersion 2
        /// runs only the 1-to-2 converter and returns that entity. Version 1 with toVersion 3 runs
        /// both converters.
        /// </summary>
        public EntityRoot ConvertVersionOfVersionedMethodTemplateRoot(EntityRoot entityRoot, int version, int toVersion)
        {
            switch (version)
            {
                case (int)MethodTemplateEntityVersion.Version1:
                {
                    MethodTemplateEntityConverterVersion1To2 converterVersion1To2 = new MethodTemplateEntityConverterVersion1To2();
                    entityRoot = converterVersion1To2.Convert((Old.Control.MethodTemplateEntityVersion.Version1.VersionedMethodTemplateRoot)entityRoot);
                    if (toVersion == (int)MethodTemplateEntityVersion.Version2)
                    {
                        return entityRoot;
                    }
                    goto case (int)MethodTemplateEntityVersion.Version2;
                }

                case (int)MethodTemplateEntityVersion.Version2:
                {
                    MethodTemplateEntityConverterVersion2To3 converterVersion2To3 = new MethodTemplateEntityConverterVersion2To3();
                    entityRoot = converterVersion2To3.Convert((VersionedMethodTemplateRoot)entityRoot);

                    if (toVersion == (int)MethodTemplateEntityVersion.Version3)
                    {
                        return entityRoot;
                    }
                    goto case (int)MethodTemplateEntityVersion.Version3;
                }
                case (int)MethodTemplateEntityVersion.Version3:
                {
                    return (Current.Control.MethodTemplateEntityRoot.VersionedMethodTemplateRoot)entityRoot;
                }

                default:
                    throw new VersionNotSupportedException(version);
            }
        }
    }

    /// <summary>
    /// Carries the unsupported number both in the message, e.g. "Version not supported : 7" for 7,
    /// and in Version, so callers can read it without parsing text.
    /// </summary>
    public class VersionNotSupportedException : Exception
    {
        public int Version { get; }

        public VersionNotSupportedException(int version)
            : base("Version not supported : " + version)
        {
            Version = version;
        }
    }
}
