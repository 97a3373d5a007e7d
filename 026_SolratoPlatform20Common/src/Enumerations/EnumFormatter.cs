/*
 * Turns an enum member name into display text by working out which of two known enums the given
 * type is and looking the name up in that enum's table. An enum is recognised only when its full
 * name list matches a table's keys, so each table must list exactly the enum's members in the same
 * order. Otherwise the call falls through to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Enumerations
{
    public static class EnumFormatter
    {
        /// <summary>
        /// Keys are enum member names and values are display text; key order matters because
        /// TypeToString compares it with the name order Enum.GetNames returns.
        /// </summary>
        private static readonly Dictionary<string, string> ConcentrationUnits = new Dictionary<string, string>
                                                                                    {
                                                                                        {"None", ""},
                                                                                        {"uM", "µM"},
                                                                                        {"ug_per_ml", "µg/ml"},
                                                                                        {"g_per_l", "g/l"},
                                                                                        {"ng_per_ml", "ng/ml"},
                                                                                        {"mM", "mM"},
                                                                                        {"nM", "nM"},
                                                                                        {"mg_per_ml", "mg/ml"},
                                                                                        {"M", "M"},
                                                                                        {"pM", "pM"},
                                                                                        {"pg_per_ml", "pg/ml"},
                                                                                        {"Unit", "Unit"},
                                                                                        {"Percent", "%"}
                                                                                    };

        private static readonly Dictionary<string, string> InjectionTypes = new Dictionary<string, string>
                                                                             {
                                                                                 {"HighPerformance", "High performance"},
                                                                                 {"LowSampleConsumption", "Low sample consumption"},
                                                                                 {"CleanScreen", "Fast injection"}
                                                                             };


        /// <summary>
        /// Returns string.Empty when the type matches neither table or when value is not an exact,
        /// case-sensitive member name; e.g. "uM" on the concentration enum gives "µM", while "um"
        /// or null gives "". Enum.GetNames throws ArgumentException if enumType is not an enum.
        /// </summary>
        public static string TypeToString(Type enumType, string value)
        {
            var names = Enum.GetNames(enumType);

            // SequenceEqual needs the same count and the same order, so an enum whose members are
            // a reordered set of these keys is not recognised.
            if ( names.SequenceEqual(ConcentrationUnits.Keys))
            {
                // Searching the name list instead of indexing the dictionary keeps an unknown
                // value from throwing KeyNotFoundException; because the lists matched, any name
                // found is also a key.
                var name = names.FirstOrDefault(x => x == value);

                if (name == null)
                    return string.Empty;

                return ConcentrationUnits[name];
            }
            if (names.SequenceEqual(InjectionTypes.Keys))
            {
                var name = names.FirstOrDefault(x => x == value);

                if (name == null)
                    return string.Empty;

                return InjectionTypes[name];
            }

            return string.Empty;
        }
    }
}
