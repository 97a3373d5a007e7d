/*
 * Two static maps translate BLS classification types and curve shapes to display text and back.
 * Forward lookups return null for values missing from a map. Reverse lookups fall back to
 * NoClassification or None for unknown text. Some texts differ from the enum names; for example,
 * Atypical is shown as "Irregular injection" and Good as "High".
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table
{
    public static class BlsClassificationDisplayName
    {
        /// <summary>
        /// ToType returns the first key whose text matches, so display texts must stay unique for
        /// round trips to work.
        /// </summary>
        private static readonly Dictionary<BlsClassificationTypes, string> Map = new Dictionary<BlsClassificationTypes, string>
            {
                {BlsClassificationTypes.Binder, "Binder"},
                {BlsClassificationTypes.BindingToReference, "Binding to reference"},
                {BlsClassificationTypes.BaselineShift, "Baseline difference"},
                {BlsClassificationTypes.NegativeSlope, "Negative slope"},
                {BlsClassificationTypes.Atypical, "Irregular injection"},
                {BlsClassificationTypes.PositiveSlope, "Positive slope"},
                {BlsClassificationTypes.SlowDissociation, "Atypical dissociation"},
                {BlsClassificationTypes.SuperStoichiometric, "Super stoichiometric" },
            };

        public static string ToDisplayName(BlsClassificationTypes type)
        {
            if (!Map.ContainsKey(type)) return null;

            return Map[type];
        }

        public static BlsClassificationTypes ToType(string name)
        {
            if (!Map.ContainsValue(name)) return BlsClassificationTypes.NoClassification;

            // A linear scan over the keys, which is reached only after ContainsValue has confirmed
            // that a match exists.
            return Map.Keys.First(k => Map[k].Equals(name));
        }
    }

    public static class BlsAnnotationDisplayName
    {
        public static string Empty = "(Empty)";

        /// <summary>
        /// None maps to the empty string, so ToShape("") returns None.
        /// </summary>
        private static readonly Dictionary<BlsCurveShape, string> Map = new Dictionary<BlsCurveShape, string>
            {
                {BlsCurveShape.None,      ""},
                {BlsCurveShape.Uncertain, "Uncertain"},
                {BlsCurveShape.Good,      "High"},
                {BlsCurveShape.Poor,      "Low"},
                {BlsCurveShape.Na,        "Below cut-off"},
            };

        public static string ToDisplayName(BlsCurveShape shape)
        {
            // Returns null for None, where ToDisplayNameWithEmpty returns the mapped empty string.
            if (shape == BlsCurveShape.None) return null;

            return ToDisplayNameWithEmpty(shape);
        }

        public static string ToDisplayNameWithEmpty(BlsCurveShape shape)
        {
            if (!Map.ContainsKey(shape)) return null;

            return Map[shape];
        }

        /// <summary>
        /// Unknown text and the "(Empty)" text are not values in the map, so both fall back to
        /// None.
        /// </summary>
        public static BlsCurveShape ToShape(string name)
        {
            if (!Map.ContainsValue(name)) return BlsCurveShape.None;

            return Map.Keys.First(k => Map[k].Equals(name));
        }
    }
}
