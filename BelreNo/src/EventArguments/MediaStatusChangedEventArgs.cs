/*
 * Event data that carries the current track view model together with its player status.
 */
using System;
using BelreNo.ViewModels;
using BelreNo.Enums;

namespace BelreNo.EventArguments
{
    public class MediaStatusChangedEventArgs : EventArgs
    {
        public Mp3ViewModel CurrentTrack { get; set; }

        public PlayerStatus MediaStatus { get; set; }
    }
}
