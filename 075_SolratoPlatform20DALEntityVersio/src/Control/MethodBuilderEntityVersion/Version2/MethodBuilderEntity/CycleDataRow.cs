using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    //===========================================================================
    [DataContract]

    public class CycleDataRow
    {
        //===========================================================================
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }
        //---------------------------------------------------------------------------
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
        //---------------------------------------------------------------------------
    }
}
