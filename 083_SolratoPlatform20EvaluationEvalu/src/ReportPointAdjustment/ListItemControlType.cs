/*
 * Represents one control-type choice of a report point as a display item backed by a
 * ListItemControlTypeEntity, which stores the control type, solution and optional concentration.
 * The grouping flag fixed at construction decides whether concentration takes part: turning it off
 * clears the stored concentration, shortens the text from ToString and turns concentration
 * matching off in EqualsEntity. Equality between instances compares their ToString text, so the
 * display text is also the identity of an item.
 */
using System;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    public class ListItemControlType
    {
        public ListItemControlTypeEntity Entity
        {
            get;
        }

        private readonly bool _groupByConcentration;

        /// <param name="groupByConcentration">if grouping by concentration is disabled, all controls with the same name in different concentrations will be grouped together</param>
        public ListItemControlType(ReportPointControlType type, string solution, float? concentration, string reportPoint, bool groupByConcentration)
        {
            _groupByConcentration = groupByConcentration;
            Entity = new ListItemControlTypeEntity { ControlType = EnumConverter.MapByNameFast<ReportPointControlTypeDal>(type) };
            // Conc0 items always store the solution "None", whatever solution was passed, so all
            // zero-concentration samples fall into one item.
            Entity.Solution = type.Equals(ReportPointControlType.Conc0) ? "None" : solution;
            // Without grouping the concentration is dropped to null, so items that differ only in
            // concentration store identical entities.
            Entity.Concentration = groupByConcentration ? concentration : null;
            ReportPoint = reportPoint;
        }

        public ListItemControlType(ReportPointControlType type, string solution, float? concentration, string reportPoint)
            : this(type, solution, concentration, reportPoint, true)
        {
        }

        public static ListItemControlType CreateControlTypeNone()
        {
            // The NaN concentration is never formatted, because ToString returns "None" for this
            // control type before it reaches the concentration text.
            return new ListItemControlType(ReportPointControlType.None, string.Empty, float.NaN, string.Empty);
        }

        public string Solution => Entity.Solution;

        public ReportPointControlType ControlType => EnumConverter.MapByNameFast<ReportPointControlType>(Entity.ControlType);

        public float? Concentration => Entity.Concentration;

        public string ReportPoint { get; }

        public override string ToString()
        {
            if (ControlType == ReportPointControlType.Conc0)
            {
                return "Sample [Conc=0]";
            }
            if (ControlType == ReportPointControlType.None)
            {
                return "None";
            }
            // Without grouping only the solution name is returned, so two items of different
            // control types with the same solution compare equal through Equals.
            if (!_groupByConcentration)
            {
                return Solution;
            }

            // A null concentration shows as "N/A"; otherwise the text reads like "PositiveControl:
            // Buffer [Conc=", followed by the formatted value and "]".
            var concString = Concentration == null ? "N/A" : Formatter.WithNoRounding((double)Concentration);
            var result = ControlType + $": {Solution} [Conc={concString}]";

            return result;
        }

        public override bool Equals(object obj)
        {
            return obj != null && ToString().Equals(obj.ToString());
        }

        public bool EqualsEntity(ListItemControlTypeEntity other)
        {
            if (other == null) return false;

            return Equals(Entity.ControlType, other.ControlType) &&
                   EqualsConcentration(Entity.Concentration, other.Concentration, _groupByConcentration) &&
                   string.Equals(Entity.Solution, other.Solution, StringComparison.Ordinal);
        }

        public static bool EqualsConcentration(float? x, float? y, bool groupByConcentration)
        {
            // With grouping off any two concentrations match, including null against a value.
            if (!groupByConcentration)
            {
                return true;
            }

            if (x == null && y == null)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Values match when their difference is below 1e-8 times the magnitude, floored at
            // 1e-16; for a value of 100 the tolerance is 1e-6.
            var magnitude = Math.Max(Math.Abs((float)x), Math.Abs((float)x));
            var eps = Math.Max(1E-8 * magnitude, 1e-16);
            var dif = Math.Abs((float)x - (float)y);
            return dif < eps;
        }

        /// <summary>
        /// A constant hash puts every instance in the same bucket, which stays consistent with the
        /// text-based Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
