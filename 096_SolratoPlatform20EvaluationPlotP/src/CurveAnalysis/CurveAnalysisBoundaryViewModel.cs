/*
 * Abstract base for a boundary row tied to one curve-analysis group model. Response reads and
 * writes through the virtual GetResponse and SetResponse pair, which subclasses override to map
 * onto one of the model's limits; the base versions return null and ignore writes. ModelUpdated
 * lets an owner raise a change notification for Response after the model has changed elsewhere.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public abstract class CurveAnalysisBoundaryViewModel: PropertyChangedNotifier, IBoundaryViewModel
    {
        public abstract bool SetResponseFromReferenceLine(double? value);

        protected CurveAnalysisGroupModelBase Model { get; set; }

        protected ICurveAnalysisBoundaryCallback DataCallback { get; set; }

        protected CurveAnalysisBoundaryViewModel(ICurveAnalysisBoundaryCallback dataCallback, CurveAnalysisGroupModelBase model)
        {
            Model = model;
            IsActive = true;
            DataCallback = dataCallback;
        }

        /// <summary>
        /// Set to true in the constructor and has no setter, so it stays true for the object's
        /// lifetime.
        /// </summary>
        public bool IsActive { get; }

        public double? Response
        {
            get { return GetResponse(); }
            set { SetResponse(value); }
        }

        public virtual double? GetResponse()
        {
            return null;
        }

        public virtual void SetResponse(double? response)
        {
        }

        public virtual string GroupName => Model.Name;

        public void ModelUpdated()
        {
            RaisePropertyChanged(() => Response);
        }
    }
}
