/*
 * Lists concentration units, with None as 0, the value an unset field holds.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    public enum ConcentrationUnitType
    {
        None, uM, ug_per_ml, g_per_l, ng_per_ml, mM, nM, mg_per_ml, M, pM, pg_per_ml
    }
}
