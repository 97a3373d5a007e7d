/*
 * Restores an entity object from an encrypted binary file and brings it up to the current model,
 * whatever format version wrote it. RestoreFile decrypts the whole file into memory and reads a
 * four-byte header to choose the version. It then deserializes with BinaryFormatter through a
 * TypeOnlyBinder that redirects the stored type names to that version's model namespace, and
 * chains converters: 1.0 data goes through EntityModelsConverter10To11 and then
 * EntityModelsConverter11To20, 1.1 data only through the latter, and 2.0 data is returned as read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Solrato.Platform20.Common.Encryption;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models;
using Version1_0 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0;
using Version1_1 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
    public static class EntityModelsSerializeHandler
    {
        #region Public and private methods

        /// <summary>
        /// T names the current model type wanted; for 1.0 and 1.1 files it only selects which old
        /// type is deserialized and converted, and just Run, Evaluation, MethodTemplate and
        /// EvaluationTemplate are handled.
        /// </summary>
        public static T RestoreFile<T>(string fileName)
        {
            using (var stream = new MemoryStream(Cipher.Decrypt(File.ReadAllBytes(fileName))))
            {
                // Header layout: bytes 0 and 1 are the characters 'd' and 'b', and bytes 2 and 3
                // are the major and minor numbers. A file shorter than four bytes makes ReadByte
                // return -1, which Convert.ToChar rejects with an OverflowException.
                var char1 = Convert.ToChar(stream.ReadByte());
                var char2 = Convert.ToChar(stream.ReadByte());
                var major = Convert.ToInt32(stream.ReadByte());
                var minor = Convert.ToInt32(stream.ReadByte());
                // Without the 'db' marker the file is treated as version 1.0, whatever was read as
                // major and minor.
                if (!char1.Equals('d') || !char2.Equals('b'))
                {
                    major = 1;
                    minor = 0;
                }

                // The key is the two numbers written side by side: major 1 with minor 1 gives "11"
                // and major 2 with minor 0 gives "20", while 1 with 10 gives "110" and falls to
                // the default branch.
                switch (major.ToString(System.Globalization.CultureInfo.InvariantCulture) + minor.ToString(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case "10":
                    {
                        // Version 1.0 data is read from byte 0, so the four bytes just consumed as
                        // a header go back to the deserializer; the 1.1 and 2.0 branches continue
                        // from byte 4.
                        stream.Seek(0, SeekOrigin.Begin);
                        if (typeof(T) == typeof(Entity.Models.Run))
                        {
                            // The binder rewrites the stored namespace to the 1.0 model namespace,
                            // so the graph comes back as 1.0 types before it is converted.
                            return (T)(object)ConvertVersion10ToLatestFormat(Deserialize<Version1_0.Models.Run>(stream,
                                                                                                        new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                                                                                        "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models"));
                        }

                        if (typeof(T) == typeof(Entity.Models.Evaluation))
                        {
                            return (T)(object)ConvertVersion10ToLatestFormat(Deserialize<Version1_0.Models.Evaluation>(stream,
                                                                                                        new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                                                                                        "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models"));
                        }
                        else if (typeof(T) == typeof(Entity.Models.MethodTemplate))
                        {
                            return (T)(object)ConvertVersion10ToLatestFormat(Deserialize<Version1_0.Models.MethodTemplate>(stream,
                                new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models"));
                        }
                        else if (typeof(T) == typeof(Entity.Models.EvaluationTemplate))
                        {
                            return (T)(object)ConvertVersion10ToLatestFormat(Deserialize<Version1_0.Models.EvaluationTemplate>(stream,
                                new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models"));
                        }
                    }

                        // Reached only when T is none of the four supported types; control moves
                        // on to the cast after the switch.
                        break;
                    case "11":
                    {
                        if (typeof(T) == typeof(Entity.Models.Run))
                        {
                            // Like the 1.0 branch, except that names are redirected to the 1.1
                            // namespace and only the 1.1-to-2.0 step runs.
                            return (T)(object)ConvertVersion11ToLatestFormat(Deserialize<Version1_1.Models.Run>(stream,
                                                                                                        new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                                                                                        "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models"));
                        }

                        if (typeof(T) == typeof(Entity.Models.Evaluation))
                        {
                            return (T)(object)ConvertVersion11ToLatestFormat(Deserialize<Version1_1.Models.Evaluation>(stream,
                                                                                                        new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                                                                                        "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models"));
                        }
                        else if (typeof(T) == typeof(Entity.Models.MethodTemplate))
                        {
                            return (T)(object)ConvertVersion11ToLatestFormat(Deserialize<Version1_1.Models.MethodTemplate>(stream,
                                new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models"));
                        }
                        else if (typeof(T) == typeof(Entity.Models.EvaluationTemplate))
                        {
                            return (T)(object)ConvertVersion11ToLatestFormat(Deserialize<Version1_1.Models.EvaluationTemplate>(stream,
                                new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                "Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models"));
                        }
                    }

                        break;
                    case "20":
                    {
                        // Current-format files need no converter; the binder points the stored
                        // names straight at the current model namespace.
                        return Deserialize<T>(stream, new List<string>() { "GE.Healthcare.Solrato.DAL.Entity.Models" },
                                                "Solrato.Platform20.DAL.Entity.Models");
                    }
                    default:
                        // Casting a plain object to T succeeds only when T is object, so for any
                        // other T an unknown version here, or an unsupported T after the switch,
                        // ends in InvalidCastException.
                        return (T)new object();
                }

                return (T)new object();
            }
        }

        /// <summary>
        /// typeof(T) tells the binder which assembly to resolve redirected types from, so T must
        /// live in the assembly that holds mapToNamespace.
        /// </summary>
        public static T Deserialize<T>(Stream source, List<string> mapFromNameSpaces, string mapToNamespace)
        {
            var formatter = new BinaryFormatter { Binder = new TypeOnlyBinder(mapFromNameSpaces, mapToNamespace, typeof(T)) };
            return (T)formatter.Deserialize(source);
        }

        /// <summary>
        /// Each 1.0 overload maps to 1.1 and then passes the result to the matching 1.1 overload,
        /// so 1.0 data always goes through both converters; every call builds new converters and
        /// with them new AutoMapper configurations.
        /// </summary>
        private static Entity.Models.Run ConvertVersion10ToLatestFormat(Run run)
        {
            var converter = new EntityModelsConverter10To11();
            return ConvertVersion11ToLatestFormat(converter.Map(run));
        }

        private static Entity.Models.Run ConvertVersion11ToLatestFormat(Version1_1.Models.Run run)
        {
            var converter = new EntityModelsConverter11To20();
            return converter.Map(run);
        }

        private static Entity.Models.Evaluation ConvertVersion10ToLatestFormat(Version1_0.Models.Evaluation evaluation)
        {
            var converter = new EntityModelsConverter10To11();
            return ConvertVersion11ToLatestFormat(converter.Map(evaluation));
        }

        private static Entity.Models.Evaluation ConvertVersion11ToLatestFormat(Version1_1.Models.Evaluation evaluation)
        {
            var converter = new EntityModelsConverter11To20();
            return converter.Map(evaluation);
        }

        private static Entity.Models.MethodTemplate ConvertVersion10ToLatestFormat(MethodTemplate methodTemplate)
        {
            var converter = new EntityModelsConverter10To11();
            return ConvertVersion11ToLatestFormat(converter.Map(methodTemplate));
        }

        private static Entity.Models.MethodTemplate ConvertVersion11ToLatestFormat(Version1_1.Models.MethodTemplate methodTemplate)
        {
            var converter = new EntityModelsConverter11To20();
            return converter.Map(methodTemplate);
        }

        private static Entity.Models.EvaluationTemplate ConvertVersion10ToLatestFormat(EvaluationTemplate methodTemplate)
        {
            var converter = new EntityModelsConverter10To11();
            return ConvertVersion11ToLatestFormat(converter.Map(methodTemplate));
        }

        private static Entity.Models.EvaluationTemplate ConvertVersion11ToLatestFormat(Version1_1.Models.EvaluationTemplate methodTemplate)
        {
            var converter = new EntityModelsConverter11To20();
            return converter.Map(methodTemplate);
        }

        #endregion
    }
}
