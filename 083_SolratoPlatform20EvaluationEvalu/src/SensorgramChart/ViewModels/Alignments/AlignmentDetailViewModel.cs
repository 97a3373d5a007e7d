/*
 * Wraps one alignment detail model for display and gives it value equality based on that model, so
 * view models over equal models compare and hash alike. DisplayName chooses its text from the
 * detail type: the report point key name, or an injection name built from the injection's fields.
 */
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments
{
    public class AlignmentDetailViewModel : ValidatingViewModel
    {
        public AlignmentDetailModel Model { get; private set; }

        public string DisplayName {
            get
            {
                // The casts rely on AlignmentDetailType matching the model's runtime type; a
                // mismatch throws InvalidCastException, and any type other than these two throws
                // InvalidOperationException.
                switch (Model.AlignmentDetailType)
                {
                    case AlignmentDetailType.ReportPointDetail:
                        return ((ReportPointDetailModel) Model).ReportPointKey.Name;
                    case AlignmentDetailType.InjectionDetail:
                        var injectionDetail = (InjectionDetailModel) Model;
                        return InjectionDisplayName.Create(injectionDetail.InjectType,
                            injectionDetail.InjectionEvent,
                            injectionDetail.InjectionIndex,
                            injectionDetail.SubInjectionIndex,
                            injectionDetail.HasMultipleSubInjections);
                    default: 
                        throw new System.InvalidOperationException();
                }
            }
        }

        public AlignmentDetailViewModel(AlignmentDetailModel model)
        {
            Model = model;
        }

        /// <summary>
        /// A null model hashes to 0, which agrees with Equals, because object.Equals treats two
        /// null models as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return Model?.GetHashCode() ?? 0;
        }

        public bool Equals(AlignmentDetailViewModel other)
        {
            return object.Equals(Model, other?.Model );
        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }
            if( ReferenceEquals( this, obj))
            {
                return true;
            }

            // Requiring the exact runtime type keeps equality symmetric, since a derived instance
            // never equals a base instance.
            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlignmentDetailViewModel) obj);
        }
    }
}
