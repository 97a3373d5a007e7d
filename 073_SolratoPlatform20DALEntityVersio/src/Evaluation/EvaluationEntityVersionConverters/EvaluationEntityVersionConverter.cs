/*
 * Turns evaluation XML of any supported version into the current version 18 entity root, and
 * serializes such a root back to XML. DeserializeXmlToEntity reads the version number from the XML
 * and stores it in the instance field _version. It then parses the text with the serializer for
 * that version's root type. ConvertVersionOfEvaluationEntityRoot uses the stored number to chain
 * single-step converters up to version 18. The two methods share only that field, so
 * deserialization must run before conversion on the same instance, which
 * ConvertToEvaluationEntityRootFrom does in that order.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using System;
using System.Text;
using System.Xml.XPath;
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version1To2;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version2To3;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version3To4;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version4To5;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version5To6;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version6To7;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version7To8;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version8To9;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version9To10;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version10To11;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version11To12;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version12To13;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version13To14;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version14To15;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version15To16;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version16To17;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18;
using V1 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity;
using V2 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity;
using V3 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity;
using V4 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity;
using V5 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity;
using V6 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity;
using V7 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity;
using V8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity;
using V9 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity;
using V10 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity;
using V11 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity;
using V12 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity;
using V13 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity;
using V14 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity;
using V15 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity;
using V16 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity;
using V17 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity;
using V18 = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters
{
    /// <summary>
    /// Each instance remembers the version of the last XML it read, so the result of a conversion
    /// depends on which document this instance deserialized most recently.
    /// </summary>
    public class EvaluationEntityVersionConverter
    {
        /// <summary>
        /// Stays 0 until DeserializeXmlToEntity runs, and 0 fails the 1 to 18 range check in
        /// ConvertVersionOfEvaluationEntityRoot, so converting before any read throws
        /// VersionNotSupportedException.
        /// </summary>
        private int _version = 0;

        /// <summary>
        /// Gets its result in two steps: parsing fixes _version and the concrete root type, then
        /// the conversion chain lifts that root to version 18. A version 18 document comes back as
        /// parsed, with no converter run.
        /// </summary>
        public V18.EvaluationEntityRoot ConvertToEvaluationEntityRootFrom(string versionedEvaluationXmlContent)
        {
            // A null input yields a new, empty current-version root instead of an exception. The
            // version reader is not called, and _version keeps whatever value it had before.
            if (versionedEvaluationXmlContent == null) return new V18.EvaluationEntityRoot();
            var versionedEntityRoot = DeserializeXmlToEntity(versionedEvaluationXmlContent);
            var currentEntityRoot = ConvertVersionOfEvaluationEntityRoot(versionedEntityRoot);
            return currentEntityRoot;
        }

        /// <summary>
        /// Static and independent of _version, so it can be called on any root without a prior
        /// read. It always serializes with the version 18 root type.
        /// </summary>
        public static string GetEvaluationEntityXmlFrom(V18.EvaluationEntityRoot evaluationEntity)
        {
            return new XmlSerializer<V18.EvaluationEntityRoot>().ToXmlString(evaluationEntity);
        }

        /// <summary>
        /// Relies on _version matching the runtime type of entityRoot, because each block casts to
        /// the root type of the version it leaves. For example, with _version 16 the blocks for
        /// versions 1 to 15 are skipped. The 16To17 step runs, then the 17To18 step, and the final
        /// cast succeeds.
        /// </summary>
        private V18.EvaluationEntityRoot ConvertVersionOfEvaluationEntityRoot(EntityRoot entityRoot)
        {
            // Rejects 0, meaning nothing was deserialized, as well as any number above 18, before
            // any cast is tried.
            if (_version < 1 || _version > 18) throw new VersionNotSupportedException(_version);

            //each step converts one version up, so an older entity passes through every following step
            if (_version <= 1)
            {
                var firstConverter = new EvaluationEntityConverterVersion1To2();
                // The cast throws InvalidCastException if the object is not a version 1 root,
                // which can only happen when entityRoot and _version come from different
                // documents.
                entityRoot = firstConverter.Convert((V1.EvaluationEntityRoot)entityRoot);
            }

            // The blocks must stay in ascending order. Each converter's output has the type that
            // the next block casts to, so moving or removing one breaks every older version that
            // passes through it.
            if (_version <= 2)
            {
                var converterVersion2To3 = new EvaluationEntityConverterVersion2To3();
                // Reached by version 1 data after its first step and by data that was version 2
                // from the start. Either way the object is a version 2 root at this point.
                entityRoot = converterVersion2To3.Convert((V2.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 3)
            {
                var eveEntCoVers3To4 = new EvaluationEntityConverterVersion3To4();
                entityRoot = eveEntCoVers3To4.Convert((V3.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 4)
            {
                var converter = new EvaluationEntityConverterVersion4To5();
                entityRoot = converter.Convert((V4.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 5)
            {
                var eveEntCoVers5To6 = new EvaluationEntityConverterVersion5To6();
                entityRoot = eveEntCoVers5To6.Convert((V5.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 6)
            {
                var converter2 = new EvaluationEntityConverterVersion6To7();
                entityRoot = converter2.Convert((V6.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 7)
            {
                var eveEntCoVers7To8 = new EvaluationEntityConverterVersion7To8();
                entityRoot = eveEntCoVers7To8.Convert((V7.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 8)
            {
                var eveEntCoVers8To9 = new EvaluationEntityConverterVersion8To9();
                entityRoot = eveEntCoVers8To9.Convert((V8.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 9)
            {
                var converter3 = new EvaluationEntityConverterVersion9To10();
                entityRoot = converter3.Convert((V9.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 10)
            {
                var eveEntCoVers10To11 = new EvaluationEntityConverterVersion10To11();
                entityRoot = eveEntCoVers10To11.Convert((V10.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 11)
            {
                var eveEntCoVers11To12 = new EvaluationEntityConverterVersion11To12();
                entityRoot = eveEntCoVers11To12.Convert((V11.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 12)
            {
                var converter5 = new EvaluationEntityConverterVersion12To13();
                // From here down, the local variable names follow no pattern, but each block still
                // builds a new converter and uses it once.
                entityRoot = converter5.Convert((V12.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 13)
            {
                var converter6 = new EvaluationEntityConverterVersion13To14();
                entityRoot = converter6.Convert((V13.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 14)
            {
                var converter7 = new EvaluationEntityConverterVersion14To15();
                entityRoot = converter7.Convert((V14.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 15)
            {
                var converter8 = new EvaluationEntityConverterVersion15To16();
                entityRoot = converter8.Convert((V15.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 16)
            {
                var converter9 = new EvaluationEntityConverterVersion16To17();
                entityRoot = converter9.Convert((V16.EvaluationEntityRoot)entityRoot);
            }

            if (_version <= 17)
            {
                var converter10 = new EvaluationEntityConverterVersion17To18();
                // Last step of the chain; its output must be a version 18 root for the closing
                // cast to succeed.
                entityRoot = converter10.Convert((V17.EvaluationEntityRoot)entityRoot);
            }

            // For _version 18 no block ran, so this returns the object produced by the version 18
            // serializer in DeserializeXmlToEntity.
            return (V18.EvaluationEntityRoot)entityRoot;
        }


        /// <summary>
        /// Public, so a caller can parse without converting, but _version changes as a side effect
        /// and affects any later conversion on this instance. The return type is the common
        /// EntityRoot, which every versioned root type must derive from for these return statements
        /// to compile.
        /// </summary>
        public EntityRoot DeserializeXmlToEntity(string versionedEvaluationXmlContent)
        {
            // Assigned before the switch, so even an unsupported number stays stored in _version
            // after the exception below.
            _version = EntityVersionReader.ReadEntityVersionFromXml(versionedEvaluationXmlContent);
            switch (_version)
            {
                //deserialize the xml string in the old evaluation and return it as in EntityRoot (common) format

                case 1:
                    // Parses into the version 1 root type; the object keeps that runtime type,
                    // which the first block of the conversion chain casts back to.
                    return new XmlSerializer<V1.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 2:
                    // The fully qualified names in cases 2 to 15 refer to the same types as the V2
                    // to V15 aliases, so each case parses into exactly the type its conversion
                    // block expects.
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 3:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 4:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 5:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 6:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 7:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 8:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 9:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 10:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 11:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 12:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 13:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 14:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 15:
                    return new XmlSerializer<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 16:
                    // Versions 16 and 17 are parsed the same way and then need only one or two
                    // converter steps.
                    return new XmlSerializer<V16.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 17:
                    return new XmlSerializer<V17.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                case 18:
                    // Already the current format, so it is parsed straight into the type that
                    // ConvertToEvaluationEntityRootFrom returns.
                    return new XmlSerializer<V18.EvaluationEntityRoot>().ParseXml(versionedEvaluationXmlContent);

                // Covers every number outside 1 to 18. Because _version already holds the bad
                // value, a later ConvertVersionOfEvaluationEntityRoot call on this instance also
                // fails its range check with the same exception type.
                default: throw new VersionNotSupportedException(_version);
            }
        }
    }

    /// <summary>
    /// Thrown from both the parse switch and the conversion range check. It carries the rejected
    /// number, for example "Version not supported : 19" with Version set to 19.
    /// </summary>
    public class VersionNotSupportedException : Exception
    {
        /// <summary>
        /// Set only in the constructor; it lets callers read the rejected number without parsing
        /// the message text.
        /// </summary>
        public int Version { get; }

        public VersionNotSupportedException(int version)
            : base("Version not supported : " + version)
        {
            Version = version;
        }
    }
}
