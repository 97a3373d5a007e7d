/*
 * Groups instrument types into two named families by explicit membership checks. Any type not
 * listed in a check returns false for it.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class InstrumentTypeExtensions
    {
        public static bool IsSeries1OrSeries8FamilyType(this InstrumentType instrumentType)
        {
            return instrumentType == InstrumentType.Solrato1K ||
                   instrumentType == InstrumentType.Solrato1KPlus ||
                   instrumentType == InstrumentType.Solrato1SPlus ||
                   instrumentType == InstrumentType.Solrato2000Y ||
                   instrumentType == InstrumentType.Solrato8KPlus;
        }

        /// <summary>
        /// Lists exactly three types. A type in neither check belongs to neither family.
        /// </summary>
        public static bool IsLegacy1NeedleFamilyType(this InstrumentType instrumentType)
        {
            return instrumentType == InstrumentType.SolratoT100 ||
                   instrumentType == InstrumentType.SolratoT200 ||
                   instrumentType == InstrumentType.SolratoS200;
        }
    }
}
