/*
 * Describes what a vial holds: the solution, the row type, a list of variables sorted by name, and
 * three optional numbers (concentration, molecular weight, dilution). The With methods return a
 * new vial that differs in one of those numbers. Equality and the hash code use Solution, the
 * three numbers and the sorted variables. They ignore PositionRowType, IsChannelUsed and
 * ConcentrationUnit. PositioningVialVariable compares name, value and value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Attributes;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.Positioning
{
    [DataContract]
    public class PositioningVial
    {
        /// <summary>
        /// All three numeric values start as NotUsed. The With methods set them afterwards.
        /// </summary>
        public PositioningVial(string solution, PositionRowType positionRowType, IEnumerable<PositioningVialVariable> variables, bool isChannelUsed
        )
            : this(solution,
                   PositioningValue<double?>.NotUsed,
                   PositioningValue<double?>.NotUsed,
                   PositioningValue<double?>.NotUsed,
                   positionRowType,
                   variables,
                   isChannelUsed)
        { }

        private PositioningVial(string solution,
                                PositioningValue<double?> concentration,
                                PositioningValue<double?> molecularWeight,
                                PositioningValue<double?> dilution,
                                PositionRowType positionRowType,
                                IEnumerable<PositioningVialVariable> variables, bool isChannelUsed)
        {
            Solution = solution;
            Concentration = concentration;
            MolecularWeight = molecularWeight;
            Dilution = dilution;
            PositionRowType = positionRowType;
            // Sorting by Name makes SequenceEqual and the hash independent of the input order.
            // Variables that share a name keep their input order, because OrderBy is stable.
            Variables = variables.OrderBy(v => v.Name).ToList();
            IsChannelUsed = isChannelUsed;
        }

        [DataMember]
        public PositionRowType PositionRowType { get; private set; }

        [DataMember]
        public string Solution { get; private set; }

        [DataMember]
        public PositioningValue<double?> Concentration { get; private set; }

        [DataMember]
        public PositioningValue<double?> MolecularWeight { get; private set; }

        [DataMember]
        public PositioningValue<double?> Dilution { get; private set; }

        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; private set; }
        /// <summary>
        /// Settable, not a DataMember, and not part of equality.
        /// </summary>
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Unit of Concentration, set by the command that fills the vial; not a DataMember and not part of equality.
        /// </summary>
        public ConcentrationUnit ConcentrationUnit { get; set; }

        /// <summary>
        /// The copy is built through the private constructor, which does not set ConcentrationUnit,
        /// so the copy gets the default unit.
        /// </summary>
        public PositioningVial WithConcentration(PositioningValue<double?> concentration)
        {
            return new PositioningVial(Solution, concentration, MolecularWeight, Dilution, PositionRowType, Variables, IsChannelUsed);
        }

        public PositioningVial WithMolecularWeight(PositioningValue<double?> molecularWeight)
        {
            return new PositioningVial(Solution, Concentration, molecularWeight, Dilution, PositionRowType, Variables, IsChannelUsed);
        }

        public PositioningVial WithDilution(PositioningValue<double?> dilution)
        {
            return new PositioningVial(Solution, Concentration, MolecularWeight, dilution, PositionRowType, Variables, IsChannelUsed);
        }

        /// <summary>
        /// Variables are compared in order with PositioningVialVariable.Equals. Because both lists
        /// are sorted by name, the same set of variables matches.
        /// </summary>
        protected bool Equals(PositioningVial other)
        {
            if (other == null)
            {
                return false;
            }
            return string.Equals(Solution, other.Solution) && Concentration.Equals(other.Concentration) && MolecularWeight.Equals(other.MolecularWeight) && Dilution.Equals(other.Dilution) && Variables.SequenceEqual(other.Variables);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means an EmptyPositioningVial never equals a plain
            // PositioningVial, even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((PositioningVial)obj);
        }

        public override int GetHashCode()
        {
            // Multiply-by-397 and XOR combining over the same fields that Equals uses. The
            // multiplication wraps on overflow in the default unchecked context.
            var hashCode = Solution != null ? Solution.GetHashCode() : 0;
            hashCode = (hashCode * 397) ^ Concentration.GetHashCode();
            hashCode = (hashCode * 397) ^ MolecularWeight.GetHashCode();
            hashCode = (hashCode * 397) ^ Dilution.GetHashCode();

            foreach (var variable in Variables)
            {
                hashCode = (hashCode * 397) ^ variable.GetHashCode();
            }
            return hashCode;
        }
    }

    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
        /// <summary>
        /// An empty vial has solution "Empty", row type Injection, no variables, and its channel
        /// unused.
        /// </summary>
        public EmptyPositioningVial()
            : base("Empty", PositionRowType.Injection, Enumerable.Empty<PositioningVialVariable>(), false) { }
    }

    [DataContract]
    public class PositioningVialVariable
    {
        public PositioningVialVariable(string name, object value, int valueType)
        {
            Name = name;
            Value = value;
            ValueType = valueType;
        }

        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public object Value { get; private set; }

        [DataMember]
        public int ValueType { get; private set; }

        protected bool Equals(PositioningVialVariable other)
        {
            if (other == null)
            {
                return false;
            }
            // Value is compared with object.Equals, so boxed values use their own Equals; a boxed
            // int 1 and a boxed double 1.0 are not equal.
            return string.Equals(Name, other.Name) && object.Equals(Value, other.Value) && ValueType == other.ValueType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PositioningVialVariable)obj);
        }

        public override int GetHashCode()
        {
            var variableHashCode = Name != null ? Name.GetHashCode() : 0;
            variableHashCode = (variableHashCode * 397) ^ (Value != null ? Value.GetHashCode() : 0);
            // ValueType is XORed in as is, matching the field compared in Equals.
            variableHashCode = (variableHashCode * 397) ^ ValueType;
            return variableHashCode;
        }
    }
}
