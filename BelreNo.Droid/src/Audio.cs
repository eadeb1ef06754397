/*
 * Plays a sound file from the app's assets through a single MediaPlayer, and switches the
 * speakerphone and microphone mute through the system AudioManager. InitAudio stores a path. Play,
 * PlayCallTone and PlayIncomingTone then pass that path to PlayAudioFile. PlayAudioFile releases
 * any earlier player, opens the asset and prepares the new player asynchronously, and the Prepared
 * callback starts playback. When playback ends, MediaPlayer_Completion releases the player and
 * clears the field; Stop also tears the player down. The mediaPlayer and fullPath fields hold the
 * shared state, so InitAudio has to run before any Play call.
 */
using System;
using Android.Content.Res;
using Android.Media;
using Android.Net.Rtp;
using Java.IO;
using Xamarin.Forms;
using AudioManager = Android.Media.AudioManager;
using Exception = System.Exception;

[assembly: Dependency(typeof(BelreNo.Droid.Audio))]
namespace BelreNo.Droid
{
    public class Audio : IAudio
    {
        /// <summary>
        /// Fetched once per instance from the application context, so both speaker routing and mute
        /// act on the system-wide audio state.
        /// </summary>
        private AudioManager AudioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);

        public Audio() { }

        public void LoudSpeaker(bool loud)
        {
            if (loud)
            {
                AudioManager.Mode = Android.Media.Mode.InCall;
                AudioManager.SpeakerphoneOn = true;
            }
            else
            {
                AudioManager.Mode = Android.Media.Mode.Normal;
                AudioManager.SpeakerphoneOn = false;
            }
        }

        private bool isPrepared = false;
        /// <summary>
        /// The one player shared by every playback path; null means no player is loaded, and
        /// PlayAudioFile creates a new one in that case.
        /// </summary>
        private MediaPlayer mediaPlayer;
        /// <summary>
        /// Asset-relative path set by InitAudio or PlayAudioFile and read by Play.
        /// </summary>
        private string fullPath;

        /// <summary>
        /// Frees the native player but leaves the field pointing at it; Stop and the completion
        /// handler are the paths that also set it to null.
        /// </summary>
        public void Release()
        {
            if (mediaPlayer != null)
            {
                DebugHelper.WriteLine("Audio.Release()", false);
                mediaPlayer.Release();
            }
        }
        /// <summary>
        /// The finally block releases and clears the player even when stopping throws, so the next
        /// PlayAudioFile always starts from a new MediaPlayer.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (mediaPlayer != null)
                {
                    if (mediaPlayer.IsPlaying)
                    {
                        mediaPlayer.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
            finally
            {
                if (mediaPlayer != null)
                {
                    mediaPlayer.Release();
                }
                mediaPlayer = null;
                GCHelper.Collect();
            }
        }



        /// <summary>
        /// Only records the name; no file is opened until Play runs.
        /// </summary>
        public void InitAudio(string filename)
        {
            try
            {
                fullPath = filename;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        /// <summary>
        /// A null or empty path is logged and nothing plays.
        /// </summary>
        public void Play()
        {
            if (!string.IsNullOrEmpty(fullPath))
            {
                PlayAudioFile(fullPath);
            }
            else
            {
                DebugHelper.WriteLine("Audio filename is empty. Please InitAudio first", false);
            }
        }

        /// <summary>
        /// Both tone methods play whatever file InitAudio last stored; they behave the same.
        /// </summary>
        public void PlayCallTone()
        {
            Play();
        }

        public void PlayIncomingTone()
        {
            Play();
        }

        /// <summary>
        /// Sets the system microphone mute flag, which affects every app until it is cleared.
        /// </summary>
        public void Mute(bool mute)
        {
            if (mute)
            {
                AudioManager.MicrophoneMute = true;
            }
            else
            {
                AudioManager.MicrophoneMute = false;
            }
        }

        #region DepreciatedCode
        /// <summary>
        /// Releases any previous player first, so two sounds never overlap. It opens the asset as a
        /// descriptor because packaged assets are read through a file, start offset and length, and
        /// all three are passed to SetDataSource. The Completion handler is attached inside
        /// Prepared, so it fires only for a player that actually started.
        /// </summary>
        public void PlayAudioFile(string fileName)
        {
            if (mediaPlayer != null)
            {
                mediaPlayer.Release();
                mediaPlayer = null;
                GC.Collect();
            }
            fullPath = fileName;
            AssetFileDescriptor assetFileDescriptor = null;
            try
            {
                assetFileDescriptor = Forms.Context.Assets.OpenFd(fullPath);
                if (assetFileDescriptor != null)
                {
                    DebugHelper.WriteLine("Length " + assetFileDescriptor.Length, false);
                    if (mediaPlayer == null)
                    {
                        mediaPlayer = new MediaPlayer();
                        mediaPlayer.Completion -= MediaPlayer_Completion;
                        mediaPlayer.Prepared += (sender, args) =>
                        {
                            mediaPlayer.Start();
                            mediaPlayer.Completion += MediaPlayer_Completion;
                        };
                    }
                    // Reset returns the new player to the idle state that SetDataSource requires.
                    mediaPlayer.Reset();
                    mediaPlayer.SetVolume(1, 1);
                    mediaPlayer.SetDataSource(assetFileDescriptor.FileDescriptor, assetFileDescriptor.StartOffset, assetFileDescriptor.Length);
                    // Returns at once; playback begins later, in the Prepared handler above.
                    mediaPlayer.PrepareAsync();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
            finally
            {
                // The descriptor is closed whether or not preparation succeeded, since Android
                // lets it be closed once SetDataSource has returned.
                if (assetFileDescriptor != null)
                {
                    assetFileDescriptor.Close();
                }
            }
        }

        /// <summary>
        /// Opens fileName only when no player exists yet; an existing player is reused and just
        /// reset before a synchronous Prepare.
        /// </summary>
        private void PlayAudio(string fileName, bool isCallTone)
        {
            try
            {
                AssetFileDescriptor assetFileDescriptor = null;
                if (mediaPlayer == null)
                {
                    if (string.IsNullOrEmpty(fileName))
                    {
                        mediaPlayer = new MediaPlayer();
                        assetFileDescriptor = Android.App.Application.Context.Assets.OpenFd(fileName);
                        mediaPlayer.SetDataSource(assetFileDescriptor.FileDescriptor, assetFileDescriptor.StartOffset, assetFileDescriptor.Length);
                    }
                    else
                    {
                        if (isCallTone)
                        {
                            mediaPlayer = new MediaPlayer();
                            assetFileDescriptor = Android.App.Application.Context.Assets.OpenFd(fileName);
                        }
                        else
                        {
                            mediaPlayer = new MediaPlayer();
                            assetFileDescriptor = Android.App.Application.Context.Assets.OpenFd(fileName);
                        }
                    }
                }
                mediaPlayer.Reset();
                mediaPlayer.Prepared += (s, e) =>
                {
                    mediaPlayer.Start();
                    mediaPlayer.Completion += MediaPlayer_Completion;
                };
                mediaPlayer.Prepare();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        /// <summary>
        /// Releases and clears the player after the sound ends and forces a collection, so the next
        /// play starts from scratch.
        /// </summary>
        private void MediaPlayer_Completion(object sender, EventArgs e)
        {
            DebugHelper.WriteLine("Finish play sound ", false);
            mediaPlayer.Release();
            mediaPlayer = null;
            GCHelper.Collect();
        }

        #endregion

    }
}
