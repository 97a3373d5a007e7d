namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// Maps deployed bytes onto the deployment share of 0 to 100 and adds the progress reported for
    /// other work, capped at its own share.
    /// </summary>
    internal class ProgressContext
    {
        private Log _log;
        long _totalDeploySizeInBytes = 1;
        long _currentlyDeployedBytes = 0;
        double _currentOtherProgress = 0;
        int _percentUnitsReservedForDeployment;

        public int PercentUnitsReserverForOther { get { return 100 - _percentUnitsReservedForDeployment; } }

        /// <summary>
        /// Returns the current progress % when called repetively during the process.
        /// </summary>
        /// <returns></returns>
        public int GetProgress()
        {
            double progress = 0;
            lock (this)
            {
                // Zero is replaced by 1 to avoid division by zero.
                if (_totalDeploySizeInBytes == 0)
                    _totalDeploySizeInBytes = 1;

                // Example: reserving 20 for other work leaves 80 for deployment; 500 of 1000 bytes
                // gives 40, plus 5 of other work gives 45.
                progress = (double)_currentlyDeployedBytes / _totalDeploySizeInBytes * _percentUnitsReservedForDeployment;
                progress += _currentOtherProgress;
                _log.WriteLine("GetProgress {0}, CurrentBytes: {1}, totalBytes: {2}, reserved: {3}", progress, _currentlyDeployedBytes, _totalDeploySizeInBytes, _percentUnitsReservedForDeployment);
            }
            if (progress < 0)
                return 0;
            if (progress > 100)
                return 100;
            return (int)(progress);
        }

        /// <summary>
        /// The constructor normally sets the total number of bytes to be deployed and the remaining percent will be reserved for-checking the device - waiting for the boot-up etc.
        /// </summary>
        /// <param name="totalDeploySizeInBytes">The total number of bytes to be deployed</param>
        /// <param name="percentUnitsReservedForNonDeployment">The percent reserved for work other than deployment</param>
        internal ProgressContext(long totalDeploySizeInBytes, int percentUnitsReservedForNonDeployment, Log log = null)
        {
            if (log == null)
                _log = new Log();
            else
                _log = log;
            _totalDeploySizeInBytes = totalDeploySizeInBytes;
            _percentUnitsReservedForDeployment = 100 - percentUnitsReservedForNonDeployment;
        }
        public int GetProgressAfterDeployingBytes(long numberOfDeployedBytes)
        {
            lock (this)
            {
                _currentlyDeployedBytes += numberOfDeployedBytes;
                if (_currentlyDeployedBytes > _totalDeploySizeInBytes)
                    _currentlyDeployedBytes = _totalDeploySizeInBytes;
                // GetProgress locks this again; the lock is re-entrant on the same thread.
                return GetProgress();
            }
        }

        public int GetProgressAfterDoingOtherWork(double percentWorkDone)
        {
            lock (this)
            {
                _currentOtherProgress += percentWorkDone;
                if (_currentOtherProgress > PercentUnitsReserverForOther)
                    _currentOtherProgress = PercentUnitsReserverForOther;
                return GetProgress();
            }
        }
    }
}
