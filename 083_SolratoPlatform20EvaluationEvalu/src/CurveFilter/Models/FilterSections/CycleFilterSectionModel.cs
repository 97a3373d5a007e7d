/*
 * Filter section for the cycles of one run. Its items are the cycle numbers the data provider
 * lists for that run, in the provider's order, and each starts included. Curves of other runs
 * always pass, while curves of this run pass only if their cycle number is included. Rebuilding
 * ignores the curves passed in, and preselection uses the base default condition.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class CycleFilterSectionModel : CurveFilterSectionModel
    {
        /// <summary>
        /// AddAllInternal reads the run from this field, while BelongsToRun reads it from the base
        /// Entity property.
        /// </summary>
        private readonly CurveFilterSectionEntity _entity;
        private readonly ICurveFilterDataProvider _curveFilterData;

        internal const string Name = "Cycles";

        public CycleFilterSectionModel(CurveFilterSectionEntity entity, ICurveFilterDataProvider curveFilterData)
            : base(entity)
        {
            _entity = entity ?? throw new ArgumentNullException(nameof(entity));
            _curveFilterData = curveFilterData ?? throw new ArgumentNullException(nameof(curveFilterData));
            // A run number of 2 gives "Cycles (Run 2)". The number is formatted with the current
            // culture.
            DisplayName = Name + " (Run " + curveFilterData.RunNumber(entity.Run).ToString(CultureInfo.CurrentCulture) + ")";
            // Only a new section is filled here; unlike the sensorgram type section, no
            // preselection happens in the constructor.
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal();
            }
        }

        public static CurveFilterSectionEntity CreateDefaultEntity(Guid run)
        {
            // The entity's Run ties this section to one run.
            var curveFilterSectionEntity = new CurveFilterSectionEntity(CurveFilterSectionType.CycleFilterSection, false)
            {
                Run = run
            };
            return curveFilterSectionEntity;
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            // The curves are ignored; items always come from the provider's cycle list.
            AddAllInternal();
        }

        private void AddAllInternal()
        {
            // Item order follows OrderedCycles. Each cycle of the run yields one included item.
            var orderedUsedCycleNumbers = _curveFilterData.OrderedCycles
                .Where(c => c.RunId.Equals(_entity.Run))
                .Select(cycle => cycle.CycleNumber);
            foreach (var cycleNumber in orderedUsedCycleNumbers)
            {
                AddItem(
                    new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(cycleNumber, true)));
            }
        }

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // With cycles 1 and 3 included, a curve of this run in cycle 2 is dropped, while a
            // curve of another run in cycle 2 passes.
            var filteredCurves = curvesToFilter.Where(
                c => !BelongsToRun(c.CurveOrigin.RunId)
                     || FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemIntegerKey(c.CurveOrigin.CycleNumber)));
            return filteredCurves;
        }

        private bool BelongsToRun(Guid runId)
        {
            return runId.Equals(Entity.Run);
        }
    }
}
