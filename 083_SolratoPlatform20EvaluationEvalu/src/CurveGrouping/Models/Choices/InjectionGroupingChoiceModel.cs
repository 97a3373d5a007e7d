/*
 * Base for grouping choices whose key comes from one injection of a curve. Each lookup maps the
 * entity's injection grouping type by name onto an AssignableInjectionType. It then asks
 * _assignableInjections which injection is assigned to that type and fetches that injection model
 * from the curve. Subclasses read one value off the model and pass its text through
 * ConvertEmptyStrings.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public abstract class InjectionGroupingChoiceModel : GroupingChoiceModel
    {
        private readonly IAssignableInjections _assignableInjections;

        protected InjectionGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
            _assignableInjections = assignableInjections;
        }

        /// <summary>
        /// The named sub-injection this choice targets: None here, and A or B in the choices that
        /// read one half of a dual injection.
        /// </summary>
        public virtual NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.None;

        protected InjectionGroupingChoiceEntity Entity => (InjectionGroupingChoiceEntity)base.Entity;

        public InjectionGroupingType InjectionGroupingType => Entity.InjectionGroupingType;

        /// <summary>
        /// This is recomputed on every access, so a change of assigned injection applies to the
        /// next key without rebuilding the choice. Named sub-injection details are dropped from the
        /// result.
        /// </summary>
        public InjectionTypeAndIndexModel InjectionTypeAndIndex =>
            _assignableInjections.AssignedInjection(EnumConverter.MapByName<AssignableInjectionType>(InjectionGroupingType)).ToTypeAndIndexIgnoreNamedSubInjection();

        protected IInjectionModel GetInjectionModel(ICurveModel curve)
        {
            return curve.Injections.GetInjectionModel(InjectionTypeAndIndex);
        }

        protected static string ConvertEmptyStrings(string textForConversion)
        {
            if (!string.IsNullOrEmpty(textForConversion))
            {
                return textForConversion;
            }

            //We want to have a specific and a different text for this empty case to prevent unwanted grouping in case of different empty keys!
            return "N/A";
        }
    }
}
