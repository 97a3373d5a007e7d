using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    ///   In the XML file this class will be serialized to "CurveFilterSectionItemKeyEntity" and "CurveFilterSectionItemConcentrationsKeyEntity" (that is unfortunate!)
    /// </summary>
    [DataContract]
    // When a new item is added to export list a list item type should be added to the following attribute
    // the version checker tool has to be incremented with one because it is not possible to know which known types are in use
    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        // HACK XML serialization bug (sorry, but I see no other possibility at the moment): 
        // property has to have a public setter otherwise the name of class CurveFilterSectionItemConcentrationsKeyEntity is lost without the setter
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
