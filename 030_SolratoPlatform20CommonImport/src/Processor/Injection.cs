/*
 * Wraps one InjectData under construction together with its parsed argument and purpose. As events
 * arrive, InjectionCollection sets its ready time and flow cells. Afterwards, InjectionCreator
 * asks ContainsFlowCell for each curve and clones the data, so each matching curve gets its own
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal class Injection
    {
        /// <summary>
        /// Stays null until AssignFlowCells runs; while null, ContainsFlowCell treats the injection
        /// as covering every flow cell.
        /// </summary>
        private HashSet<short> _flowCells;

        public InjectData InjectData { get; }

        public InjectionArgument InjectionArgument { get; }

        public InjectionPurpose InjectionPurpose { get; }

        public Injection(InjectData injectData, InjectionArgument injectionArgument, InjectionPurpose injectionPurpose)
        {
            InjectData = injectData;
            InjectionArgument = injectionArgument;
            InjectionPurpose = injectionPurpose;
        }

        public void AssignFlowCells(string flowCells)
        {
            // Turns "1,2,4" into {1,2,4}, collapsing duplicates and replacing any earlier set. An
            // empty part such as in "1,,2" throws FormatException, and a value outside short range
            // throws OverflowException.
            _flowCells = new HashSet<short>(flowCells.Split(',').Select(f => short.Parse(f, NumberStyles.Integer, CultureInfo.InvariantCulture)));
        }

        public bool ContainsFlowCell(short flowCell)
        {
            return _flowCells == null || _flowCells.Contains(flowCell);
        }

        public void UpdateReadyTime()
        {
            // ReadyTime becomes the later of stop and dissociation end. For example, stop 120 with
            // end 300 gives 300. If only one is set, that one is used, and with neither set
            // ReadyTime keeps its previous value.
            var stopTime = InjectData.StopTime;
            var dissociationEndTime = InjectData.DissociationEndTime;

            if (stopTime.HasValue && dissociationEndTime.HasValue)
            {
                InjectData.ReadyTime = Math.Max(stopTime.Value, dissociationEndTime.Value);
            }
            else if (stopTime.HasValue)
            {
                InjectData.ReadyTime = stopTime.Value;
            }
            else if (dissociationEndTime.HasValue)
            {
                InjectData.ReadyTime = dissociationEndTime.Value;
            }
        }

        public InjectData CloneInjectData()
        {
            // Copies only the fields listed. Others, such as DilutionFactor and
            // InjectMetaDataCollection, keep a new InjectData's initial values until
            // ApplyCurveMetadata fills them for the curve.
            return new InjectData
            {
                Index = InjectData.Index,
                InjectType = InjectData.InjectType,
                ControlType = InjectData.ControlType,
                StartTime = InjectData.StartTime,
                StopTime = InjectData.StopTime,
                ReadyTime = InjectData.ReadyTime,
                DissociationEndTime = InjectData.DissociationEndTime,
                ContactTime = InjectData.ContactTime,
                DissociationTime = InjectData.DissociationTime,
                PlateIdentity = InjectData.PlateIdentity,
                Position = InjectData.Position,
                Solution = InjectData.Solution,
                Concentration = InjectData.Concentration,
                MolecularWeight = InjectData.MolecularWeight,
                Flow = InjectData.Flow,
                MixSolution = InjectData.MixSolution,
                MixFraction = InjectData.MixFraction,
                WarningType = InjectData.WarningType,
                ConcentrationUsed = InjectData.ConcentrationUsed,
                MolecularWeightUsed = InjectData.MolecularWeightUsed,
                DilutionFactorUsed = InjectData.DilutionFactorUsed
            };
        }
    }
}
