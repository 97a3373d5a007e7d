/*
 * Gathers several error sources into one IParameterErrorInfo, so a caller can ask a single object
 * whether any parameter has errors. Sources are IParameterErrorInfo instances or
 * INotifyDataErrorInfo objects wrapped by the adapter extension, and nothing is cached, so each
 * query reads each source's current state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Solrato.Platform20.Control.CommandsPresentation.Commands
{
    public class CommandParameterErrors : IParameterErrorInfo
    {
        private readonly List<IParameterErrorInfo> _errorInfoList = new List<IParameterErrorInfo>();

        #region Implementation of IParameterErrorInfo

        public bool HasParameterErrors
        {
            get
            {
                // Stops at the first source that reports errors; an empty list gives false.
                return _errorInfoList.Any(e => e.HasParameterErrors);
            }
        }

        #endregion

        public void Add(IParameterErrorInfo errorInfo)
        {
            _errorInfoList.Add(errorInfo);
        }

        public void AddRange(IEnumerable<IParameterErrorInfo> errorInfos)
        {
            _errorInfoList.AddRange(errorInfos);
        }

        public void Add(INotifyDataErrorInfo errorInfo)
        {
            Add(errorInfo.ToParameterError());
        }

        public void AddRange(IEnumerable<INotifyDataErrorInfo> errorInfos)
        {
            _errorInfoList.AddRange(errorInfos.Select(e => e.ToParameterError()));
        }
    
    }
}
