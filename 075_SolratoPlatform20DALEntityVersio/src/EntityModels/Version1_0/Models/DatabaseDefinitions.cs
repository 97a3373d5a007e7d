/*
 * Holds the item-name length limit of 100 as a const, which is compiled into each caller.
 */
using System;
using System.Resources;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public static class DatabaseDefinitions
    {
        #region fields

        public const int ItemNameLength = 100;

        #endregion //fields
    }
}
