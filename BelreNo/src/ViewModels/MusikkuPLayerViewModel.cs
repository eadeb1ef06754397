/*
 * Drives a music player screen from a platform audio service and mirrors the service's state into
 * bindable properties. The commands and PlayMusicSelected only ask the service to play, pause or
 * load a track. AudioService_PlayerStatusChanged is where state changes: it fills in title, artist
 * and duration, starts a half-second timer that copies the playback position into the slider and
 * elapsed-time text, and moves to another track when one finishes. The ChangeInProcess flag is set
 * by each track change and cleared only by later status events, so overlapping changes are
 * dropped. SetMusics must supply the list before Next, Previous or selection can do anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Enums;
using BelreNo.EventArguments;
using BelreNo.Utils.Interface;
using PCLStorage;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class MusikkuPlayerViewModel : BaseViewModel
    {
        #region Object

        /// <summary>
        /// Slider supplied by the view. UpdatePosition writes its Value from the service, and a
        /// user drag seeks the service through SeekbarPlayer_ValueChanged.
        /// </summary>
        private BaseSlider seekbarPlayer;

        /// <summary>
        /// Re-raised with the same arguments after the view model has applied a status, except in
        /// the cases that return early. With no subscriber, the call throws and the handler's outer
        /// catch absorbs it.
        /// </summary>
        public event EventHandler<MediaStatusChangedEventArgs> MusicStatusChanged;

        #endregion

        #region PrivateVariable

        // Objects
        private readonly IAudioService audioService;
        // Variable
        private bool isShuffle, isPlaying, isPaused, isRepeat, LoopAll, ChangeInProcess;
        /// <summary>
        /// Bound as the slider maximum. It starts at 1 and the Loaded status never sets it below 1.
        /// </summary>
        private int durationSeeker = 1;
        private string timeElapsed = "00:00";
        private string playIcon = "ic_play_player_musikku";
        private string titleSong = " ";
        private string artistName = " ";
        private string shuffleIcon = "ic_shuffle_player_musikku";
        private string repeatIcon = "ic_repeat_player_musikku";
        /// <summary>
        /// When true, the next UpdatePosition tick returns false, which ends the position timer.
        /// </summary>
        private bool isStop;
        
        #endregion

        #region PublicVariable

        public ObservableCollection<Mp3ViewModel> Mp3List { get; set; } = new ObservableCollection<Mp3ViewModel>();

        /// <summary>
        /// Follows the view model's own flag, which changes only from status events.
        /// MusikkuIsRunning asks the service directly instead.
        /// </summary>
        public bool StillRunning
        {
            get
            {
                return IsPlaying;
            }            
        }

        /// <summary>
        /// Private, so the view sees only PlayIcon. Setting this flag swaps the icon between pause
        /// and play.
        /// </summary>
        private bool IsPlaying
        {
            get
            {
                return isPlaying;
            }
            set
            {
                isPlaying = value;
                PlayIcon = value ? "ic_pause_player_musikku" : "ic_play_player_musikku";
            }
        }

        public string TitleSong
        {
            get => titleSong;
            set
            {
                titleSong = value;
                OnPropertyChanged(nameof(TitleSong));
            }
        }

        public string ArtistName
        {
            get => artistName;
            set
            {
                artistName = value;
                OnPropertyChanged(nameof(ArtistName));
            }
        }

        public string PlayIcon
        {
            get => playIcon;
            set
            {
                playIcon = value;
                OnPropertyChanged(nameof(PlayIcon));
            }
        }

        public string ShuffleIcon
        {
            get => shuffleIcon;
            set
            {
                shuffleIcon = value;
                OnPropertyChanged(nameof(ShuffleIcon));
            }
        }

        public string RepeatIcon
        {
            get => repeatIcon;
            set
            {
                repeatIcon = value;
                OnPropertyChanged(nameof(RepeatIcon));
            }
        }

        public int DurationSeeker
        {
            get => durationSeeker;
            set
            {
                durationSeeker = value;
                OnPropertyChanged(nameof(DurationSeeker));
            }
        }
        /// <summary>
        /// Shown as "mm:ss" text and refreshed on each timer tick.
        /// </summary>
        public string TimeElapsed
        {
            get => timeElapsed;
            set
            {
                timeElapsed = value;
                OnPropertyChanged(nameof(TimeElapsed));
            }
        }

        /// <summary>
        /// Index of the loaded track in Mp3List. It is set on Loaded and by shuffle picks, and
        /// shuffle compares against it so the same track is not picked twice in a row.
        /// </summary>
        public int CurrentPosition { get; set; }

        public bool MusikkuIsRunning
        {
            get
            {
                return audioService.IsPlaying;
            }
        }

        /// <summary>
        /// Has no backing field: reads and writes go straight to the service's Volume.
        /// </summary>
        public double VolumeLevel
        {
            get => audioService.Volume;
            set
            {
                audioService.Volume = value;
                OnPropertyChanged(nameof(VolumeLevel));
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Each read builds a new Command. The play or pause choice comes from the service's live
        /// IsPlaying. The icon changes only later, when the service raises Playing or Paused.
        /// </summary>
        public Command PlayCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (audioService.IsPlaying)
                        {
                            audioService.Pause();
                        }
                        else
                        {
                            audioService.Play();
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                });
            }
        }

        public Command PreviousCommand
        {
            get
            {
                return new Command
                (() =>
                    {
                        try
                        {
                            // A change already in flight swallows the tap. The flag is released by
                            // the next Playing, Paused or Failed status, not by this command.
                            if (ChangeInProcess)
                            {
                                return;
                            }

                            ChangeInProcess = true;

                            if (!Mp3List.Any())
                            {
                                ChangeInProcess = false;
                                return;
                            }

                            if (isShuffle)
                            {
                                var songIndex = CurrentPosition;

                                // Draws random indexes until one differs from the current index,
                                // then loads it. With a single track the loop is skipped and the
                                // next check reloads that track.
                                while (Mp3List.Count > 1)
                                {
                                    CurrentPosition = new Random().Next(0, Mp3List.Count);

                                    if (CurrentPosition != songIndex)
                                    {
                                        audioService.Load(Mp3List[CurrentPosition]);
                                        break;
                                    }
                                }

                                if (Mp3List.Count == 1)
                                {
                                    audioService.Load(Mp3List[0]);
                                }
                            }
                            else
                            {
                                // Example with 3 tracks and the current track at index 0: 0 - 1 =
                                // -1, so index 2, the last track, is loaded. A current track
                                // missing from the list gives -1 - 1 = -2, which also wraps to the
                                // last track.
                                var currentPosition = Mp3List.IndexOf(audioService.CurrentTrack) - 1;

                                if (currentPosition < 0)
                                {
                                    audioService.Load(Mp3List[Mp3List.Count - 1]);
                                }
                                else
                                {
                                    audioService.Load(Mp3List[currentPosition]);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                );
            }
        }

        public Command NextCommand
        {
            get
            {
                return new Command
                (() =>
                    {
                        try
                        {
                            if (ChangeInProcess)
                            {
                                return;
                            }

                            ChangeInProcess = true;

                            if (!Mp3List.Any())
                            {
                                ChangeInProcess = false;
                                return;
                            }

                            if (isShuffle)
                            {
                                var songIndex = CurrentPosition;

                                while (Mp3List.Count > 1)
                                {
                                    CurrentPosition = new Random().Next(0, Mp3List.Count);

                                    if (CurrentPosition != songIndex)
                                    {
                                        audioService.Load(Mp3List[CurrentPosition]);
                                        break;
                                    }
                                }

                                if (Mp3List.Count == 1)
                                {
                                    audioService.Load(Mp3List[0]);
                                }
                            }
                            else
                            {
                                // Example with 3 tracks and the current track at index 2: 2 + 1 =
                                // 3 > 2, so index 0 is loaded. A current track missing from the
                                // list gives -1 + 1 = 0, the first track.
                                var currentPosition = Mp3List.IndexOf(audioService.CurrentTrack) + 1;

                                if (currentPosition > Mp3List.Count - 1)
                                {
                                    audioService.Load(Mp3List[0]);
                                }
                                else
                                {
                                    audioService.Load(Mp3List[currentPosition]);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Only flips the flag and icon. The flag takes effect on the next Previous, Next or
        /// finished-track event.
        /// </summary>
        public Command ShuffleCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (isShuffle)
                        { 
                            isShuffle = false;
                        }
                        else
                        {
                            isShuffle = true;
                        }

                        ShuffleIcon = isShuffle ? "ic_shuffle_selected_player_musikku" : "ic_shuffle_player_musikku";
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                });
            }
        }

        /// <summary>
        /// LoopAll matters only when a track finishes at the end of the list with shuffle off. In
        /// that case it chooses between wrapping to the first track and stopping.
        /// </summary>
        public Command RepeatCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (LoopAll)
                        {
                            LoopAll = false;
                        }
                        else
                        {
                            LoopAll = true;
                        }
                          
                        RepeatIcon = LoopAll ? "ic_repeat_selected_player_musikku" : "ic_repeat_player_musikku";
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                });
            }
        }

        #endregion

        #region Constructor

        public MusikkuPlayerViewModel(BaseSlider seekbarPlayer)
        {
            try
            {
                // The platform implementation is resolved here. If this or the subscription
                // throws, the catch leaves audioService unset.
                audioService = DependencyService.Get<IAudioService>();
                this.seekbarPlayer = seekbarPlayer;

                audioService.PlayerStatusChanged += AudioService_PlayerStatusChanged;

                ShuffleIcon = isShuffle ? "ic_shuffle_selected_player_musikku" : "ic_shuffle_player_musikku";
                // The initial repeat icon comes from the service's IsLoop, while RepeatCommand
                // flips LoopAll, which starts false.
                RepeatIcon = audioService.IsLoop ? "ic_repeat_selected_player_musikku" : "ic_repeat_player_musikku";
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion

        #region FakeBinding

        /// <summary>
        /// Replaces the collection reference without raising OnPropertyChanged, so bindings to
        /// Mp3List are not told about the new list.
        /// </summary>
        internal void SetMusics(ObservableCollection<Mp3ViewModel> mp3List)
        {
            Mp3List = mp3List;
        }

        /// <summary>
        /// Timer callback for Device.StartTimer. Returning true keeps the timer running; false ends
        /// it. It stops after a Stopped status, once the service is no longer playing, or on any
        /// exception.
        /// </summary>
        private bool UpdatePosition()
        {
            try
            {
                if (isStop)
                {
                    return !isStop;
                }
                // The handler is detached so that writing Value below is not taken as a user drag
                // and sent back to the service as a Seek. It is reattached at the end of the tick.
                seekbarPlayer.ValueChanged -= SeekbarPlayer_ValueChanged;

                seekbarPlayer.Value = audioService.CurrentPosition;

                TimeSpan currentPositionTime = new TimeSpan();

                // Positions count milliseconds on Android and seconds on iOS. On any other
                // platform the time stays zero.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        currentPositionTime = TimeSpan.FromMilliseconds(audioService.CurrentPosition);
                        break;
                    case Device.iOS:
                        currentPositionTime = TimeSpan.FromSeconds(audioService.CurrentPosition);
                        break;
                }

                // TimeSpan.ToString gives "hh:mm:ss", for example "00:03:07". Substring(3, 5)
                // keeps "03:07", which drops the hours.
                TimeElapsed = currentPositionTime.ToString().Substring(3, 5);

                seekbarPlayer.ValueChanged += SeekbarPlayer_ValueChanged;

                return audioService.IsPlaying;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs when the user moves the slider, and also on any Value set made while the handler is
        /// attached. It seeks to the new value in the same units as CurrentPosition, unless the
        /// slider sits at the track's duration.
        /// </summary>
        private void SeekbarPlayer_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                if ((int)seekbarPlayer.Value != audioService.Duration)
                {
                    audioService.Seek((int)e.NewValue);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Picking a different track loads it. Picking the current track toggles play or pause.
        /// Either way ChangeInProcess stays set until a Playing or Paused status arrives.
        /// </summary>
        internal void PlayMusicSelected(Mp3ViewModel item)
        {
            try
            {
                if (ChangeInProcess)
                {
                    return;
                }

                ChangeInProcess = true;

                if (item != audioService.CurrentTrack)
                {
                    int index = Mp3List.IndexOf(item);
                    audioService.Load(Mp3List[index]);
                }
                else
                {
                    PlayCommand.Execute(null);
                }
            }
            catch (Exception)
            {
                // ignored
            }
           
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// The service's events are the only place the view model's playback state changes. Being
        /// async void, it must catch everything itself, which the outer try does.
        /// </summary>
        private async void AudioService_PlayerStatusChanged(object sender, MediaStatusChangedEventArgs e)
        {
            try
            {
                switch (e.MediaStatus)
                {
                    case PlayerStatus.Playing:
                        // A Playing status with no track returns before MusicStatusChanged is
                        // raised and leaves ChangeInProcess as it was.
                        if (e.CurrentTrack == null) return;
                        IsPlaying = true;
                        await Task.Delay(TimeSpan.FromSeconds(0.5));

                        // Each Playing event starts another timer. Earlier timers end only when
                        // their own UpdatePosition tick returns false.
                        Device.StartTimer(TimeSpan.FromSeconds(0.5), UpdatePosition);
                        isStop = false;
                        ChangeInProcess = false;
                        break;
                    case PlayerStatus.Loaded:
                        CurrentPosition = Mp3List.IndexOf(audioService.CurrentTrack);
                        TitleSong = audioService.CurrentTrack.TitleSong;
                        ArtistName = audioService.CurrentTrack.ArtistName;
                        // A duration of zero or less falls back to 1, so the slider maximum is
                        // never 0.
                        DurationSeeker = audioService.Duration > 0 ? audioService.Duration : 1;
                        break;
                    // No timer change is needed here: the next tick sees the service not playing
                    // and returns false.
                    case PlayerStatus.Paused:
                        IsPlaying = false;
                        isPaused = true;
                        
                        ChangeInProcess = false;
                        break;
                    case PlayerStatus.Stopped:
                        IsPlaying = false;
                        isStop = true;
                        break;
                    case PlayerStatus.Finish:
                        IsPlaying = false;
                        // The ValueChanged handler is attached at this point, so setting 0 can
                        // also call Seek(0) on the service.
                        seekbarPlayer.Value = 0;
                        // With more than one track, play moves on: a random different track in
                        // shuffle, otherwise the next track. With one track, it just stops.
                        if (Mp3List.Count > 1)
                        {
                            if (isShuffle)
                            {
                                // Unlike Next and Previous, this shuffle path returns early
                                // without raising MusicStatusChanged when a change is already in
                                // flight.
                                if (ChangeInProcess)
                                {
                                    return;
                                }

                                ChangeInProcess = true;

                                var songIndex = CurrentPosition;

                                while (Mp3List.Count > 1)
                                {
                                    CurrentPosition = new Random().Next(0, Mp3List.Count);

                                    if (CurrentPosition != songIndex)
                                    {
                                        audioService.Load(Mp3List[CurrentPosition]);
                                        break;
                                    }
                                }

                                if (Mp3List.Count == 1)
                                {
                                    audioService.Load(Mp3List[0]);
                                }
                            }
                            else
                            {
                                var currentPosition = Mp3List.IndexOf(audioService.CurrentTrack) + 1;

                                // At the end of the list, LoopAll lets NextCommand wrap to index
                                // 0. Otherwise isStop is set, so the position timer ends and
                                // nothing more loads.
                                if (currentPosition > Mp3List.Count - 1)
                                {
                                    if (LoopAll)  
                                    {
                                        NextCommand.Execute(null);
                                    }
                                    else
                                    {
                                        isStop = true;
                                    }
                                }
                                else
                                {
                                    // NextCommand does nothing if ChangeInProcess is still set
                                    // from an earlier change.
                                    NextCommand.Execute(null);
                                }
                            }
                        }
                        else
                        {
                            // Only the single-track path marks the track as no longer playing and
                            // releases the change flag here.
                            if (e.CurrentTrack != null)
                            {
                                e.CurrentTrack.IsPlay = false;
                            }
                            ChangeInProcess = false;
                        }

                        break;
                    // A track that fails to play is removed from the list, and its file is deleted
                    // from the folder given by the file service. The toast and the flag release
                    // happen whether or not the deletion succeeds.
                    case PlayerStatus.Failed:
                        try
                        {
                            IsPlaying = false;
                            Mp3List.Remove(e.CurrentTrack);

                            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath(true));
                            IFile files = await folder.GetFileAsync(e.CurrentTrack.UrlMp3);
                            await files.DeleteAsync();

                            ChangeInProcess = false;
                            ToastHelper.SendToast("Music Error");
                        }
                        catch (Exception)
                        {
                            ChangeInProcess = false;
                            ToastHelper.SendToast("Music Error");
                        }
                        break;
                    default:
                        break;
                }

                // Raised after the view model's own state is updated, so listeners read current
                // values.
                MusicStatusChanged.Invoke(this, e);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion
    }
}
