/*
 * Holds a curve's ligand name, ligand weight and immobilization level, all of which may be null.
 * ImmobilizationLevel is set only by the constructor, while the ligand fields can be reassigned
 * within the assembly.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels {
    public class ImmobilizationDataModel {

        public string LigandName { get; internal set; }
        public int? LigandWeight { get; internal set; }
        public double? ImmobilizationLevel { get; private set; }

        public ImmobilizationDataModel(string ligandName, int? ligandWeight, double? immobilizationLevel) {
            LigandName = ligandName;
            LigandWeight = ligandWeight;
            ImmobilizationLevel = immobilizationLevel;
        }
    }
}
