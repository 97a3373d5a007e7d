/*
 * Pairs a concentration unit with a command type. Only the unit is set by the constructor, so
 * CommandType keeps its default value until it is assigned.
 */
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class ConcentrationUnitSetting
    {
        #region Public Constructors

        public ConcentrationUnitSetting(ConcentrationUnit concentrationUnitType)
        {
            ConcentrationUnitType = concentrationUnitType;
        }

        #endregion

        #region Public properties

        public CommandType CommandType { get; set; }

        public ConcentrationUnit ConcentrationUnitType { get; set; }

        #endregion
    }
}
