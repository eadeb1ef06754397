/*
 * Builds a list of local MP3 files for display and keeps each row's play icon in step with a
 * shared player. MusikkuViewModel scans a platform-specific folder, wraps each new .mp3 file in an
 * Mp3ViewModel whose PlayCommand routes back to PlayMusic, and passes the list to the player. The
 * player's MusicStatusChanged event then comes back into CurrentPlayer_MusicStatusChanged, which
 * finds the matching row in Mp3List and sets its IsPlay flag, which in turn swaps PlayImage.
 * Mp3List is therefore shared between the view model, the bound view and the player.
 */
using BelreNo.Controls;
using BelreNo.EventArguments;
using BelreNo.Localization;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interface;
using PCLStorage;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelreNo.ViewModels
{
	/// <summary>
	/// One playable row; IdMp3 is the file name without ".mp3" and is the key LoadData uses to
	/// detect files already listed.
	/// </summary>
	public class Mp3ViewModel : BaseViewModel
	{
		public string TitleSong { get; set; } = " ";
		public string ArtistName { get; set; } = " ";
		public string IdMp3 { get; set; }
		public string Duration { get; set; }
		public string UrlMp3 { get; set; }
		private bool _isPlay;
		/// <summary>
		/// Setting this also swaps PlayImage, so a view bound only to PlayImage shows the pause
		/// icon while true and the gray play icon while false.
		/// </summary>
		public bool IsPlay
		{
			set
			{
				_isPlay = value;
				PlayImage = value ? "ic_pause_musikku" : "ic_play_gray_musikku";
				OnPropertyChanged("IsPlay");
			}
			get => _isPlay;
		}

		public Command PlayCommand { get; set; }
		private string _playImage = "ic_play_gray_musikku";

		public string PlayImage
		{
			get
			{
				return _playImage;
			}

			set
			{
				_playImage = value;
				OnPropertyChanged("PlayImage");
			}
		}


	}

	public class MusikkuViewModel : BaseViewModel
	{
		public string Title { get; set; } = TextResources.MusikkuPage;
		public string Icon { get; set; } = "ic_musikku";
		public ObservableCollection<Mp3ViewModel> Mp3List { get; set; } = new ObservableCollection<Mp3ViewModel>();
		private MusikkuPlayer musicPlayer;
		public MusikkuViewModel(MusikkuPlayer musicPlayer)
		{
			this.musicPlayer = musicPlayer;
			this.musicPlayer.CurrentPlayer.MusicStatusChanged += CurrentPlayer_MusicStatusChanged;
		}

		private bool isEmpty;
		public bool IsEmpty
		{
			get { return isEmpty; }
			set
			{
				isEmpty = value;
				OnPropertyChanged("IsEmpty");
			}
		}

		/// <summary>
		/// Declared async void, so callers cannot await it or see its errors; every failure is
		/// caught and logged below. Files whose IdMp3 is already in Mp3List are skipped, so calling
		/// it again only appends files that are new.
		/// </summary>
		public async void LoadData()
		{
			try
			{
				IFolder musikkuFolder = null;

				switch (Device.RuntimePlatform)
				{
					case Device.Android:
						musikkuFolder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath());
						if (musikkuFolder != null)
						{
							foreach (var item in await musikkuFolder.GetFilesAsync())
							{
								if (item.Name.Contains(".mp3"))
								{
									if (Mp3List.Where(X => X.IdMp3.Equals(item.Name.Replace(".mp3", ""))).Any())
									{
										continue;
									}
									// Skips the file the Downloader is currently writing, matched
									// by its FileName appearing in the item name, so it is not
									// listed until a later scan.
									if (Downloader.CurrentFileDownloaded != null && item.Name.Contains(Downloader.CurrentFileDownloaded.FileName))
										continue;

									string audioFilePath = new Uri(item.Path).AbsolutePath;

									var audioData = DependencyService.Get<IFileService>().GetMetaData(audioFilePath);

									Mp3List.Add(new Mp3ViewModel()
									{
										IdMp3 = item.Name.Replace(".mp3", ""),
										TitleSong = item.Name.Replace(".mp3", ""),
										ArtistName = audioData?.Artist ?? "No Artist",
										Duration = audioData?.Duration?.Substring(3, 5),
										UrlMp3 = "file://" + audioFilePath,
										PlayCommand = new Command(PlayMusic)
									});
								}
							}

							// Passes Mp3List to the player after every scan, even when no file was
							// added.
							this.musicPlayer.CurrentPlayer.SetMusics(Mp3List);
						}
						break;
					case Device.iOS:
						musikkuFolder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath());
						// On iOS the files live in a "Musikku" subfolder of the current path,
						// created if it does not exist.
						musikkuFolder = await musikkuFolder.CreateFolderAsync("Musikku", CreationCollisionOption.OpenIfExists);

						if (musikkuFolder != null)
						{
							foreach (var item in await musikkuFolder.GetFilesAsync())
							{
								if (item.Name.Contains(".mp3"))
								{
									if (Mp3List.Where(X => X.IdMp3.Equals(item.Name.Replace(".mp3", ""))).Any())
									{
										continue;
									}
									string audioFilePath = new Uri(item.Path).AbsolutePath;

									var audioData = DependencyService.Get<IFileService>().GetMetaData(audioFilePath);

									// Here Duration is read as whole seconds and formatted as a
									// TimeSpan; for example "245" gives "00:04:05", and
									// Substring(3, 5) keeps "04:05". A non-numeric duration
									// throws, which ends the whole scan through the outer catch
									// and leaves IsEmpty unchanged.
									int nSeconds = int.Parse(audioData.Duration);
									TimeSpan t = TimeSpan.FromSeconds(nSeconds);

									string audioDuration = t.ToString();


									Mp3List.Add(new Mp3ViewModel()
									{
										IdMp3 = item.Name.Replace(".mp3", ""),
										TitleSong = item.Name.Replace(".mp3", ""),
										ArtistName = audioData.Artist ?? "No Artist",
										Duration = audioDuration.Substring(3, 5),
										UrlMp3 = audioFilePath,
										PlayCommand = new Command(PlayMusic)
									});
								}
							}

							this.musicPlayer.CurrentPlayer.SetMusics(Mp3List);
						}
						break;
				}

				// Only Android and iOS are scanned; on any other platform Mp3List is left as it
				// was and this flag reflects whatever it already holds.
				IsEmpty = !Mp3List.Any();

			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("MusikkuViewModel LoadData() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		private void PlayMusic(object obj)
		{
			try
			{
				Mp3ViewModel mp3 = (Mp3ViewModel)obj;
				this.musicPlayer.CurrentPlayer.PlayMusicSelected(mp3);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("MusikkuViewModel PlayMusic() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		/// <summary>
		/// Maps player status to row icons: Paused, Stopped and Finish clear IsPlay on the reported
		/// track, Playing sets it. The row is found with IndexOf on the event's track, so that
		/// track has to be present in Mp3List; otherwise the index is -1 and the resulting
		/// exception is only logged.
		/// </summary>
		private void CurrentPlayer_MusicStatusChanged(object sender, MediaStatusChangedEventArgs e)
		{
			try
			{
				switch (e.MediaStatus)
				{
					case Enums.PlayerStatus.Paused:
					case Enums.PlayerStatus.Stopped:
						if (e.CurrentTrack != null)
						{
							this.Mp3List[this.Mp3List.IndexOf(e.CurrentTrack)].IsPlay = false;
						}
						break;

					case Enums.PlayerStatus.Playing:
						this.Mp3List[this.Mp3List.IndexOf(e.CurrentTrack)].IsPlay = true;
						break;
					case Enums.PlayerStatus.Finish:
						if (e.CurrentTrack != null)
						{
							this.Mp3List[this.Mp3List.IndexOf(e.CurrentTrack)].IsPlay = false;
						}
						break;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("MusikkuViewModel CurrentPlayer_MusicStatusChanged() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}
	}
}
