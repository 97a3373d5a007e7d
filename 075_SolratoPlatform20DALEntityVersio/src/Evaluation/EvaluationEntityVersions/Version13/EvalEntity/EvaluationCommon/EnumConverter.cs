using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Class used to convert enum values from one enum to another based on their name.
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// Maps a value from one enum type to a value from another enum type, specified by the target type parameter,
        /// based on the name of the enum field
        /// </summary>
        /// <typeparam name="TAfter">The target enum type</typeparam>
        /// <param name="before">Any enum value</param>
        /// <returns>An enum of type <typeparamref name="TAfter"/> whose field name equals the field name of the 
        /// <paramref name="before"/> enum field.</returns>
        public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            // Enum arguments are boxed when passed as IConvertible, so null only arrives through
            // an explicit null.
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }

            // Works on the member name, so numeric values do not have to match. A name missing in
            // the target enum makes Enum.Parse throw ArgumentException, and a value with no name
            // of its own yields digits that parse to an undefined target value.
            return (TAfter)Enum.Parse(typeof(TAfter), before.ToString(CultureInfo.InvariantCulture));
        }

        #region High Performance Version


        /// <summary>
        /// Provides a Dictionary to map types to their corresponding mapper. I.e. Type-EnumMapper mappings.
        /// </summary>
        private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();


        /// <summary>
        /// Maps a value from one enum type to a value from another enum type, specified by the target type parameter, on 
        /// the fly based on the name of the enum field. High Performance Version.
        /// </summary>
        /// <typeparam name="TAfter">The target enum type</typeparam>
        /// <param name="before">Any enum value</param>
        /// <returns>An enum of type <typeparamref name="TAfter"/> whose field name equals the field name of the 
        /// <paramref name="before"/> enum field.</returns>
        public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible
        {
            // Same behaviour as MapByName, but results are cached per target and source type, so
            // each enum pair is converted by name only once.
            if (before == null)
            {
                throw new ArgumentNullException("before");
            }


            // get the actual type of the target
            var type = typeof(TAfter);

            // get Mapper for target type from Dictionary
            object mapper;
            // The cache is read and filled under a lock, so concurrent first calls for the same
            // type add its mapper once.
            lock (Mappers)
            {
                if (!Mappers.TryGetValue((type), out mapper))     
                {
                    // if mapper does not yet exist - create it
                    mapper = new EnumMapper<TAfter>();
                    Mappers.Add(type, mapper);
                }
            }
            // The cast holds because the entry for typeof(TAfter) is always an EnumMapper of that
            // same type.
            return ((EnumMapper<TAfter>)mapper).Map(before);
        }

     
        /// <summary>
        /// Class to map enums of one specific type to enums of another specific type based on the name of 
        /// enum fields. I.e. Mappers are one-to-one relations for the given target type
        /// </summary>
        private class EnumMapper<TTargetType>
        {

            // Enums (of various types) are mapped to the target type
            private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();


            /// <summary>
            /// Maps enums to their counterpart with the same name for the target type, which is defined 
            /// when creating this Mapper
            /// </summary>
            /// <param name="source">Any enum</param>
            public TTargetType Map(IConvertible source)
            {
                // The runtime enum type is the key, so each source enum gets its own mapping.
                var type = source.GetType();

                object dic;
                lock (_mappings)
                {
                    if (!_mappings.TryGetValue((type), out dic))     
                    {
                        // if mapping (eg. of FitPurpose) is not defined yet
                        dic = CreateMapping(source);
                        _mappings.Add(type, dic);
                    }
                }
                return ((EnumMapping<TTargetType>)dic).ValueFor(source);
            }


            /// <summary>
            /// Creates a fast mapping between the source enum type and the target enum type for mapping the source enum type
            /// to the matching onw of the target type based on the name of each enum.
            /// </summary>
            /// <param name="source">One of the enums of the source enum type</param>
            /// <returns>A dictionary that maps the source enum to one of the target enum.</returns>
            private static EnumMapping<TTargetType> CreateMapping(IConvertible source)
            {
                // Every member of the source enum whose name exists in the target is converted at
                // once; a name missing in the target leaves only that member out of the mapping.
                var values = Enum.GetValues(source.GetType()).Cast<IConvertible>()
                    .Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
                var targets = values.Select(ConvertByName).ToArray();

                return new EnumMapping<TTargetType>(values, targets);
            }

            /// <summary>
            /// Converts by name from enum type 1 to enum type 2
            /// </summary>
            /// <param name="source">The enum to convert</param>
            /// <returns>The converted enum</returns>
            private static TTargetType ConvertByName(IConvertible source)
            {
                // A value defined under several names has ToString return only one of them, so
                // only that name is looked up in the target.
                return (TTargetType)Enum.Parse(typeof(TTargetType), source.ToString(CultureInfo.InvariantCulture));
            }
        }


        /// <summary>
        /// Holds for a specific (target) enum type the source enum values and the corresponding targets to map the
        /// source enum to one of the enum of the target type.
        /// </summary>
        private class EnumMapping<TTarget>
        {

            // List of enums of some type
            private readonly List<IConvertible> _values;

            // List of enums of one specific type that relates to the list above
            // e.g. _target[i] is the counterpart to _values[i]
            private readonly TTarget[] _targets;

            /// <summary>
            /// Creates a mapping from List 1 (values) to List 2 (targets). Where the counterpart 
            /// from List 1 is in List 2 at the same position.
            /// </summary>
            /// <param name="values">Enums to map from (self defined type) to (self defined type)</param>
            /// <param name="targets">The counterparts is the same position.</param>
            public EnumMapping(List<IConvertible> values, TTarget[] targets)
            {
                // The two collections are kept in step by index; both come from the same ordered
                // list of values.
                _values = values;
                _targets = targets;
            }

            /// <summary>
            /// Returns the target value of a specific type.
            /// </summary>
            public TTarget ValueFor(IConvertible source)
            {
                // IndexOf compares boxed enums with Equals, so only a value of the same type and
                // value is found; a value not defined in the enum gives -1 and
                // IndexOutOfRangeException. The lookup is linear in the number of enum members.
                return _targets[_values.IndexOf(source)];
            }
        }

        #endregion

    }
}
