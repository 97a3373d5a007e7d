using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.InstrumentCommunication.Communication;
using Solrato.InstrumentCommunication.Trace;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Requests;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Encapsulates queue of outgoing download packets.
    /// 
    /// Queue function both as: 
    ///     1) buffer to let user enqueue for example 100 commands without blocking calling.
    ///        thread,
    ///     2) Lock object for not allowing sending of download packets until all other packets
    ///        are sent.
    /// </summary>
    internal class DownloadManager
    {
        /// <summary>
        /// Links are looked up by id for each packet, so a request whose link has gone is dropped
        /// rather than sent.
        /// </summary>
        private readonly LinkManager _links;
        private DownloadFileRequest _currentRequest;
       
        private Queue<DownloadFileRequest> _downloadRequestQueue = new Queue<DownloadFileRequest>();

        /*************** Construction and initialization ********************/
        ///Constructor.
        public DownloadManager(LinkManager links)
        {
            _links = links;
        }
        /*************** MainControl calls ********************/
        public void Close()
        {
            Clear();
        }
        /*************** MainControl calls ********************/
        public void Clear()
        {
            // Readers of queued requests are closed before the queue is emptied. The request in
            // progress has its reader closed as well before it is dereferenced.
            lock (this)
            {
                foreach (var request in _downloadRequestQueue)
                {
                    request.CloseDownloadReader();
                }
                _downloadRequestQueue.Clear();
                _currentRequest?.CloseDownloadReader();
                _currentRequest = null;
            }
        }
        public void AddRequest(DownloadFileRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            lock (this)
            {
                _downloadRequestQueue.Enqueue(request);
            }
        }


        /// <summary>
        /// Returns null when there is nothing to send. A finished request is replaced by the next
        /// queued one through recursion, which goes one level deep per finished request. The queue
        /// and _currentRequest are read and changed under lock(this); the link is locked first while
        /// the packet is read, because a link starts downloads while holding its own lock.
        /// </summary>
        public PacketBuffer GetNextPacket()
        {
            DownloadFileRequest request;
            lock (this)
            {
                if (_currentRequest == null)
                {
                    if (_downloadRequestQueue.Count == 0)
                    {
                        // Nothing to do
                        return null;
                    }
                    else
                    {
                        // Dequeue next request
                        _currentRequest = _downloadRequestQueue.Dequeue();
                    }
                }
                request = _currentRequest;
            }
            var link = _links.GetLinkOrNull(request.LinkIdNumber);
            // Check if link exists
            if (link == null)
            {
                if (MyTrace.Error.IsEnabled)
                {
                    MyTrace.Error.WriteLine(TraceId.DownloadManagerGetNextPacket,
                        "*DownloadManager.FillUpDownloadPacketQueue for \"{0}\", link disconnected", request.DownloadAsFileName);
                }
                // A request on a link that has disconnected is discarded, and null is returned
                // even if other requests are still queued.
                request.CloseDownloadReader();
                lock (this)
                {
                    if (_currentRequest == request)
                        _currentRequest = null;
                }
                return null;
            }
            // Get next download packet
            lock (link)
            {
                PacketBuffer download = null;
                lock (this)
                {
                    // A request cleared meanwhile is not revived, and its successor is kept.
                    if (_currentRequest == request)
                    {
                        download = request.GetNextPacket();
                        if (download == null)
                            _currentRequest = null;
                    }
                }
                if (download == null)
                {
                    return GetNextPacket();
                }
                return download;
            }
        }

        public bool IsOutPacketAvailable()
        {
            lock (this)
            {
                return (_currentRequest != null) || (_downloadRequestQueue.Count > 0);
            }
        }

        /// <summary>
        /// This method cleans all transfers that relate to this link.
        /// </summary>
        /// <param name="linkId"></param>
        public void ClearAnyTransfersRelatedToLink(ushort linkId)
        {
            lock (this)
            {
                // When the link's request is in progress, its reader is closed and the request is
                // dropped; queued requests for the same link are then removed as well.
                if (_currentRequest?.LinkIdNumber == linkId)
                {
                    // Close reader and set as nothing to do
                    _currentRequest.CloseDownloadReader();
                    _currentRequest = null;
                }

                // Clean all requests with given linkId
                var newQueue = new Queue<DownloadFileRequest>();
                // A new queue is built because Queue<T> cannot remove items from the middle.
                foreach (var req in _downloadRequestQueue.Where(p=>p.LinkIdNumber != linkId))
                {
                        newQueue.Enqueue(req);
                }
                _downloadRequestQueue = newQueue;
            }
        }
    }
}
