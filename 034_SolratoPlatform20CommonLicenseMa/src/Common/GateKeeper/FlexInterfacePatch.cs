using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Common.GateKeeper;
using Common.GateKeeper.Exceptions;
using Microsoft.Win32;

namespace Solrato.Platform20.Common.LicenseManager.Common.GateKeeper
{
    /// <summary>
    /// A .Net wrapper for FLEXLm functionality
    /// </summary>
    public sealed class FlexInterfacePatch : IFlexInterface
    {
        #region StaticMembers

        /// <summary>
        /// Shared by every instance and every static helper. It is null until InitializeJobHandle
        /// has run at least once.
        /// </summary>
        private static FLEX_Communicator ILmgr;

        private const int MaxNoOfRetry = 10;

        #endregion

        /// <summary>
        /// Holds the host or folder from the last initialisation. CheckOutLicense attempts nothing
        /// while it is empty.
        /// </summary>
        private string tempPath = string.Empty;

        private List<string> Features { get; } = new List<string>();

        /// <summary>
        /// Minimum time between refreshes of the cached feature list. Within 120 seconds of a
        /// successful fetch, the cached Features list is reused.
        /// </summary>
        private TimeSpan UpdateFrequency { get; } = TimeSpan.FromSeconds(120);

        /// <summary>
        /// DateTime.MinValue makes the first comparison in UpdateFeatures exceed UpdateFrequency,
        /// which forces a fetch.
        /// </summary>
        private DateTime LastFeatureRequest { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Policy to be used on licensing call checkout
        /// </summary>
        public int Policy
        {
            get { return _myPolicy; }
            set
            {
                if (value != 2048 &&
                    value != 3 &&
                    value != 4 &&
                    value != 256 &&
                    value != 2 &&
                    value != 1 &&
                    value != 512)
                {
                    _myPolicy = value;
                }
                else
                {
                    throw new Exception("Policy not supported by FLEXlm API");
                }
            }
        }

        private int _myPolicy = 1;

        /// <summary>
        /// Initialize the Gate Keeper instance
        /// </summary>
        /// <param name="licenseHostOrPath">Name of host or path to initialize with</param>
        /// <param name="licType"></param>
        /// <returns>Job handle</returns>
        public IntPtr InitializeJobHandle(string licenseHostOrPath, global::Common.GateKeeper.Enums.ENLicenseType licType)
        {
            ClearMacroVisionCashe();

            // The communicator is static and replaced on every call, so all instances of this
            // class share whichever job was opened last.
            ILmgr = new FLEX_Communicator();

            tempPath = licenseHostOrPath;

            // For this licence type a bare host name is turned into "@host", the form FLEXlm reads
            // as a server address rather than a licence file path. An empty string stays empty,
            // and a value that already holds "@" (such as "port@host") is kept as it is.
            if (licType == global::Common.GateKeeper.Enums.ENLicenseType.LIC_TYPE_ZERONETWO)
            {
                if (tempPath.Length > 0 && !tempPath.Contains("@"))
                    tempPath = "@" + tempPath;
            }

            // The registry cache is cleared before the new job opens, so the library cannot fall
            // back to a licence location remembered from an earlier session instead of the one
            // passed in here.
            ILmgr.NewJob(out IntPtr jobHandle, tempPath);

            return jobHandle;
        }

        /// <summary>
        /// This function releases the job handle.
        /// It is not recommended that you call this function when closing
        /// an executable, because the function informs the server of a
        /// graceful shutdown, causing lmgrd to skip checkin of features for this
        /// client instance. When closing an application, it is better to
        /// simply let the OS clean up. Note that any application which terminates
        /// without calling this function will have any features leaked to lmgrd.
        /// </summary>
        /// <param name="flexJobHandle">A Valid job handle</param>
        public void ReleaseJobHandle(IntPtr flexJobHandle)
        {
            if (flexJobHandle != IntPtr.Zero)
            {
                ILmgr.ReleaseJobHandle(flexJobHandle);
            }
        }

        /// <summary>
        ///  Checkout a feature of the specified product at the specified version.
        ///  NOTE: No license server start up.
        /// </summary>
        /// <param name="flexJobHandle">A valid Handle to the Flex Job.</param>
        /// <param name="licType">One of FLEXlm defined Licensing types</param>
        /// <param name="howMany">Number of licenses to check out.</param>
        /// <param name="featureName">Name of feature.</param>
        /// <param name="featureVersion">Feature version to look for.</param>
        /// <param name="clearCache">Clear the Macrovision Key cache</param>
        public void CheckOutLicense(IntPtr flexJobHandle, global::Common.GateKeeper.Enums.ENLicenseType licType, int howMany,
                                    string featureName, string featureVersion, bool clearCache)
        {
            // Only a zero handle is detected here. A stale non-zero handle goes through to the
            // library.
            if (!JobHandleIsValid(flexJobHandle))
            {
                throw new ApplicationException("Invalid handle. Please re-initialize GateKeeper");
            }

            // Starts as "No such feature exists". If no checkout is attempted, because the path is
            // empty or no matching licence file was found, the caller gets a
            // CheckOutFailedException carrying -5.
            int _checkoutRetVal = -5;

            if (tempPath != string.Empty)
            {

                bool Found = false;

                // When the path is a folder, a checkout is attempted only if some *.lic file
                // contains the feature name followed by " BIOPHARM". The scan stops at the first
                // file that matches.
                if (System.IO.Directory.Exists(tempPath))
                {
                    var _dirInfo = new System.IO.DirectoryInfo(tempPath);
                    foreach (var fileInfo in _dirInfo.GetFiles("*.lic"))
                    {
                        using (System.IO.StreamReader SR = fileInfo.OpenText())
                        {
                            // Found is overwritten for every file, so only the result of the last
                            // file read counts, and the loop breaks as soon as that result is
                            // true.
                            Found = SR.ReadToEnd().Contains(featureName + " BIOPHARM");
                        }
                        if (Found == true)
                            break;
                    }
                }

                // For this licence type the folder check is skipped entirely, because the path is
                // a server address and not a directory.
                if (Found || licType == global::Common.GateKeeper.Enums.ENLicenseType.LIC_TYPE_ZERONETWO)
                {

                    if (clearCache)
                    {
                        ClearMacroVisionCashe();
                    }

                    try
                    {
                        _checkoutRetVal = ILmgr.CheckoutFeature(flexJobHandle, featureName, featureVersion, howMany, 0);

                        // -1 and -63 get exactly one further attempt. Whatever the second call
                        // returns is the final result.
                        if (_checkoutRetVal == -1 || _checkoutRetVal == -63)
                        {
                            //retry once on -1 or -63
                            _checkoutRetVal = ILmgr.CheckoutFeature(flexJobHandle, featureName, featureVersion, howMany, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message is kept, so the original exception type and stack trace
                        // are lost.
                        throw new ApplicationException(ex.Message);
                    }

                }
            }

            // -9999 is reported the same way as a zero handle, so the caller knows it must
            // initialise again.
            if (_checkoutRetVal == -9999)
            {
                throw new ApplicationException("Invalid handle. Please re-initialize GateKeeper");
            }
            else if (_checkoutRetVal != 0)
            {
                throw new CheckOutFailedException(_checkoutRetVal, GetDescriptionForCheckOutReturnValue(_checkoutRetVal));
            }
        }

        private IntPtr GetUserList(IntPtr flexJobHandle, string featureName, bool clearCache)
        {
            if (!JobHandleIsValid(flexJobHandle))
            {
                return IntPtr.Zero;
            }

            if (clearCache)
            {
                ClearMacroVisionCashe();
            }
            try
            {
                IntPtr usersPtr = ILmgr.GetUserList(flexJobHandle, featureName);
                // A zero pointer gets one repeat query before it is passed back. The public
                // callers treat a zero result as an unavailable licence source.
                if(usersPtr==IntPtr.Zero)
                    usersPtr = ILmgr.GetUserList(flexJobHandle, featureName);

                return usersPtr;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }

        private static IntPtr GetNextUser(IntPtr userList)
        {
            return userList != IntPtr.Zero ? ILmgr.NextUser(userList) : IntPtr.Zero;
        }

        private static bool JobHandleIsValid(IntPtr handle)
        {
            return handle != IntPtr.Zero;
        }

        private static string GetUserName(IntPtr user)
        {
            // The name is read as an ANSI string from unmanaged memory.
            return Marshal.PtrToStringAnsi(ILmgr.GetUserName(user));
        }

        public static string GetHostName(IntPtr user)
        {
            return Marshal.PtrToStringAnsi(ILmgr.GetHostName(user));
        }

        private int GetNumberOfCheckoutLicenses(IntPtr user)
        {
            return ILmgr.GetNumberOfCheckoutLicenses(user);
        }

        /// <summary>
        /// Gets a list of the users of a specific feature
        /// </summary>
        /// <param name="jobHandle">Job handle</param>
        /// <param name="feature">feature to get the user list for</param>
        /// <returns></returns>
        public List<string> GetAllUsersOfFeature(IntPtr jobHandle, string feature)
        {
            // This is checked because the flex api (at our normal license server) gets very unstable if we ask 
            // for an extra feature. The feature is probably already only a selection amount anyway...
            if (!FeatureExistsInFeatureList(jobHandle, feature))
                throw new ArgumentException("The specified feature is not a valid feature.");

            IntPtr userList = GetUserList(jobHandle, feature, false);
            if (userList == IntPtr.Zero)
                throw new LicenseSourceUnavailableException();

            List<string> result = new List<string>();
            // The list pointer is treated as the head, so the first user is the one after it. Each
            // user pointer is then advanced in turn until NextUser returns zero. An empty list
            // gives an empty result, not an exception.
            for (IntPtr currUser = GetNextUser(userList); currUser != IntPtr.Zero; currUser = GetNextUser(currUser))
            {
                result.Add(GetUserName(currUser));
            }
            return result;
        }

        /// <summary>
        /// Gets a list of the hosts using a specific feature
        /// </summary>
        /// <param name="jobHandle">Job handle</param>
        /// <param name="feature">feature to get the host list for</param>
        /// <returns></returns>
        public List<string> GetAllHostsUsingFeature(IntPtr jobHandle, string feature)
        {
            // This is checked because the flex api (at our normal license server) gets very unstable if we ask 
            // for an extra feature. The feature is probably already only a selection amount anyway...
            if (!FeatureExistsInFeatureList(jobHandle, feature))
                throw new ArgumentException("The specified feature is not a valid feature.");

            IntPtr userList = GetUserList(jobHandle, feature, false);
            if (userList == IntPtr.Zero)
                throw new LicenseSourceUnavailableException();

            List<string> result = new List<string>();
            for (IntPtr currUser = GetNextUser(userList); currUser != IntPtr.Zero; currUser = GetNextUser(currUser))
            {
                result.Add(GetHostName(currUser));
            }
            return result;
        }

        /// <summary>
        /// Gets a list of those directly using a specific feature - with a syntax of user@host
        /// </summary>
        /// <param name="jobHandle">Job handle</param>
        /// <param name="feature">feature to get the user@host list for</param>
        /// <returns></returns>
        public List<string> GetHostAndUserOfFeature(IntPtr jobHandle, string feature)
        {
            // This is checked because the flex api (at our normal license server) gets very unstable if we ask 
            // for an extra feature. The feature is probably already only a selection amount anyway...
            if (!FeatureExistsInFeatureList(jobHandle, feature))
                throw new ArgumentException("The specified feature is not a valid feature.");

            IntPtr userList = GetUserList(jobHandle, feature, false);
            if (userList == IntPtr.Zero)
                throw new LicenseSourceUnavailableException();

            List<string> result = new List<string>();
            for (IntPtr currUser = GetNextUser(userList); currUser != IntPtr.Zero; currUser = GetNextUser(currUser))
            {
                // Builds one "user@host" entry per checkout record, for example "anna@lab-pc3".
                result.Add(GetUserName(currUser) + "@" + GetHostName(currUser));
            }
            return result;
        }

        private IntPtr GetFeatureListPtr(IntPtr jobHandle)
        {
            return ILmgr.GetFeatureList(jobHandle);
        }

        private string GetFeature(IntPtr featureArray, int index)
        {
            return featureArray != IntPtr.Zero ? Marshal.PtrToStringAnsi(ILmgr.GetFeature(featureArray, index)) : null;
        }

        /// <summary>
        /// This function returns a list of all your features.
        /// </summary>
        /// <param name="jobHandle"></param>
        /// <returns></returns>
        public List<string> GetFeatureList(IntPtr jobHandle)
        {
            IntPtr currentPtr = GetFeatureListPtr(jobHandle);
            // A zero pointer means the server or file could not be read, which is reported
            // differently from an empty feature list.
            if (currentPtr == IntPtr.Zero)
                throw new LicenseSourceUnavailableException();
            List<string> result = new List<string>();

            // The library gives no count, so indexes are read from 0 upward until GetFeature
            // returns null. The loop always runs at least once, and the placeholder text is never
            // added to the result.
            int index = 0;
            string tmpString = "dummy to start first iteration";
            while (tmpString != null)
            {
                tmpString = GetFeature(currentPtr, index);
                if (tmpString != null)
                    result.Add(tmpString);
                index++;
            }
            return result;
        }

        private static void ClearMacroVisionCashe()
        {
            // Both the current-user and the local-machine hives are cleaned, because licence
            // locations can be cached under either one.
            ClearMacroVisionCashe(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default));
            ClearMacroVisionCashe(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default));
        }

        private static void ClearMacroVisionCashe(RegistryKey hive)
        {
            try
            {
                // A hive without the FLEXlm key or without any values needs no work. Every
                // exception in this method is caught and written to the console, so clearing the
                // cache never stops the caller.
                if (hive.OpenSubKey(@"SOFTWARE").OpenSubKey("FLEXlm License Manager") == null)
                    return;

                if (hive.OpenSubKey(@"SOFTWARE").OpenSubKey("FLEXlm License Manager").ValueCount < 1)
                    return;

                foreach (string valueName in hive.OpenSubKey(@"SOFTWARE").OpenSubKey("FLEXlm License Manager").GetValueNames())
                {
                    try
                    {
                        // The only values in that registry key should deal with Solrato, why we can
                        // remove them like this. Some yieled exceptions when trying to remove.
                        // Filtering them like this prevents the exceptions.
                        if (valueName == "BIOPHARM_LICENSE_FILE")
                            hive.OpenSubKey(@"SOFTWARE").OpenSubKey("FLEXlm License Manager", true).DeleteValue(valueName);

                        if (valueName == "MIMERA_LICENSE_FILE")
                            hive.OpenSubKey(@"SOFTWARE").OpenSubKey("FLEXlm License Manager", true).DeleteValue(valueName);
                    }
                    catch (Exception Ex)
                    {
                        Console.WriteLine(@"Could not remove Macrovision license cache entry <" + valueName + @"> from registry." + '\n' + @" + ", Ex.Message);
                    }
                }
            }
            catch (Exception)
            {
                Console.WriteLine(@"Could not remove Macrovision license cache entries.");
            }
            finally
            {
                // The base key is disposed here on every path, so callers must not reuse the
                // RegistryKey they pass in.
                hive.Dispose();
            }
        }


        /// <summary>
        /// Return the specified number of Licences of the specified product to the license pool
        /// This function is used to check in licences that you have previously checked out.
        /// </summary>
        /// <param name="flexJobHandle"><A valid job handle/param>
        /// <param name="featureName">Feature name</param>
        /// <param name="keep">Whether to keep the license in the local cache. 
        /// NOTE: This value is not used, but is kept for compatibility against future versions</param>
        public void CheckInLicense(IntPtr flexJobHandle, string featureName, bool keep)
        {
            if (!JobHandleIsValid(flexJobHandle))
            {
                throw new ApplicationException("Invalid handle. Please re-initialize GateKeeper");
            }
            // At most MaxNoOfRetry (10) attempts, and the loop stops after the first call that
            // does not throw. The keep flag is passed as 1 or 0.
            for (int i = 0; i < MaxNoOfRetry; i++)
            {
                try
                {
                    ILmgr.CheckinFeature(flexJobHandle, featureName, keep ? 1 : 0);
                    break;

                }
                catch (Exception ex)
                {
                    if ((i + 1) < MaxNoOfRetry)
                    {
                        throw new ApplicationException(ex.Message);
                    }
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
            }
        }

        /// <summary>
        /// This function send the periodic heartbeat packet to license server system.
        /// The sending frequency is determined by HEART_BEAT_INTERVAL.
        /// This function should be called regularly as a part of the main loop of the
        /// application to send the necessary heartbeat information to the license server.
        /// </summary>
        /// <param name="flexJobHandle">A valid job handle</param>
        /// <returns></returns>
        public bool DoHeartBeat(IntPtr flexJobHandle)
        {
            // A zero handle is reported as a failed heartbeat instead of raising an exception.
            if (flexJobHandle == IntPtr.Zero)
                return false;

            int bTimeChanged = 1;
            int retBeat = 1;
            int retVal = 0;

            // The loop variable only counts attempts. Only exceptions cause another try, and a
            // call that completes returns at once, with true only when the library reports no
            // error.
            for (retVal = 0; retVal < MaxNoOfRetry; retVal++)
            {
                try
                {
                    retBeat = ILmgr.Heartbeat(flexJobHandle, ref bTimeChanged, 0);
                    return retBeat == (int)LM_CONST.LM_E_NONE;
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return false; //failed to do heartbeat
        }

        private bool FeatureExistsInFeatureList(IntPtr jobHandle, string feature)
        {
            // We have a cache in place because the API causes issues if
            // the features are allowed to be updated too frequently.
            UpdateFeatures(jobHandle);
            // The match is an exact, case-sensitive string comparison against the cached names.
            return Features.Contains(feature);
        }

        private void UpdateFeatures(IntPtr jobHandle)
        {
            // Refresh when the cache is empty or at least 120 seconds have passed since the last
            // successful fetch. For example, a fetch at 10:00:00 is reused until 10:02:00.
            if (Features.Count <= 0 || !((DateTime.Now - LastFeatureRequest) < UpdateFrequency))
            {
                List<string> _features = GetFeatureList(jobHandle);

                // An empty result leaves both the old list and the timestamp untouched. The next
                // call will therefore try again instead of caching an empty set.
                if (_features.Count > 0)
                {
                    Features.Clear();
                    Features.AddRange(_features);
                    LastFeatureRequest = DateTime.Now;
                }
            }
        }

        internal static string GetDescriptionForCheckOutReturnValue(int returnValue)
        {
            // Every description ends with the numeric code. For example, -4 gives "Licensed number
            // of users already reached (error code -4)".
            string errorText = " (error code " + returnValue + ")";
            string result = "";

            switch (returnValue)
            {
                case (int)LM_CONST.LM_E_NONE:
                    return result + "Checkout was successful" + errorText;

                case -1:
                    return result + "Cannot find license file" + errorText;
                case -2:
                    return result + "Invalid license file syntax" + errorText;
                case -3:
                    return result + "No server for feature" + errorText;
                case -4:
                    return result + "Licensed number of users already reached" + errorText;
                case -5:
                    return result + "No such feature exists" + errorText;
                case -6:
                    return result + "TCP/IP port number not found in license file" + errorText;
                case -7:
                    return result + "No socket connection to license manager server" + errorText;
                case -8:
                    return result + "Invalid or inconsistent license key signature" + errorText;
                case -9:
                    return result + "Invalid host" + errorText;
                case -10:
                    return result + "Feature has expired" + errorText;
                case -11:
                    return result + "Invalid date format in license file" + errorText;
                case -12:
                    return result + "Invalid returned data from license server" + errorText;
                case -13:
                    return result + "No SERVER lines in license file" + errorText;
                case -14:
                    return result + "Cannot find SERVER hostname in network database" + errorText;
                case -15:
                    return result + "Cannot connect to license server" + errorText;
                case -16:
                    return result + "Cannot read data from license server system" + errorText;
                case -17:
                    return result + "Cannot write data to license server system" + errorText;
                case -18:
                    return result + "Feature is not supported by license server" + errorText;
                case -19:
                    return result + "Error in select system call" + errorText;
                case -21:
                    return result + "License file does not support this version" + errorText;
                case -22:
                    return result + "Feature checkin failure detected at license server system" + errorText;
                case -24:
                    return result + "Users are queued for this feature" + errorText;
                case -25:
                    return result + "Feature version is not supported by license server" + errorText;
                case -26:
                    return result + "Request for more licenses than this feature supports" + errorText;
                case -29:
                    return result + "Cannot find ethernet device" + errorText;
                case -30:
                    return result + "Cannot read license file" + errorText;
                case -31:
                    return result + "Feature start date is in the future" + errorText;
                case -32:
                    return result + "No such attribute" + errorText;
                case -33:
                    return result + "Bad encryption handshake - encryption do not match" + errorText;
                case -34:
                    return result + "Clock difference too large between client and license server system" + errorText;
                case -35:
                    return result + "In the queue for this feature" + errorText;
                case -36:
                    return result + "Feature database corrupted in vendor daemon" + errorText;
                case -37:
                    return result + "Duplicate selection mismatch for this feature" + errorText;
                case -38:
                    return result + "User/host on EXCLUDE list for feature" + errorText;
                case -39:
                    return result + "User/host not on INCLUDE list for feature" + errorText;
                case -40:
                    return result + "Cannot allocate dynamic memory" + errorText;
                case -41:
                    return result + "Feature was never checked out" + errorText;
                case -42:
                    return result + "Invalid parameter" + errorText;
                case -47:
                    return result + "Clock setting check not available in vendor daemon" + errorText;
                case -52:
                    return result + "Vendor daemon did not respond within timeout interval" + errorText;
                case -53:
                    return result + "Checkout request rejected by vendor-defined checkout filter" + errorText;
                case -54:
                    return result + "No FEATURESET line in license file" + errorText;
                case -55:
                    return result + "Incorrect FEATURESET line in license file" + errorText;
                case -56:
                    return result + "Cannot compute FEATURESET data from license file" + errorText;
                case -57:
                    return result + "socket() call failed" + errorText;
                case -59:
                    return result + "Message checksum failure" + errorText;
                case -60:
                    return result + "License server system message checksum failure" + errorText;
                case -61:
                    return result + "Cannot read license file data from license server system" + errorText;
                case -62:
                    return result + "Network software (TCP/IP) not available" + errorText;
                case -63:
                    return result + "You are not a license administrator" + errorText;
                case -64:
                    return result + "lmremove request before the minimum lmremove interval" + errorText;
                case -67:
                    return result + "No licenses available to borrow" + errorText;
                case -68:
                    return result + "License BORROW support not enabled" + errorText;
                case -69:
                    return result + "FLOAT_OK can’t run standalone on license server system" + errorText;
                case -71:
                    return result + "Invalid TZ environment variable" + errorText;
                case -73:
                    return result + "Local checkout filter rejected request" + errorText;
                case -74:
                    return result + "Attempt to read beyond end of license file path" + errorText;
                case -75:
                    return result + "SYS$SETIMR call failed (VMS)" + errorText;
                case -76:
                    return result + "Internal FLEXnet Licensing error" + errorText;
                case -77:
                    return result + "Bad version number must be floating-point number with no letters" + errorText;
                case -82:
                    return result + "Invalid PACKAGE line in license file" + errorText;
                case -83:
                    return result + "FLEXnet Licensing version of client newer than server" + errorText;
                case -84:
                    return result + "USER_BASED license has no specified users - see license server system log" + errorText;
                case -85:
                    return result + "License server system doesn’t support this request" + errorText;
                case -87:
                    return result + "Checkout exceeds MAX specified in options file" + errorText;
                case -88:
                    return result + "System clock has been set back" + errorText;
                case -89:
                    return result + "This platform not authorized by license" + errorText;
                case -90:
                    return result + "Checkout could not be performed since an exception was caught" + errorText;
                case -91:
                    return result + "Encryption seeds are non-unique" + errorText;
                case -92:
                    return result + "Feature removed during lmreread, or wrong SERVER line hostid" + errorText;
                case -93:
                    return result + "This feature is available in a different license pool" + errorText;
                case -94:
                    return result + "Attempt to generate license with incompatible attributes" + errorText;
                case -95:
                    return result + "Invalid usage of a concurrent license file without license server, or network connect to THIS_HOST failed" + errorText;
                case -96:
                    return result + "Server is down or not responding" + errorText;
                case -97:
                    return result + "The desired vendor daemon is down. 1) Check the lmgrd log file, or 2) Try lmreread" + errorText;
                case -106:
                    return result + "License server system out of network connections" + errorText;
                case -117:
                    return result + "BORROW failed" + errorText;

                /*-----------------------------Client Side------------------------------------*/

                case -500:
                    return result + "Invalid server port number" + errorText;
                case -501:
                    return result + "Invalid value in license where an integer was expected" + errorText;
                case -502:
                    return result + "Invalid value supplied for count" + errorText;
                case -503:
                    return result + "Invalid hostid supplied in license" + errorText;
                case -504:
                    return result + "Invalid hostid type supplied" + errorText;
                case -505:
                    return result + "Bad feature line syntax" + errorText;
                case -506:
                    return result + "Internal FLEXnet Licensing error" + errorText;
                case -507:
                    return result + "Bad date format in license file" + errorText;
                case -508:
                    return result + "Bad SERVER line" + errorText;
                case -509:
                    return result + "Bad license string" + errorText;
                case -510:
                    return result + "Server's feature doesn't authenticate on client side" + errorText;
                case -511:
                    return result + "No license checked out" + errorText;
                case -512:
                    return result + "License already checked out" + errorText;
            }

            // Codes not listed return an empty string, without even the error-code suffix.
            return result;
        }


        /// <summary>
        /// This function returns the total number of licenses purchased for the specified feature. The return value from
        /// this function includes all types of licenses.
        /// </summary>
        /// <param name="jobHandle">A valid job handle</param>
        /// <param name="feature">The license feature/param>
        /// <param name="version">Feature version</param>
        /// <returns>An FeatureUsage object containing the feature info</returns>
        public FeatureUsage GetFeatureUsageData(IntPtr jobHandle, string feature, string version)
        {
            int nInUse = 0; //int* pnInUse, 
            int nConfigured = 0; //int* pnConfigured 
            int nQueued = 0; //int* pnQueued
            // The three counts are filled in by reference and stay 0 if the library leaves them
            // unset.
            ILmgr.GetFeatureInfo(jobHandle, feature, version, ref nInUse, ref nConfigured, ref nQueued);
            return new FeatureUsage(nInUse, nConfigured, nQueued);
        }

        /// <summary>
        /// Return all licenses checked out on the specified host, for the specified display and user.
        /// </summary>
        /// <param name="job">A valid job handle</param>
        /// <param name="user">user name</param>
        /// <param name="host">host name</param>
        /// <param name="display">display name</param>
        public void CheckInAllFeaturesOnHost(IntPtr job, string user, string host, string display)
        {
            // The feature list is fetched fresh here, not from the cache, so this throws
            // LicenseSourceUnavailableException when the source cannot be read.
            List<string> features = GetFeatureList(job);
            foreach (string feature in features)
            {
                int retVal = ILmgr.CheckinAllFeaturesOnHost(job, feature, user, host, display);
                // -18 (feature not supported by the server) is skipped, so a feature that is
                // unknown to the server does not stop the check-in of the rest. Any other error
                // stops the loop, and features after it remain checked out.
                if (retVal != (int)LM_CONST.LM_E_NONE && retVal != -18)
                {
                    throw new ApplicationException(GetDescriptionForCheckOutReturnValue(retVal));
                }
            }
        }
    }
}
