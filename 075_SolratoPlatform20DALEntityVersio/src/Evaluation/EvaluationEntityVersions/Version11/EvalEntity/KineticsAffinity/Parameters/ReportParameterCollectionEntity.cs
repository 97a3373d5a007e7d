using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
{
    // http://msdn.microsoft.com/en-us/library/ms731045.aspx
    // IMPORTANT: DO NOT set the [DataContractAttribute] !!!
    //  + if this class belongs to a parent class that is versioned: [KnownType(typeof(...))] at the parent class, only!
    //  + if this class belongs to a parent class that is NOT versioned: [DataContract] and [DataMember] mandatory
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Deep copy: every item is cloned, so edits to clone items do not touch the original; a
        /// null Items throws.
        /// </summary>
        public ReportParameterCollectionEntity Clone()
        {
            var result = new ReportParameterCollectionEntity
                         {
                             Items = Items.ConvertAll(i => i.Clone())
                         };
            return result;
        }
    }
}
