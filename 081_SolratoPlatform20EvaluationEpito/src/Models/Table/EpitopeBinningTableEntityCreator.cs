/*
 * Builds the stored table entities for epitope binning: the default column sources, the default
 * sort keys, and a two-way map between curve point source types and heat map column types. The
 * column and sort methods are lazy iterators. Nothing in them runs until a caller enumerates, and
 * each pass creates new entity objects. HeatMapEntityFor reads the fixed heat map table forwards,
 * and SourceTypeFor reads it backwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
    public static class EpitopeBinningTableEntityCreator
    {
        /// <summary>
        /// Holds a single entry, EmptyStringSource to None. It must stay declared before
        /// HeatMapEnumToSourceMap, because static initializers run in textual order and the reverse
        /// map is built from this one.
        /// </summary>
        private static readonly IReadOnlyDictionary<Type, EpitopeBinningHeatMapMetadataTypeDal> HeatMapSourceMap =
            new Dictionary<Type, EpitopeBinningHeatMapMetadataTypeDal>
            {
                {
                    typeof(EmptyStringSource),
                    EpitopeBinningHeatMapMetadataTypeDal.None
                }
            };

        /// <summary>
        /// Inverse of HeatMapSourceMap. ToDictionary would throw during type initialization if two
        /// source types shared one heat map value.
        /// </summary>
        private static readonly IReadOnlyDictionary<EpitopeBinningHeatMapMetadataTypeDal, Type>
            HeatMapEnumToSourceMap = HeatMapSourceMap.ToDictionary(p => p.Value, p => p.Key);

        /// <summary>
        /// Wraps the heat map column type for the source's runtime type in a new entity. Only
        /// EmptyStringSource is mapped, so any other source makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public static EpitopeBinningHeatMapColumnSourceEntity HeatMapEntityFor(ICurvePointSource curvePointSource)
        {
            return new EpitopeBinningHeatMapColumnSourceEntity
            {
                ColumnType = EnumForHeatMap(curvePointSource)
            };
        }

        /// <summary>
        /// Yields five sort keys, and the flag only swaps the second and fifth. With true the order
        /// is RunNumber, Channel, CycleId, AnalysisStepName, FlowCell. With false it is RunNumber,
        /// FlowCell, CycleId, AnalysisStepName, Channel. The table model passes true when its
        /// settings are not single-channel.
        /// </summary>
        public static IEnumerable<SortOrderEntity> DefaultSortOrder(bool useChannelForCalculateInside)
        {
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity()
                {
                    VariableType = GeneralVariableTypeDal.RunNumber
                }
            };
            if (useChannelForCalculateInside)
            {
                yield return new SortOrderEntity
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.Channel
                    }
                };
            }
            else
            {
                yield return new SortOrderEntity
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.FlowCell
                    }
                };
            }
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity()
                {
                    VariableType = GeneralVariableTypeDal.CycleId
                }
            };
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity()
                {
                    VariableType = GeneralVariableTypeDal.AnalysisStepName
                }
            };
            // Whichever of Channel and FlowCell was not used as the second key goes last, so each
            // appears exactly once whatever the flag.
            if (useChannelForCalculateInside)
            {
                yield return new SortOrderEntity
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.FlowCell
                    }
                };
            }
            else
            {
                yield return new SortOrderEntity
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.Channel
                    }
                };
            }
        }

        /// <summary>
        /// Yields the default columns in display order. General variables come first, then the six
        /// epitope binning columns, then the user-defined variable sources for the included curves.
        /// For a multi-run, multi-channel table the list starts RunNumber, CycleId, Channel.
        /// </summary>
        public static IEnumerable<CurveSourceEntity> CreateDefaultColumns(
            bool isSingleRun,
            bool isSingleChannel,
            IReadOnlyCollection<ICurveDataModel> includedCurves,
            IInjectionAssignmentsProvider injectionAssignmentsProvider
        )
        {
            // This is the only optional general column, so the general block holds eight entries
            // for several runs and seven for a single run.
            if (!isSingleRun)
            {
                yield return new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.RunNumber
                };
            }

            yield return new GeneralVariableSourceEntity
            {
                VariableType = GeneralVariableTypeDal.CycleId
            };

            // One slot holds FlowCell for single-channel data and Channel otherwise, so the
            // default columns show exactly one of the two.
            yield return new GeneralVariableSourceEntity
            {
                VariableType = isSingleChannel
                    ? GeneralVariableTypeDal.FlowCell
                    : GeneralVariableTypeDal.Channel
            };

            yield return new GeneralVariableSourceEntity
            {
                VariableType = GeneralVariableTypeDal.AnalysisStepName
            };

            yield return new GeneralVariableSourceEntity
            {
                VariableType = GeneralVariableTypeDal.AnalysisStepPurpose
            };

            yield return new GeneralVariableSourceEntity
            {
                VariableType = GeneralVariableTypeDal.Type
            };

            yield return new GeneralVariableSourceEntity
            {
                VariableType = GeneralVariableTypeDal.Excluded
            };

            yield return new GeneralVariableSourceEntity
            {
                VariableType = GeneralVariableTypeDal.Markers
            };

            // The two antibody number columns come before the four molar ratio columns, in a fixed
            // order.
            yield return new EpitopeBinningColumnSourceEntity
            {
                ColumnType = EpitopeBinningColumnTypeDal.PrimaryAntibodyNumber
            };

            yield return new EpitopeBinningColumnSourceEntity
            {
                ColumnType = EpitopeBinningColumnTypeDal.SecondaryAntibodyNumber
            };

            yield return new EpitopeBinningColumnSourceEntity
            {
                ColumnType = EpitopeBinningColumnTypeDal.MolarRatioAb1VsAg
            };

            yield return new EpitopeBinningColumnSourceEntity
            {
                ColumnType = EpitopeBinningColumnTypeDal.MolarRatioAgVsAb1
            };

            yield return new EpitopeBinningColumnSourceEntity
            {
                ColumnType = EpitopeBinningColumnTypeDal.MolarRatioAb2VsAb1
            };

            yield return new EpitopeBinningColumnSourceEntity
            {
                ColumnType = EpitopeBinningColumnTypeDal.MolarRatioAb2VsAg
            };


            // User-defined sources are computed only when enumeration reaches this point, using
            // the curves and injection assignments passed in. They always follow every built-in
            // column.
            foreach (var source in UserDefinedColumnsEntityCreator.SourceEntitiesForUserDefinedVariables(includedCurves, injectionAssignmentsProvider))
            {
                yield return source;
            }
        }
        /// <summary>
        /// Indexes by the exact runtime type, so a subclass of EmptyStringSource is not found
        /// either.
        /// </summary>
        private static EpitopeBinningHeatMapMetadataTypeDal EnumForHeatMap(ICurvePointSource curvePointSource) => HeatMapSourceMap[curvePointSource.GetType()];

        /// <summary>
        /// Reverse lookup. Only None is mapped, so any other column type throws
        /// KeyNotFoundException.
        /// </summary>
        public static Type SourceTypeFor(
            EpitopeBinningHeatMapMetadataTypeDal columnType
        ) => HeatMapEnumToSourceMap[columnType];
    }
}
