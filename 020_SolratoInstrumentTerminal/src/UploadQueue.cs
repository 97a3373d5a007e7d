/*
 * Fetches instrument files to the PC one at a time over one InstrumentLink, and queues requests
 * that arrive while a transfer runs. AddFile enqueues under a lock and starts at once only when
 * the link is idle. After that, each Ready event from the link takes the next request, so files
 * arrive in the order they were added. A Ready with an empty queue reports the batch time through
 * Message, and an error Ready drops the remaining requests. Ready is wired up in Connect, so
 * Connect has to run first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Solrato.InstrumentCommunication;
using System.IO;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentTerminal
{
    class UploadQueue
    {
        InstrumentLink _link = new InstrumentLink();

        /// <summary>
        /// Accessed from AddFile callers and the Ready handler, and always locked on itself.
        /// </summary>
        private Queue<UploadRequest> _uploadQueue = new Queue<UploadRequest>();
        /// <summary>
        /// Reset only when a file is added to an empty queue, so the reported time covers the whole
        /// batch.
        /// </summary>
        private DateTime _startTime;


        public UploadQueue()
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

        public void AddFile(string fileName, string uploadToPath)
        {
            string instrumentFileName = Path.Combine(uploadToPath, Path.GetFileName(fileName));

            lock (_uploadQueue)
            {
                if (_uploadQueue.Count == 0)
                {
                    _startTime = DateTime.Now;
                }
                // UploadRequest takes the instrument path first and the PC path second.
                _uploadQueue.Enqueue(new UploadRequest(fileName, instrumentFileName));
            }
            // Checked outside the lock. A busy link means the Ready of the running transfer will
            // start this request.
            if (!_link.IsBusy)
            {
                UploadNextFile();
            }
        }

        private void _link_Ready(object sender, ReadyEventArgs e)
        {
            // On an error, pending requests are thrown away. A lost connection ends without any
            // event; other errors raise Error with the exit code text and then an empty Message.
            if (e.ExitCode.IsError)
            {
                lock (_uploadQueue)
                {
                    _uploadQueue.Clear();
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
                // Success moves on to the next request, or to the finished summary when none are
                // left.
                UploadNextFile();
            }
        }

        private void UploadNextFile()
        {
            lock (_uploadQueue)
            {
                if (_uploadQueue.Count == 0)
                {
                    if (Message != null)
                    {
                        StringBuilder sb = new StringBuilder("Upload ready (");
                        TimeSpan timeUsed = DateTime.Now.Subtract(_startTime);
                        // Below one second the time is printed in whole milliseconds, for example
                        // "450 ms"; otherwise in seconds with one decimal, so 2340 ms prints "2.3
                        // s".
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
                        // Handlers are invoked while the queue lock is still held.
                        Message.Invoke(this, new MessageEventArgs(sb.ToString()));
                    }
                    return;
                }
                UploadRequest ur = _uploadQueue.Dequeue();
                StringBuilder message = new StringBuilder("Uploading file: ");
                message.Append(Path.GetFileName(ur.fileNameInInstrument));
                if (Message != null)
                {
                    Message.Invoke(this, new MessageEventArgs(message.ToString()));
                }
                // Returns without waiting; the Ready event for this transfer triggers the next
                // call here.
                _link.StartUploadFileFromInstrument(ur.fileNameInInstrument, ur.fileNameInPC, false);
            }
        }

        private class UploadRequest
        {
            public string fileNameInPC;
            public string fileNameInInstrument;

            public UploadRequest(string instrumentFile, string pcFile)
            {
                this.fileNameInInstrument = instrumentFile;
                this.fileNameInPC = pcFile;
            }
        }

    }
}
