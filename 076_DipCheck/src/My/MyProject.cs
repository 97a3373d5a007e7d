// The members of Visual Basic's generated "My" module that the converted code still reads:
// My.MySettingsProperty.Settings and My.MyProject.Computer.
namespace DipCheck.My
{
    internal static class MySettingsProperty
    {
        internal static MySettings Settings
        {
            get
            {
                return MySettings.Default;
            }
        }
    }

    internal static class MyProject
    {
        private static readonly global::Microsoft.VisualBasic.Devices.Computer _computer = new global::Microsoft.VisualBasic.Devices.Computer();

        internal static global::Microsoft.VisualBasic.Devices.Computer Computer
        {
            get
            {
                return _computer;
            }
        }
    }
}
