/*
 * An assay step of type SetTemperature that carries nullable sample compartment and flow cell
 * temperatures; the named constructor sets both to 25, and the parameterless one leaves them null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class AssayStepTemperatures : AssayStep
    {
        #region Public Constructors

        public AssayStepTemperatures()
        {
        }

        public AssayStepTemperatures(int nameIdentifier, string stepName)
            : base(new List<ChannelSelection>(), AssayStepType.SetTemperature, nameIdentifier, stepName)
        {
            SampleCompartmentTemperature = 25;
            FlowCellTemperature = 25;
        }

        #endregion

        #region Public methods

        public AssayStepTemperatures Clone(AssayStepCollection assayStepList)
        {
            // MemberwiseClone copies shallowly, so any reference-typed fields stay shared with the
            // original. Only the name identifier and name are replaced, with fresh values from
            // IdHandler, so the clone is distinct within assayStepList.
            var clone = (AssayStepTemperatures) MemberwiseClone();
            clone.NameIdentifier = IdHandler.GenerateAssayStepIndex(assayStepList, clone.AssayStepType, out var name);
            clone.Name = name;
            return clone;
        }

        #endregion

        #region Public properties

        public int? SampleCompartmentTemperature { get; set; }

        public int? FlowCellTemperature { get; set; }

        #endregion
    }
}
