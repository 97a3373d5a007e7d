/*
 * Event data that carries a channel number and whether that channel is in use.
 */
using System;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class ChannelUsedEventArgs : EventArgs
    {
        public int Channel { get; set; }

        public bool IsUsed { get; set; }
    }
}
