/*
 * Reads one property of a curve, chosen by the GeneralVariableType given at construction, and
 * returns it boxed as an object. The same type decides the formatting (ValueFormatType) and the
 * numeric flag (IsNumeric), and both read the IntegerColumnTypes table. Equals and GetHashCode
 * look only at ColumnType, so two instances with the same type count as equal keys.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Column containing a general variable.
    /// </summary>
    public class GeneralVariableSource : ICurvePointSource
    {
        /// <summary>
        /// Whole-number types are shared by ValueFormatType and IsNumeric, so adding a type here
        /// changes both its formatting and its numeric flag.
        /// </summary>
        private static readonly GeneralVariableType[] IntegerColumnTypes = { GeneralVariableType.RunNumber, GeneralVariableType.Channel, GeneralVariableType.CycleId, GeneralVariableType.Temperature };

        /// <summary>
        /// The <see cref="ValueFormatType"/>.
        /// </summary>
        public ValueFormatType ValueFormatType
        {
            get
            {
                // Temperature lands here and is shown with no decimals, even though ValueFor
                // returns it as a float.
                if (IntegerColumnTypes.Contains(ColumnType))
                {
                    return ValueFormatType.NoDecimals;
                }

                if (ColumnType == GeneralVariableType.ImmobilizedLigandLevel)
                {
                    return ValueFormatType.OneDecimal;
                }

                if (ColumnType == GeneralVariableType.ImmobilizedLigandMolecularWeight)
                {
                    return ValueFormatType.NoRounding;
                }

                // Every type not matched above, such as CurveId or Markers, is formatted as text,
                // which matches IsNumeric returning false for it.
                return ValueFormatType.Text;
            }
        }

        /// <summary>
        /// The type of this source.
        /// </summary>
        public GeneralVariableType ColumnType { get; }

        /// <summary>
        /// Whether or not this is a numeric source.
        /// </summary>
        public bool IsNumeric =>
            IntegerColumnTypes.Contains(ColumnType) ||
            ColumnType == GeneralVariableType.ImmobilizedLigandLevel ||
            ColumnType == GeneralVariableType.ImmobilizedLigandMolecularWeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralVariableSource"/> class.
        /// </summary>
        /// <param name="columnType">The type of this source.</param>
        public GeneralVariableSource(GeneralVariableType columnType)
        {
            ColumnType = columnType;
        }

        /// <summary>
        /// Retrieves the general variable (curve property) for a sensorgram.
        /// </summary>
        /// <param name="curve">Curve from which to retrieve the general variable.</param>
        /// <returns>The general variable (curve property) for a sensorgram.</returns>
        public object ValueFor(ICurveModel curve)
        {
            // The null check comes before the switch, so a null curve throws ArgumentNullException
            // for any ColumnType, including unknown ones.
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            switch (ColumnType)
            {
                case GeneralVariableType.CurveId:
                    return CurveIdentifierStringProvider.SemicolonCurveInfo(curve);
                case GeneralVariableType.RunNumber:
                    return curve.CurveOrigin.RunNumber;
                case GeneralVariableType.CycleId:
                    return curve.CurveOrigin.CycleNumber;
                case GeneralVariableType.AnalysisStepPurpose:
                    return EnumDisplayNames.ToDisplayName(curve.CurveOrigin.AnalysisStepPurpose);
                case GeneralVariableType.AnalysisStepName:
                    return curve.CurveOrigin.AnalysisStepName;
                case GeneralVariableType.Channel:
                    return curve.CurveOrigin.FlowChannel;
                case GeneralVariableType.FlowCell:
                    return FlowCellDisplayName.ToDisplayName(curve.CurveOrigin.FlowCell);
                case GeneralVariableType.Type:
                    return curve.CurveOrigin.SensorgramTypeDisplayName;
                case GeneralVariableType.Temperature:
                    // A missing temperature becomes float.NaN rather than null, so this column
                    // always yields a float.
                    return curve.CurveOrigin.Temperature ?? float.NaN;
                case GeneralVariableType.Excluded:
                    // Exclusion names are joined with ", ". With no exclusions the result is an
                    // empty string, which the display code shows as blank.
                    return string.Join(", ", curve.Markers.AssignedExclusionNames());
                case GeneralVariableType.Markers:
                    // Marker names pass through the sorting helper first, so their order is
                    // alphabetical and does not depend on the order they were assigned.
                    return string.Join(", ", AssignedCurveMarkerNames(curve));
                case GeneralVariableType.ImmobilizedLigand:
                    return curve.LigandModel.ImmobilizationLigandName;
                case GeneralVariableType.ImmobilizedLigandLevel:
                    return curve.LigandModel.ImmobilizationLevel;
                case GeneralVariableType.ImmobilizedLigandMolecularWeight:
                    return curve.LigandModel.ImmobilizationMolecularWeight;
                default:
                    // Any enum value without a case here, including an undefined integer cast to
                    // the enum, throws at read time, not at construction.
                    throw new NotImplementedException("Unknown type " + ColumnType.ToString());
            }
        }

        /// <summary>
        /// Extracts the sorted list of assigned curve marker names.
        /// </summary>
        protected static IEnumerable<string> AssignedCurveMarkerNames(ICurveModel curve)
        {
            var assignedCurveMarkerNames = curve.Markers.AssignedCurveMarkerNames();
            // An empty list short-circuits to an empty sequence, so the Markers column joins to
            // "".
            if (assignedCurveMarkerNames.Count == 0)
            {
                return Enumerable.Empty<string>();
            }
            // Sorts in place the list returned by AssignedCurveMarkerNames, before it is handed
            // back.
            assignedCurveMarkerNames.Sort();
            return assignedCurveMarkerNames;
        }

        /// <summary>
        /// Whether this is equal to another object.
        /// </summary>
        /// <param name="other">Object to which to compare this.</param>
        /// <returns>True if equal; false otherwise.</returns>
        protected bool Equals(GeneralVariableSource other)
        {
            // When other is null, other?.ColumnType is null and the comparison is false.
            return this.ColumnType == other?.ColumnType;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The == operator here is reference equality, since this class does not overload it.
            if (this == obj)
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance with the same ColumnType.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((GeneralVariableSource)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash is the enum's integer value, which stays consistent with Equals because
            // both use only ColumnType.
            return (int)ColumnType;
        }
    }
}
