/*
 * Short-backed table kinds; besides the default None, the only member is KineticResultTable (1).
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum TableTypeDal : short
    {
        #region KinecticTableType

        None = 0,

        KineticResultTable = 1

        #endregion //KinecticTableType
    }
}
