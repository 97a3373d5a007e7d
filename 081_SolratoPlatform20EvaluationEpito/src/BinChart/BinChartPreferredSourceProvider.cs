/*
 * Picks a default metadata column and antibody order for the bin chart. It tries, in turn, a
 * user-defined variable tied to the primary or secondary antibody injection, then any user-defined
 * variable, then the matching bin number column, and finally the first column. The allowed orders
 * limit which order-specific steps run. GetPreferredSourceAndOrder allows both orders and tries
 * First before Second, while GetPreferredSourceForOrder allows only the given order and keeps just
 * the column.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartPreferredSourceProvider : IBinChartPreferredSourceProvider
    {
        private readonly IBinChartColumnProvider _columnProvider;
        private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;

        public BinChartPreferredSourceProvider(
            IBinChartColumnProvider columnProvider,
            EpitopeBinningAssignableInjectionsModel assignableInjections)
        {
            _columnProvider = columnProvider;
            _assignableInjections = assignableInjections;
        }

        public BinChartPreferredSourceAndOrder GetPreferredSourceAndOrder()
        {
            return GetPreferredSourceAndOrderForOrderInCollection(AllOrders);
        }

        public CurveSourceColumnModel GetPreferredSourceForOrder(BinChartAntibodyOrder antibodyOrder)
        {
            return GetPreferredSourceAndOrderForOrderInCollection(new[] { antibodyOrder }).MetadataSource;
        }

        private BinChartPreferredSourceAndOrder GetPreferredSourceAndOrderForOrderInCollection(IReadOnlyCollection<BinChartAntibodyOrder> orderCollection)
        {
            // Takes one snapshot of the current columns so every step below sees the same list.
            var allSourcesList = _columnProvider.CurrentColumns.ToList();
            // Only user-defined variable columns are considered in the first three steps.
            var sources = allSourcesList.Where(s => s.Source is UserDefinedVariableSource).ToList();

            CurveSourceColumnModel metadataSource;
            if (orderCollection.Contains(BinChartAntibodyOrder.First))
            {
                metadataSource = FindSource(sources, _assignableInjections.PrimaryAntibodyInjection);
                if (metadataSource != null)
                {
                    return Create(metadataSource, BinChartAntibodyOrder.First);
                }
            }

            if (orderCollection.Contains(BinChartAntibodyOrder.Second))
            {
                metadataSource = FindSource(sources, _assignableInjections.SecondaryAntibodyInjection);
                if (metadataSource != null)
                {
                    return Create(metadataSource, BinChartAntibodyOrder.Second);
                }
            }

            // With no injection match, any user-defined variable is chosen and paired with the
            // first allowed order, which is First for GetPreferredSourceAndOrder.
            metadataSource = sources.FirstOrDefault();
            if (metadataSource != null)
            {
                return Create(metadataSource, orderCollection.First());
            }

            //if no user defined variable found, find bin source found, and set to that order
            if (orderCollection.Contains(BinChartAntibodyOrder.First))
            {
                // Falls back to the primary antibody's bin number column when no user-defined
                // variable exists.
                metadataSource = allSourcesList.FirstOrDefault(s => s.Source is BinNumberPrimaryAntibodySource);
                if (metadataSource != null)
                {
                    return Create(metadataSource, BinChartAntibodyOrder.First);
                }
            }

            if (orderCollection.Contains(BinChartAntibodyOrder.Second))
            {
                metadataSource = allSourcesList.FirstOrDefault(s => s.Source is BinNumberSecondaryAntibodySource);
                if (metadataSource != null)
                {
                    return Create(metadataSource, BinChartAntibodyOrder.Second);
                }
            }

            //last chance, use any source we first find
            metadataSource = allSourcesList.FirstOrDefault();
            // With no columns at all, this returns a null metadata source.
            return Create(metadataSource, orderCollection.First());
        }

        private static CurveSourceColumnModel FindSource(IReadOnlyCollection<CurveSourceColumnModel> sources, EpitopeBinningAssignableInjection injection)
        {
            // No match is possible when there are no variables, or when the injection is missing,
            // none or the immobilized ligand.
            if (!sources.Any() || injection == null || injection.IsNone || injection.IsImmobilizedLigand)
            {
                return null;
            }

            InjectionTypeAndIndexModel typeAndIndex = injection.TypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();
            // The cast holds because only UserDefinedVariableSource columns are passed in.
            // Matching uses Equals on the type-and-index models, so the first variable with an
            // equal model is chosen.
            return sources.FirstOrDefault(s => Equals(((UserDefinedVariableSource)s.Source).InjectionTypeAndIndexModel, typeAndIndex));
        }

        private static BinChartPreferredSourceAndOrder Create(CurveSourceColumnModel metadataSource, BinChartAntibodyOrder antibodyOrder)
        {
            return new BinChartPreferredSourceAndOrder(metadataSource, antibodyOrder);
        }

        /// <summary>
        /// The array order sets priority: First is checked before Second in each order-specific
        /// step.
        /// </summary>
        private static readonly IReadOnlyCollection<BinChartAntibodyOrder> AllOrders =
            new[] { BinChartAntibodyOrder.First, BinChartAntibodyOrder.Second };
    }
}
