/*
 * Names the variables CycleAppData can read for an injection; CycleAppData maps each member to a
 * name suffix, and the InjectAndElute members, together with ContactTime, are read when
 * inject-and-elute injections are built.
 */
namespace Solrato.Platform20.Common.Import.Parsers
{
    internal enum AppDataVariableType
    {
        ContactTime = 0,
        ContactTimeB = 1,
        DissociationTime = 2,
        MixFraction = 3,
        SampleAContactTime = 4,
        SampleAName = 5,
        SampleAPosition = 6,
        InjectAndEluteDepositionSolution = 7,
        InjectAndEluteDepositionVolume = 8,
        InjectAndEluteAnalyteSolution = 9,
        InjectAndEluteWashSolution = 10,
        InjectAndEluteEluentSolution = 11,
        InjectAndEluteIncubationTime = 12,
        InjectAndEluteDepositionPosition = 13,
        InjectAndEluteEluentPosition = 14,
        InjectAndEluteWashPosition = 15,
    }
}
