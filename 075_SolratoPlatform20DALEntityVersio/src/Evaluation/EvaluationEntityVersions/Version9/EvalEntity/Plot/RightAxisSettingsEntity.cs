// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
{
   /// <summary>
   /// Right-axis scale settings: log and autoscale flags plus a float minimum and maximum, all
   /// starting at false or 0.
   /// </summary>
   public class RightAxisSettingsEntity
   {
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
   }
}
