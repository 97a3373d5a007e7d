/*
 * Defines the item-name length of 100 as a compile-time constant.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public static class DatabaseDefinitions
    {
        #region fields

        public const int ItemNameLength = 100;

        #endregion //fields
    }
}
