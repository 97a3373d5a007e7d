/*
 * One static wrapper is shared by all callers; GetSharedObject returns null until
 * PrepareForNewMapping first runs, and each later call replaces the instance.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    internal static class InstrumentCommandConfigurationWrapperResolver
    {
        private static InstrumentCommandConfigurationWrapper _usedObject;

        public static void PrepareForNewMapping()
        {
            _usedObject = new InstrumentCommandConfigurationWrapper();
        }

        public static InstrumentCommandConfigurationWrapper GetSharedObject()
        {
            return _usedObject;
        }
    }
}
