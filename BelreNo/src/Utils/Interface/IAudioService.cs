/*
 * The music player: loads and plays one track at a time, and raises PlayerStatusChanged when the
 * track or its state changes. Positions and the duration are in the player's time unit.
 */
using System;
using BelreNo.EventArguments;
using BelreNo.ViewModels;

namespace BelreNo.Utils.Interface
{
    public interface IAudioService
    {
        event EventHandler<MediaStatusChangedEventArgs> PlayerStatusChanged;

        Mp3ViewModel CurrentTrack { get; }
        double CurrentPosition { get; }
        int Duration { get; }
        bool IsPlaying { get; }
        bool IsLoop { get; }
        double Volume { get; set; }

        void Load(Mp3ViewModel track);
        void Play();
        void Pause();
        void Seek(int position);
    }
}
