/*
 * Names two control action features: immobilization checkpoint and interactive run.
 */
namespace Solrato.Platform20.Control.Common.Features
{
    public enum ControlActionFeatureValue
    {
        ImmobilizationCheckpoint,
        InteractiveRun
    }
}
