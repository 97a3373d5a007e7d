using System.Collections.Generic;

namespace Solrato.Platform20.Common.Despiker
{
	public interface IMedianFilterSensorgram
	{
		void SetConfigParameters(Dictionary<string, float> parameters);

		Dictionary<string, float> GetConfigParameters();
	}
}
