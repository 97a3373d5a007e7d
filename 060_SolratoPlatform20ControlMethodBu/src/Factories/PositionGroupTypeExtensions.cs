using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    /// <summary>
    /// Class for extensions on PositionGroupType
    /// </summary>
    public static class PositionGroupTypeExtensions
    {
        /// <summary>
        /// Mix and return positions must never be shared with commands in other assay steps.
        /// </summary>
        private static HashSet<PositionGroupType> UniqueGroupTypes { get; } = new HashSet<PositionGroupType>
                                                                                  {
                                                                                      PositionGroupType.MixPosition,
                                                                                      PositionGroupType.ReturnPosition
                                                                                  };

        /// <summary>
        /// Returns true if the group can have no other commands using it in other assay steps.
        /// </summary>
        /// <param name="type">The current group type.</param>
        /// <returns>True to indicate this group requires its own unique group</returns>
        public static bool RequiresUniqueGroup(this PositionGroupType type)
        {
            return UniqueGroupTypes.Contains(type);
        }
    }
}
