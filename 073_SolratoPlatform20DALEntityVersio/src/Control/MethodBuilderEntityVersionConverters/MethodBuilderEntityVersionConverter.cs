/*
 * Turns method-builder XML saved in any version from 1 to 13 into the current (version 13) entity
 * root, and serializes a current root back to XML. ConvertToMethodBuilderEntityRootFrom first
 * calls DeserializeXmlToEntity, which reads the version number from the XML and parses it with
 * that version's own root type. It then calls ConvertVersionOfControlEntityRoot, which passes the
 * parsed root through each single-step converter from that version up to 13, in order. The two
 * steps share the _version field, so conversion always starts from the version found by the most
 * recent parse on the same instance.
 */
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version1To2;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version10To11;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version11To12;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version12To13;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version2To3;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version3To4;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version4To5;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version5To6;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version6To7;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version7To8;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version8To9;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version9To10;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot;
using Version1 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntityRoot;
using Version2 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot;
using Version3 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntityRoot;
using Version4 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntityRoot;
using Version5 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntityRoot;
using Version6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntityRoot;
using Version7 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntityRoot;
using Version8 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntityRoot;
using Version9 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntityRoot;
using Version10 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntityRoot;
using Version11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntityRoot;
using Version12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntityRoot;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters
{
    public class MethodBuilderEntityVersionConverter
    {
        /// <summary>
        /// Version number of the XML last given to DeserializeXmlToEntity;
        /// ConvertVersionOfControlEntityRoot uses it to choose its first step, so it must describe
        /// the root passed there, and it is 0 on a new instance.
        /// </summary>
        private int _version;

        /// <summary>
        /// Serializes only the current root type, applying no version conversion, so the output is
        /// always in the current shape.
        /// </summary>
        public static string GetMethodBuilderEntityXmlFrom(MethodBuilderEntityRoot controlEntity)
        {
            return new XmlSerializer<MethodBuilderEntityRoot>().ToXmlString(controlEntity);
        }

        public MethodBuilderEntityRoot ConvertToMethodBuilderEntityRootFrom(string versionedEvaluationXmlContent)
        {
            // A null input yields an empty current root instead of an exception; an empty string
            // is not caught here and goes on to the version reader.
            if (versionedEvaluationXmlContent == null)
            {
                return new MethodBuilderEntityRoot();
            }

            // This must run before the conversion below, because parsing is what sets _version for
            // it.
            var deserializedRoot = DeserializeXmlToEntity(versionedEvaluationXmlContent);
            return ConvertVersionOfControlEntityRoot(deserializedRoot);
        }

        public EntityRoot DeserializeXmlToEntity(string versionedControlXmlContent)
        {
            // The version is read before parsing because each version has its own root type, and
            // XML in one shape cannot be parsed as another.
            _version = EntityVersionReader.ReadEntityVersionFromXml(versionedControlXmlContent);
            switch (_version)
            {
                case 1:
                    return new XmlSerializer<Version1>().ParseXml(versionedControlXmlContent);
                case 2:
                    return new XmlSerializer<Version2>().ParseXml(versionedControlXmlContent);
                case 3:
                    return new XmlSerializer<Version3>().ParseXml(versionedControlXmlContent);
                case 4:
                    return new XmlSerializer<Version4>().ParseXml(versionedControlXmlContent);
                case 5:
                    return new XmlSerializer<Version5>().ParseXml(versionedControlXmlContent);
                case 6:
                    return new XmlSerializer<Version6>().ParseXml(versionedControlXmlContent);
                case 7:
                    return new XmlSerializer<Version7>().ParseXml(versionedControlXmlContent);
                case 8:
                    return new XmlSerializer<Version8>().ParseXml(versionedControlXmlContent);
                case 9:
                    return new XmlSerializer<Version9>().ParseXml(versionedControlXmlContent);
                case 10:
                    return new XmlSerializer<Version10>().ParseXml(versionedControlXmlContent);
                case 11:
                    return new XmlSerializer<Version11>().ParseXml(versionedControlXmlContent);
                case 12:
                    return new XmlSerializer<Version12>().ParseXml(versionedControlXmlContent);
                // Version 13 is the current shape, so it is parsed straight into
                // MethodBuilderEntityRoot and the conversion chain then runs no step.
                case 13:
                    return new XmlSerializer<MethodBuilderEntityRoot>().ParseXml(versionedControlXmlContent);
                // Any other number, including 0 or a negative value, throws with the number that
                // was read.
                default:
                    throw new VersionNotSupportedException(_version);
            }
        }

        private MethodBuilderEntityRoot ConvertVersionOfControlEntityRoot(EntityRoot entityRoot)
        {
            // Checks the range again because this method trusts _version alone; on a new instance,
            // where _version is 0, this throws before any cast is tried.
            if (_version < 1 || _version > 13)
            {
                throw new VersionNotSupportedException(_version);
            }

            // These blocks are separate ifs, not else-ifs, so a root falls through every step from
            // its own version to 13. For example, version 10 skips the first nine blocks, then
            // runs 10To11, 11To12 and 12To13. Each cast expects the previous step's result to be
            // that version's root type, and a mismatch throws InvalidCastException. Supporting a
            // version 14 needs a new case above, a new block after the last one, and a higher
            // upper bound in the range check.
            if (_version <= 1)
            {
                var converter = new MethodBuilderEntityConverterVersion1To2();
                entityRoot = converter.Convert((Version1) entityRoot);
            }
            if (_version <= 2)
            {
                var converter = new MethodBuilderEntityConverterVersion2To3();
                entityRoot = converter.Convert((Version2) entityRoot);
            }
            if (_version <= 3)
            {
                var converter = new MethodBuilderEntityConverterVersion3To4();
                entityRoot = converter.Convert((Version3) entityRoot);
            }
            if (_version <= 4)
            {
                var converter = new MethodBuilderEntityConverterVersion4To5();
                entityRoot = converter.Convert((Version4) entityRoot);
            }
            if (_version <= 5)
            {
                var converter = new MethodBuilderEntityConverterVersion5To6();
                entityRoot = converter.Convert((Version5) entityRoot);
            }
            if (_version <= 6)
            {
                var converter = new MethodBuilderEntityConverterVersion6To7();
                entityRoot = converter.Convert((Version6) entityRoot);
            }
            if (_version <= 7)
            {
                var converter = new MethodBuilderEntityConverterVersion7To8();
                entityRoot = converter.Convert((Version7) entityRoot);
            }
            if (_version <= 8)
            {
                var converter = new MethodBuilderEntityConverterVersion8To9();
                entityRoot = converter.Convert((Version8) entityRoot);
            }
            if (_version <= 9)
            {
                var converter = new MethodBuilderEntityConverterVersion9To10();
                entityRoot = converter.Convert((Version9) entityRoot);
            }
            if (_version <= 10)
            {
                var converter = new MethodBuilderEntityConverterVersion10To11();
                entityRoot = converter.Convert((Version10) entityRoot);
            }
            if (_version <= 11)
            {
                var converter = new MethodBuilderEntityConverterVersion11To12();
                entityRoot = converter.Convert((Version11) entityRoot);
            }
            if (_version <= 12)
            {
                var converter = new MethodBuilderEntityConverterVersion12To13();
                entityRoot = converter.Convert((Version12) entityRoot);
            }

            // After the chain every accepted version is in the current shape, so this cast holds
            // for versions 1 to 13.
            return (MethodBuilderEntityRoot) entityRoot;
        }
    }
}
