using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
{
    // http://msdn.microsoft.com/en-us/library/ms731045.aspx
    // IMPORTANT: DO NOT set the [DataContractAttribute] !!!
    //  + if this class belongs to a parent class that is versioned: [KnownType(typeof(...))] at the parent class, only!
    //  + if this class belongs to a parent class that is NOT versioned: [DataContract] and [DataMember] mandatory
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Deep copy of the item list; a null Items throws.
        /// </summary>
        public TemplateParameterCollectionEntity Clone()
        {
            var result = new TemplateParameterCollectionEntity
                         {
                             Items = Items.ConvertAll(i => i.Clone())
                         };
            return result;
        }
    }
}
