/*
 * Concentration units numbered by position, from None at 0 to pg_per_ml at 10; reordering members
 * changes their integers.
 */
using System.Resources;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    using System;

    public enum ConcentrationUnitType
    {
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
