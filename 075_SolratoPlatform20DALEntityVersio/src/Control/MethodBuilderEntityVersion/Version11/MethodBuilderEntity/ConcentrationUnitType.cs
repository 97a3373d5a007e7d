/*
 * Concentration units with None as 0; Unit is 11 and Percent 12.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    public enum ConcentrationUnitType
    {
        None, uM, ug_per_ml, g_per_l, ng_per_ml, mM, nM, mg_per_ml, M, pM, pg_per_ml, Unit, Percent
    }
}
