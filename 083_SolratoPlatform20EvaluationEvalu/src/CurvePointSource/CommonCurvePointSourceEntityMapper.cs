using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;
using System.Diagnostics.CodeAnalysis;
using DalCurveSourceEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.CurveSourceEntity;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using ResponseTypeDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ResponseTypeDal;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Provider for mapping the source for a table column to an entity that contains the source.
    /// </summary>
    public class CommonCurvePointSourceEntityMapper : ICurvePointSourceEntityMapper
    {
        /// <summary>
        /// Gets a new instance of the mapper.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type is immutable.")]
        public static CommonCurvePointSourceEntityMapper Default => new CommonCurvePointSourceEntityMapper();

        /// <summary>
        /// Gets the formula point source <see cref="IFormulaPointSourceEntityMapper"/>.
        /// </summary>
        public IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }

        /// <summary>
        /// The private constructor forces use of Default, which hands out a fresh instance per
        /// call; the formula mapper receives this instance so it can map nested sources back
        /// through it.
        /// </summary>
        private CommonCurvePointSourceEntityMapper()
        {
            FormulaPointSourceEntityMapper = new FormulaPointSourceEntityMapper(this);
        }

        /// <summary>
        /// Creates an entity from a curve point source.
        /// </summary>
        /// <param name="curvePointSource">Source to convert to an entity.</param>
        /// <returns>An entity based on the source, or null if the source is null.</returns>
        /// <exception cref="ArgumentException">Not a known type of <see cref="ICurvePointSource"/>.</exception>
        public DalCurveSourceEntity EntityFromSource(ICurvePointSource curvePointSource)
        {
            // Pattern order matters: ReportPointSource is matched as the base class, so all three
            // report point subclasses share one entity type and are told apart only by
            // ResponseType.
            switch (curvePointSource)
            {
                case GeneralVariableSource generalVariableSource:
                    return new GeneralVariableSourceEntity() { VariableType = EnumConverter.MapByNameFast<GeneralVariableTypeDal>(generalVariableSource.ColumnType) };
                case InjectVariableSource injectVariableSource:
                    return new InjectVariableSourceEntity() { Inject = injectVariableSource.Inject.Entity, InjectVariable = EnumConverter.MapByNameFast<InjectVariableTypeDal>(injectVariableSource.InjectVariable) };
                case ReportPointSource reportPointSource:
                    // The response type is stored alongside the key because SourceFromEntity needs
                    // it to choose which subclass to rebuild.
                    return new ReportPointSourceEntity() { ReportPointKey = reportPointSource.ReportPoint?.Entity, ResponseType = EnumConverter.MapByNameFast<ResponseTypeDal>(reportPointSource.ResponseType) };
                case UserDefinedVariableSource userDefinedVariableSource:
                    return new UserDefinedVariableSourceEntity() { InjectionTypeAndIndexModel = userDefinedVariableSource.InjectionTypeAndIndexModel.Entity, IsNumeric = userDefinedVariableSource.IsNumeric, Name = userDefinedVariableSource.Name };
                case SubtractionCurvePointSource subtractionCurvePointSource:
                    // The subtraction source has no state, so the entity carries nothing beyond
                    // its type.
                    return new SubtractionCurvePointSourceEntity();
                // Null maps to null so an absent column source round-trips; any other unknown type
                // throws rather than being silently dropped.
                case null:
                    return null;
                default:
                    throw new ArgumentException("Invalid curvePointSource.", nameof(curvePointSource));
            }
        }

        /// <summary>
        /// Creates a curve source from an entity.
        /// </summary>
        /// <param name="curveSourceEntity">Curve source entity to convert to a source.</param>
        /// <returns>A source based on the entity, or null if the entity is null.</returns>
        /// <exception cref="InvalidOperationException">Cannot convert a response type of invalid to a report point source.</exception>
        /// <exception cref="ArgumentException">Not a known kind of <see cref="DalCurveSourceEntity"/>.</exception>
        public ICurvePointSource SourceFromEntity(DalCurveSourceEntity curveSourceEntity)
        {
            switch (curveSourceEntity)
            {
                case GeneralVariableSourceEntity generalVariableSourceEntity:
                    return new GeneralVariableSource(EnumConverter.MapByNameFast<GeneralVariableType>(generalVariableSourceEntity.VariableType));
                case InjectVariableSourceEntity injectVariableSourceEntity:
                    return new InjectVariableSource(new InjectionTypeAndIndexModel(injectVariableSourceEntity.Inject), EnumConverter.MapByNameFast<InjectVariableType>(injectVariableSourceEntity.InjectVariable));
                case ReportPointSourceEntity reportPointSourceEntity:
                    // ResponseTypeDal values other than these three cannot become a report point
                    // source and raise InvalidOperationException instead of ArgumentException.
                    switch (reportPointSourceEntity.ResponseType)
                    {
                        case ResponseTypeDal.RelativeResponse:
                            // A null stored key passes through to ReportPointDataModelKey; the
                            // source constructor then rejects a null key, so a report point entity
                            // without a key cannot be loaded.
                            return new RelativeReportPointSource(new ReportPointDataModelKey(reportPointSourceEntity.ReportPointKey));
                        case ResponseTypeDal.AbsoluteResponse:
                            return new AbsoluteReportPointSource(new ReportPointDataModelKey(reportPointSourceEntity.ReportPointKey));
                        case ResponseTypeDal.Slope:
                            return new SlopeReportPointSource(new ReportPointDataModelKey(reportPointSourceEntity.ReportPointKey));
                        default: throw new InvalidOperationException("Invalid response type.");
                    }

                case UserDefinedVariableSourceEntity userDefinedVariableSourceEntity:
                    return new UserDefinedVariableSource(new InjectionTypeAndIndexModel(userDefinedVariableSourceEntity.InjectionTypeAndIndexModel), userDefinedVariableSourceEntity.Name, userDefinedVariableSourceEntity.IsNumeric);
                case SubtractionCurvePointSourceEntity subtractionCurvePointSourceEntity:
                    // A new instance is created for every load; equality for this type falls back
                    // to reference equality, as it overrides neither Equals nor GetHashCode.
                    return new SubtractionCurvePointSource();
                case null:
                    return null;
                default:
                    throw new ArgumentException("Invalid curveSourceEntity.", nameof(curveSourceEntity));
            }
        }
    }
}
