using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum ConcentrationUnitType
    {
        /// <summary>
        /// There are eleven units, None 0 to pg_per_ml 10, with nM 6, mg_per_ml 7 and M 8.
        /// </summary>
        None,
        uM,
        ug_per_ml,
        g_per_l,
        ng_per_ml,
        mM,
        nM,
        mg_per_ml,
        M,
        pM,
        pg_per_ml
    }
}
