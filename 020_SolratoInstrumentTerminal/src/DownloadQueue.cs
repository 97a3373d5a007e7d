/*
 * Copies PC files to the instrument one at a time over one InstrumentLink, and queues requests
 * that arrive while a transfer runs. AddFile enqueues under a lock and starts a transfer only when
 * the link is idle. After that, each Ready event from the link pulls the next request, so
 * transfers run in queue order. A Ready that finds the queue empty raises a Message with the time
 * used by the batch, and an error Ready drops all pending requests. Connect has to run before the
 * chain can continue, because that is where the Ready handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Solrato.InstrumentCommunication;
using System.IO;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentTerminal
{
    class DownloadQueue
    {
        InstrumentLink _link = new InstrumentLink();

        /// <summary>
        /// Shared by AddFile callers and the Ready handler, and only touched while locked on
        /// itself.
        /// </summary>
        private Queue<DownloadRequest> _downloadQueue = new Queue<DownloadRequest>();
        /// <summary>
        /// Set only when a file is added to an empty queue, so the reported time spans the whole
        /// batch from its first request.
        /// </summary>
        private DateTime _startTime;

        public DownloadQueue()
        {
        }


        public event ErrorEventHandler Error;
        public event MessageEventHandler Message;


        public bool IsConnected
        {
            get
            {
                return _link.IsConnected();
            }
        }

        public void Connect(InstrumentAddress address)
        {
            _link.Connect(address);
            // The Ready handler is attached after Connect. Any earlier attachment is removed
            // first, so it is attached once.
            _link.Ready -= new ReadyEventHandler(_link_Ready);
            _link.Ready += new ReadyEventHandler(_link_Ready);
        }



        public void AddFile(string fileName, string useInstrumentDirectory)
        {
            // The instrument target is the given directory plus the PC file's bare name; for
            // example C:\tmp\a.txt with \data gives \data\a.txt.
            string instrumentFileName = Path.Combine(useInstrumentDirectory, Path.GetFileName(fileName));

            lock (_downloadQueue)
            {
                if (_downloadQueue.Count == 0)
                {
                    _startTime = DateTime.Now;
                }
                _downloadQueue.Enqueue(new DownloadRequest(fileName, instrumentFileName));
            }
            // The busy check runs outside the lock. When the link is busy, this request waits for
            // the Ready event that ends the current transfer.
            if (!_link.IsBusy)
            {
                DownloadNextFile();
            }
        }


        private void _link_Ready(object sender, ReadyEventArgs e)
        {
            // On an error, everything still queued is discarded. A lost connection stops here
            // silently; any other error raises Error with the exit code text and then an empty
            // Message.
            if (e.ExitCode.IsError)
            {
                lock (_downloadQueue)
                {
                    _downloadQueue.Clear();
                    if (e.ExitCode.IsConnectionLost)
                    {
                        return;
                    }
                    Error?.Invoke(this, new Solrato.InstrumentTerminal.ErrorEventArgs(e.ExitCode.ToString()));
                    Message?.Invoke(this, new MessageEventArgs(""));
                }
            }
            else
            {
                // A successful Ready starts the next request, or raises the finished summary when
                // the queue is empty.
                DownloadNextFile();
            }
        }



        private void DownloadNextFile()
        {
            lock (_downloadQueue)
            {
                if (_downloadQueue.Count == 0)
                {
                    if (Message != null)
                    {
                        StringBuilder sb = new StringBuilder("Download ready (");
                        TimeSpan timeUsed = DateTime.Now.Subtract(_startTime);
                        // Under one second the time is shown in whole milliseconds (450 ms gives
                        // "450 ms"); otherwise it is shown in seconds with one decimal (2340 ms
                        // gives "2.3 s").
                        if (timeUsed.TotalMilliseconds < 1000.0)
                        {
                            sb.Append(timeUsed.TotalMilliseconds.ToString("#"));
                            sb.Append(" ms)");
                        }
                        else
                        {
                            sb.Append(timeUsed.TotalSeconds.ToString("0.#"));
                            sb.Append(" s)");
                        }
                        // Message handlers here run while the queue lock is held.
                        Message.Invoke(this, new MessageEventArgs(sb.ToString()));
                    }
                    return;
                }
                DownloadRequest dr = _downloadQueue.Dequeue();
                StringBuilder message = new StringBuilder("Downloading file: ");
                message.Append(Path.GetFileName(dr.fileNameInPC));
                if (Message != null)
                {
                    Message.Invoke(this, new MessageEventArgs(message.ToString()));
                }
                // Starts the transfer without waiting for it; its completion comes back as the
                // Ready event that calls this method again.
                _link.StartDownloadFileToInstrument(dr.fileNameInPC, dr.fileNameInInstrument, false);
            }
        }

        private class DownloadRequest
        {
            public string fileNameInPC;
            public string fileNameInInstrument;

            public DownloadRequest(string pcFile, string instrumentFile)
            {
                this.fileNameInPC = pcFile;
                this.fileNameInInstrument = instrumentFile;
            }
        }

    }
}
