/*
 * Models a method for immobilization runs, which always reports IsImmobilization and starts with a
 * data collection rate of 1. Setting AnalysisTemperature stores the value and pushes it to each
 * assay step present at that moment. Steps added later are not updated by that assignment.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    [DataContract(Name = "ImmobilizationMethod")]
    public class ImmobilizationMethod : Method
    {
        public string StoredChip { get; set; }

        public bool IsCustomMode { get; set; }

        public override bool IsImmobilization
        {
            get { return true; }
        }

        private int _analysisTemerature;

        public int AnalysisTemperature
        {
            get { return _analysisTemerature; }
            set
            {
                _analysisTemerature = value;
                if (AssaySteps != null)
                {
                    foreach (var step in AssaySteps)
                    {
                        step.AnalysisTemperature = value;
                    }
                }
            }
        }

        public ImmobilizationMethod()
        {
            DataCollectionRate = 1;
        }
    }
}
