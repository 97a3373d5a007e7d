/*
 * Exposes an INotifyDataErrorInfo object as an IParameterErrorInfo: HasParameterErrors forwards to
 * the wrapped object's HasErrors on every read, so the adapter holds no error state of its own.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Control.CommandsPresentation.Commands
{
    internal sealed class ParameterErrorInfoAdapter : IParameterErrorInfo
    {
        private readonly INotifyDataErrorInfo _dataErrorInfo;

        #region Implementation of IParameterErrorInfo

        public bool HasParameterErrors
        {
            get
            {
                return _dataErrorInfo.HasErrors;
            }
        }

        #endregion
    
        public ParameterErrorInfoAdapter(INotifyDataErrorInfo dataErrorInfo)
        {
            _dataErrorInfo = dataErrorInfo;
        }
    }
}
