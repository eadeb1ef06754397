/*
 * The music player on Android's MediaPlayer: Load sets the track's file as the data source, prepares
 * it and starts it (Loaded, then Playing); Play and Pause resume and pause it; the end of the track
 * gives Finish, a track that can't be opened gives Failed. Positions and the duration are in
 * milliseconds.
 */
using System;
using Android.Media;
using BelreNo.Enums;
using BelreNo.EventArguments;
using BelreNo.Utils.Interface;
using BelreNo.ViewModels;
using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.Droid.AudioService))]
namespace BelreNo.Droid
{
    public class AudioService : IAudioService
    {
        private readonly MediaPlayer mediaPlayer = new MediaPlayer();
        private double volume = 1;

        public event EventHandler<MediaStatusChangedEventArgs> PlayerStatusChanged;

        public AudioService()
        {
            mediaPlayer.Prepared += (sender, args) =>
            {
                RaiseStatus(PlayerStatus.Loaded);
                Play();
            };
            mediaPlayer.Completion += (sender, args) => RaiseStatus(PlayerStatus.Finish);
        }

        public Mp3ViewModel CurrentTrack { get; private set; }
        public double CurrentPosition => mediaPlayer.CurrentPosition;
        public int Duration => mediaPlayer.Duration;
        public bool IsPlaying => mediaPlayer.IsPlaying;
        public bool IsLoop => mediaPlayer.Looping;

        public double Volume
        {
            get => volume;
            set
            {
                volume = value;
                mediaPlayer.SetVolume((float)value, (float)value);
            }
        }

        public void Load(Mp3ViewModel track)
        {
            CurrentTrack = track;
            try
            {
                mediaPlayer.Reset();
                mediaPlayer.SetDataSource(track.UrlMp3);
                mediaPlayer.PrepareAsync();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
                RaiseStatus(PlayerStatus.Failed);
            }
        }

        public void Play()
        {
            mediaPlayer.Start();
            RaiseStatus(PlayerStatus.Playing);
        }

        public void Pause()
        {
            mediaPlayer.Pause();
            RaiseStatus(PlayerStatus.Paused);
        }

        public void Seek(int position)
        {
            mediaPlayer.SeekTo(position);
        }

        private void RaiseStatus(PlayerStatus status)
        {
            PlayerStatusChanged?.Invoke(this, new MediaStatusChangedEventArgs { CurrentTrack = CurrentTrack, MediaStatus = status });
        }
    }
}
