/*
 * Wraps one instrument connection for firmware deployment: an InstrumentLink makes the connection,
 * and the Deployer obtained for that address from InstrumentCommunicationManager does the work
 * while this class forwards its Progress, DeploymentWarning and DeploymentReady events. Public
 * methods take lock(this), check for disposal, connection and Online state, and then delegate.
 * Events are raised directly or marshalled through a Dispatcher, whose shutdown triggers
 * Disconnect and then Dispose. Connect must precede the start methods; after Dispose the instance
 * cannot connect again.
 */
using System;
using System.ServiceModel;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Trace;
using Solrato.InstrumentCommunication.Requests;
using Solrato.InstrumentCommunication.Deployment;
using System.Windows.Threading;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Helper object for firmware update.
    /// Correct use:
    /// 1) Create the deployer and connect to an instrument using Connect.
    /// 2) Optionally switch to manual deployment mode using StartManualDeployment.
    /// 3) Call StartDeployFirmwarePackage
    /// 
    /// During deployment reconnection may occur. After deployment finish event is raised.
    /// </summary>
    public class InstrumentDeployer : IDisposable
    {
        #region Private fields
        /// <summary>
        /// When set, events are marshalled to this dispatcher's thread and its shutdown drives
        /// Disconnect and Dispose; null means handlers run on the thread that raised the event.
        /// </summary>
        private Dispatcher _dispatcher = null;

        /// <summary>
        /// Created in the constructor and set to null only by Dispose, so null here is the disposed
        /// state read by IsDisposed and the public methods.
        /// </summary>
        private InstrumentLink _link;
        /// <summary>
        /// Set by Connect and cleared by Disconnect; the event handlers drop events that arrive
        /// once it is null.
        /// </summary>
        protected Deployer _deployer;
        /// <summary>
        /// Replaced in the constructor by Settings.Default.Deployment, so BackupDirectory and
        /// FirmwareFile read and write that instance without copying it.
        /// </summary>
        private readonly DeploymentSettings _settings = new DeploymentSettings();
        #endregion

        #region Events
        public event EventHandler<DeploymentReadyEventArgs> DeploymentReady;
        public event EventHandler<DeploymentWarningEventArgs> DeploymentWarning;
        public event EventHandler<ProgressReportEventArgs> Progress;
        #endregion

        #region Public Properties
        public string DeploymentLogFileName
        {
            get { return _deployer?.DeploymentLogFileName; }
        }

        public string BackupDirectory
        {
            get { return _settings.BackupDirectory; }
            set { _settings.BackupDirectory = value; }
        }

        public string FirmwareFile
        {
            get { return _settings.FirmwarePath; }
            set { _settings.FirmwarePath = value; }
        }

        /// <summary>
        /// Throws NotConnected before Connect or after Disconnect; the field is read once into a
        /// local so a concurrent Disconnect cannot null it between the check and the use.
        /// </summary>
        public DeployerInstrumentInformation Instrument
        {
            get
            {
                var terminal = _deployer;
                if (terminal == null)
                {
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NotConnected);
                }
                return terminal.Instrument;
            }
        }

        public bool IsDisposed
        {
            get
            {       // IsDisposed should be fast
                lock (this)
                {
                    // Link is disposed by Dispose()
                    return _link == null;
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// With useThreadSafeEvents and no dispatcher given, Dispatcher.CurrentDispatcher is used,
        /// which creates one for the calling thread if it has none; events queued to it run only
        /// while that thread processes its dispatcher queue. The link is created without
        /// thread-safe events.
        /// </summary>
        protected InstrumentDeployer(Dispatcher useDispatcher, bool useThreadSafeEvents)
        {
            if (useThreadSafeEvents && useDispatcher == null)
            {
                // There is not always a dispatcher, we need events comming from
                // deployer to make it to the caller thread
                useDispatcher = Dispatcher.CurrentDispatcher;
            }
            _dispatcher = useDispatcher;

            // Clean up after application, do NOT disconnect instrument
            if (_dispatcher != null)
            {
                _dispatcher.ShutdownStarted += _dispatcher_ShutdownStarted;
                _dispatcher.ShutdownFinished += _dispatcher_ShutdownFinished;
            }

            _settings = Settings.Default.Deployment;
            _link = new InstrumentLink(useThreadSafeEvents: false);
        }

        /// <summary>
        /// Uses the given dispatcher as is; null means events are raised on whichever thread the
        /// deployer raises them.
        /// </summary>
        public InstrumentDeployer(Dispatcher useDispatcher) : this(useDispatcher, useThreadSafeEvents: false)
        {
        }

        public InstrumentDeployer(bool useThreadSafeEvents)
            : this(null, useThreadSafeEvents)
        {
        }

        /// <summary>
        /// Create using current threads dispatcher
        /// </summary>
        public InstrumentDeployer()
            : this(null, useThreadSafeEvents: true)
        {
        }
        #endregion

        #region Destructors

        ~InstrumentDeployer()
        {
            Dispose(false);
        }
        #endregion

        #region Event Handler Methods
        private void _dispatcher_ShutdownStarted(object sender, System.EventArgs e)
        {
            Disconnect();
        }

        /// <summary>
        /// Disconnect runs when shutdown starts and Dispose once it has finished, so the instance
        /// is released along with the dispatcher.
        /// </summary>
        private void _dispatcher_ShutdownFinished(object sender, System.EventArgs e)
        {
            Dispose();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Throws ObjectDisposedException after Dispose; an exception from _link.Connect propagates
        /// before any deployer is fetched or subscribed.
        /// </summary>
        public virtual void Connect(InstrumentAddress address)
        {
            lock (this)
            {
                if (_link == null)
                {
                    throw new ObjectDisposedException("InstrumentDeployer");
                }

                // Connect terminal
                _link.Connect(address);

                // The Deployer comes from the manager's connection for the same address; its
                // events are subscribed here and unsubscribed in Disconnect.
                _deployer = InstrumentCommunicationManager.Instance.GetTerminalConnection(address).Deployer;
                _deployer.Progress += _deployer_Progress;
                _deployer.DeploymentWarning += _deployer_DeploymentWarning;
                _deployer.DeploymentReady += _deployer_DeploymentReady;
            }
        }

        /// <summary>
        /// Also runs after Dispose because the link is checked for null; afterwards Instrument
        /// throws NotConnected and DeploymentLogFileName returns null.
        /// </summary>
        public virtual void Disconnect()
        {
            lock (this)
            {
                _link?.Disconnect();

                if (_deployer != null)
                {
                    _deployer.Progress -= _deployer_Progress;
                    _deployer.DeploymentWarning -= _deployer_DeploymentWarning;
                    _deployer.DeploymentReady -= _deployer_DeploymentReady;
                    _deployer = null;
                }
            }
        }

        public void StartManualDeployment()
        {
            lock (this)
            {
                if (_link == null)
                {
                    throw new ObjectDisposedException("InstrumentDeployer");
                }
                if (!_link.IsConnected())
                {
                    throw new InstrumentCommunicationException(
                        InstrumentCommunicationExitCodes.NotConnected);
                }
                // Relies on ConnectionState values being ordered, so any state below Online fails;
                // a missing deployer means Connect has not completed.
                if (_link.ConnectionState < ConnectionState.Online || _deployer == null)
                {
                    throw new InstrumentCommunicationException(
                        InstrumentCommunicationExitCodes.InstrumentIsNotReadyForDeployment);
                }
                _deployer.StartManualDeployment();
            }
        }

        /// <summary>
        /// Same checks in the same order as StartManualDeployment; the lock is held while the
        /// deployer starts the package.
        /// </summary>
        public void StartDeployFirmwarePackage(string fileName)
        {
            lock (this)
            {
                if (_link == null)
                {
                    throw new ObjectDisposedException("InstrumentDeployer");
                }
                if (!_link.IsConnected())
                {
                    throw new InstrumentCommunicationException(
                        InstrumentCommunicationExitCodes.NotConnected);
                }
                if (_link.ConnectionState < ConnectionState.Online || _deployer == null)
                {
                    throw new InstrumentCommunicationException(
                        InstrumentCommunicationExitCodes.InstrumentIsNotReadyForDeployment);
                }
                _deployer.StartDeployFirmwarePackage(fileName);
            }
        }

        private void _deployer_Progress(object sender, ProgressReportEventArgs e)
        {
            if (_deployer == null) return;
            OnProgress(e);
        }

        private void _deployer_DeploymentWarning(object sender, DeploymentWarningEventArgs e)
        {
            if (_deployer == null) return;
            OnDeploymentWarning(e);
        }

        private void _deployer_DeploymentReady(object sender, DeploymentReadyEventArgs e)
        {
            if (_deployer == null) return;
            OnDeploymentReady(e);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Handler exceptions are traced as fatal rather than passed back to the deployer; with a
        /// dispatcher, BeginInvoke only queues the call, so exceptions thrown later on the
        /// dispatcher thread are not caught here.
        /// </summary>
        protected virtual void OnDeploymentReady(DeploymentReadyEventArgs e)
        {
            try
            {
                var de = DeploymentReady;
                if (de != null)
                {
                    if (_dispatcher != null)
                    {
                        _dispatcher.BeginInvoke(de, this, e);
                    }
                    else
                    {
                        de(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                MyTrace.Fatal.WriteLine(TraceId.OnDeplymentReadyException, "InstrumentDeployer.DeploymentReady event", ex);
            }
        }

        protected virtual void OnDeploymentWarning(DeploymentWarningEventArgs e)
        {
            try
            {
                var de = DeploymentWarning;
                if (de != null)
                {
                    if (_dispatcher != null)
                    {
                        // Unlike the other two events, Invoke waits until the warning handlers
                        // have run on the dispatcher thread, so the raising thread blocks
                        // meanwhile and handler exceptions reach this catch.
                        _dispatcher.Invoke(de, this, e);
                    }
                    else
                    {
                        de(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                MyTrace.Fatal.WriteLine(TraceId.OnDeplymentWarningException, "InstrumentDeployer.DeploymentWarning event", ex);
            }
        }

        protected virtual void OnProgress(ProgressReportEventArgs e)
        {
            try
            {
                var de = Progress;
                if (de != null)
                {
                    if (_dispatcher != null)
                    {
                        _dispatcher.BeginInvoke(de, this, e);
                    }
                    else
                    {
                        de(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                MyTrace.Fatal.WriteLine(TraceId.OnProgress, "InstrumentDeployer.Progress event", ex);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Disconnect takes the same lock again on this thread, which Monitor allows. Afterwards
        /// _link is null, so IsDisposed is true and Connect and the start methods throw
        /// ObjectDisposedException; a second call finds every field null and changes nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (this)
            {
                // We dont know threading so lock
                Disconnect();

                if (_deployer != null)
                {
                    _deployer.Dispose();
                    _deployer = null;
                }

                if (_link != null)
                {
                    _link.Dispose();
                    _link = null;
                }

                // Removing the shutdown handlers stops the dispatcher from calling back into this
                // instance after disposal.
                var dispatcher = _dispatcher;
                if (dispatcher != null)
                {
                    dispatcher.ShutdownStarted -= _dispatcher_ShutdownStarted;
                    dispatcher.ShutdownFinished -= _dispatcher_ShutdownFinished;
                    _dispatcher = null;
                }
            }
        }

        /// <summary>
        /// Suppressing finalization keeps the destructor from running Dispose(false) afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
