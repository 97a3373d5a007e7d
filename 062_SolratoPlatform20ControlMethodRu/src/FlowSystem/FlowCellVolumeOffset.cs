/*
 * Volume offset that ignores the flow rate and always returns the fixed volume given at
 * construction.
 */
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    internal class FlowCellVolumeOffset : IFlowCellVolumeOffset
	{
		private readonly double _volume;

		public FlowCellVolumeOffset(double volume)
		{
			_volume = volume;
		}

		public double GetVolumeOffset(float flowRate)
		{
			return _volume;
		}
	}
}
