/*
 * Base for fit-model view models: it keeps the fit model, builds the global parameter table
 * through a creator that gets this instance as its callback, and builds the initial value table
 * lazily. Derived classes supply the fit curves, boundary curves and global parameter lookup.
 * FitsAndResidualCurves pairs fit curves with residual curves as one return value.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public abstract class FitModelViewModelBase : PropertyChangedNotifier, IGlobalParameterTableCreatorCallback
    {
        public FitModel FitModel { get; private set; }
        private readonly GlobalParameterTableCreator _globalParameterTableCreator;
        private InitialValueTableViewModel _initialValueTable;
        private readonly IGxPFeature _gxPFeature;

        protected FitModelViewModelBase(FitModel fitModel, IGxPFeature gxPFeature)
        {
            FitModel = fitModel;
            _gxPFeature = gxPFeature;
            // The creator gets this instance while a derived constructor body has not yet run, so
            // derived fields are still unset at this point.
            _globalParameterTableCreator = new GlobalParameterTableCreator(fitModel, this);
        }

        public abstract FitsAndResidualCurves CreateFitsAndCurves(bool createResiduals, bool isLogarithmic);

        public abstract IEnumerable<ICalculatedCurve> CreateFitCurves(bool isLogarithmicScale, bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves);

        public abstract IEnumerable<IChartBoundary> CreateBoundaryCurves(bool isLogarithmicScale, bool createAffinityLines, bool showRmaxExpectedAndExtraCurves);

        public abstract FittedParameterItem GetGlobalParameter(KinCurveModel curve, TemplateParameterItem templateParameter);

        public SeriesParameterTableViewModel CreateGlobalParameterTable(string topHeaderText)
        {
            return _globalParameterTableCreator.Create(topHeaderText);
        }

        /// <summary>
        /// Rebuilds the table from the current settings, so call it again after template parameters
        /// or fit options change.
        /// </summary>
        public void UpdateInitialValueTable()
        {
            var initialValueRows = new List<InitialValueTableRowViewModel>();

            foreach (var templateParameter in FitModel.Settings.TemplateParameters)
            {
                // A row is made only for a parameter with at least one fit option that is not a
                // drift parameter with a single option.
                if (templateParameter.FitOptions.FitOptions != null && templateParameter.FitOptions.FitOptions.Count > 0 && !templateParameter.IsDriftWithSingleOption)
                {
                    initialValueRows.Add(new InitialValueTableRowViewModel(FitModel.Settings.FitPurpose, FitModel.Settings.Name, templateParameter, _gxPFeature));
                }
            }
            // The new table replaces the previous one rather than updating it.
            _initialValueTable = new InitialValueTableViewModel(initialValueRows, _gxPFeature, null);
        }

        public InitialValueTableViewModel InitialValueTable
        {
            get
            {
                // Built on first read; later reads return the same instance until
                // UpdateInitialValueTable runs again.
                if (_initialValueTable == null) UpdateInitialValueTable();
                return _initialValueTable;
            }
        }
    }

    public class FitsAndResidualCurves
    {
        public List<ICalculatedCurve> FitCurves { get; private set; }
        public List<IChartCurve> ResidualCurves { get; private set; }

        public FitsAndResidualCurves(List<ICalculatedCurve> fitCurves, List<IChartCurve> residualCurves)
        {
            FitCurves = fitCurves;
            ResidualCurves = residualCurves;
        }
    }
}
