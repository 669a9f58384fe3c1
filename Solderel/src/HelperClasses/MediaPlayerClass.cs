/*
 * A LinearLayout that inflates one audio row (play/pause icon, seek bar, time label, mute, delete
 * and download menu) around a single MediaPlayer. Init binds the views and handlers, and when no
 * duration is given it prepares the source on a worker thread just to read its length. Playing
 * goes through IvAudioVoiceview_Click, which resets whatever instance
 * Util.PreviousMediaPlayerClass holds, registers this one there, prepares the source off the UI
 * thread and then starts playback together with the Run loop that moves the seek bar. The Selected
 * flag of the play icon is the state that pause, completion, StopPlaying and the takeover all read
 * or clear. Which icons appear depends on the type of the hosting activity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.App;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;
using Android.Views;
using Solderel.Android;
using Solderel.Core;
using Solderel.Core.Offline;

namespace HelperClasses
{
    public class MediaPlayerClass : LinearLayout

    {
        View mediaplayerLayout;
        TextView txtAudioTimeVoiceView;
        ImageView ivAudioVoiceview, ivSpeacker, ivDeleteVoiceView, ivOption;
        SeekBar seekBarAudioVoiceView;
        /// <summary>
        /// Set on completion and when another row takes over; while true, the seek bar handler and
        /// Run leave the label and progress alone.
        /// </summary>
        public bool isCompleted = false;
        /// <summary>
        /// Not used for playback; only forwarded to RecordNewAudioDialog.
        /// </summary>
        public bool _Isteacher = false, _Isparent = false;

        /// <summary>
        /// Either a local file path or a string containing "http"; any other value is never loaded
        /// into the player.
        /// </summary>
        string _postAudioUrl;
        string _LanguageName;
        /// <summary>
        /// Only forwarded to RecordNewAudioDialog from the delete icon.
        /// </summary>
        string _AudioId;
        public MediaPlayer _player;

        /// <summary>
        /// Position in milliseconds saved on pause; a nonzero value makes the next play click
        /// resume instead of reloading the source. Completion and a takeover set it back to 0.
        /// </summary>
        public int resumeposition = 0;
        private Android.App.Activity context;
        /// <summary>
        /// Loop flag for Run: set just before Run starts, cleared by completion and by a takeover
        /// so the polling thread exits.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Held in seconds and multiplied by 1000 whenever it is shown; 0 means unknown and makes
        /// Init measure it.
        /// </summary>
        long _audioDuration = 0;

        /// <summary>
        /// All fields are assigned before Init is called, because Init reads the URL, the duration
        /// and the context type.
        /// </summary>
        public MediaPlayerClass(Android.App.Activity context, string postAudioUrl, long AudioDuration, string LanguageName = null, string AudioId=null, bool Isteacher = false, bool Isparent = false) : base(context)
        {
            _postAudioUrl = postAudioUrl;
            _LanguageName = LanguageName;
            _AudioId = AudioId;
            this.context = context;
            this._audioDuration = AudioDuration;
            _Isteacher = Isteacher;
            _Isparent = Isparent;
            Init();
        }


        #region "Init"
        private void Init()
        {
            try
            {
                // Inflating with this as the root attaches the row directly to this layout, so the
                // lookups below search inside it.
                mediaplayerLayout = View.Inflate(context, Resource.Layout.MediaPlayerRow, this);
                ivAudioVoiceview = mediaplayerLayout.FindViewById<ImageView>(Resource.Id.ivAudioVoiceview);
                txtAudioTimeVoiceView = mediaplayerLayout.FindViewById<TextView>(Resource.Id.txtAudioTimeVoiceView);
                seekBarAudioVoiceView = mediaplayerLayout.FindViewById<SeekBar>(Resource.Id.seekBarAudioVoiceView);
                ivSpeacker = mediaplayerLayout.FindViewById<ImageView>(Resource.Id.ivSpeacker);
                ivDeleteVoiceView = mediaplayerLayout.FindViewById<ImageView>(Resource.Id.ivDeleteVoiceView);
                ivOption = mediaplayerLayout.FindViewById<ImageView>(Resource.Id.ivOption);
                ivOption.SetColorFilter(context.Resources.GetColor(Resource.Color.BackgroundColor), PorterDuff.Mode.SrcIn);

                // The delete icon appears only in the three activities that
                // IvDeleteVoiceView_Click knows how to pass to RecordNewAudioDialog.
                if (context is PostTypeSelectActivity || context is PostStudentWorkActivity||context is CreateAssignmentActivity)
                {
                    ivDeleteVoiceView.Visibility = ViewStates.Visible;
                }
                else
                {
                    ivDeleteVoiceView.Visibility = ViewStates.Gone;
                }

                // Invisible rather than Gone, so the download icon keeps its space in the row
                // while being hidden.
                if(context is CreateAssignmentActivity)
                {
                    ivOption.Visibility = ViewStates.Invisible;
                }
                _player = new MediaPlayer();
                // When no duration was given, the source is prepared on a worker thread under the
                // same lock on _player that the play click uses. The UI callback then shows the
                // length and stores it in seconds, for example a Duration of 125000 ms becomes
                // 125.
                if (_audioDuration == 0)
                {
                    Task.Run(() =>
                    {
                        lock (_player)
                        {
                            if (!string.IsNullOrWhiteSpace(_postAudioUrl) && (System.IO.File.Exists(_postAudioUrl) || _postAudioUrl.Contains("http")))
                            {
                                seekBarAudioVoiceView.Enabled = true;
                                _player.Reset();
                                _player.SetDataSource(_postAudioUrl);
                                if (_postAudioUrl.Contains("http"))
                                {
                                    _player.SetAudioStreamType(Stream.Music);
                                }
                                _player.Prepare();

                            }
                        }
                        context.RunOnUiThread(() =>
                        {
                            txtAudioTimeVoiceView.Text = string.Format("{0}/{1}", Util.MilliSecondsToTimer(_player.CurrentPosition), Util.MilliSecondsToTimer(_player.Duration));
                            _audioDuration = _player.Duration / 1000;
                        });
                    });

                }
                else
                {
                    txtAudioTimeVoiceView.Text = string.Format("{0}/{1}", Util.MilliSecondsToTimer(0), Util.MilliSecondsToTimer(_audioDuration * 1000));
                }
                // Removing each handler before adding it keeps a second call to Init from
                // subscribing the same handler twice.
                ivDeleteVoiceView.Click -= IvDeleteVoiceView_Click;
                ivDeleteVoiceView.Click += IvDeleteVoiceView_Click;
                ivAudioVoiceview.Click -= IvAudioVoiceview_Click;

                ivAudioVoiceview.Click += IvAudioVoiceview_Click;
                ivSpeacker.Click -= IvSpeacker_Click;
                ivSpeacker.Click += IvSpeacker_Click;

                ivOption.Click -= IvOption_Click;
                ivOption.Click += IvOption_Click;

                _player.Completion -= _player_Completion;
                _player.Completion += _player_Completion;

                seekBarAudioVoiceView.ProgressChanged -= SeekBarAudioVoiceView_ProgressChanged;
                seekBarAudioVoiceView.ProgressChanged += SeekBarAudioVoiceView_ProgressChanged;

            }catch(Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Init", ex);
            }
        }
        private void IvDeleteVoiceView_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is built with the matching activity type; true and the audio id are
                // passed along with the teacher and parent flags.
                RecordNewAudioDialog dialog = null;
                if (context is PostTypeSelectActivity)
                {
                    dialog = new RecordNewAudioDialog(context, (PostTypeSelectActivity)context,true, _AudioId, _Isteacher, _Isparent);
               
                }
                if (context is PostStudentWorkActivity)
                {
                    dialog = new RecordNewAudioDialog(context, (PostStudentWorkActivity)context, true, _AudioId, _Isteacher, _Isparent);
                   
                }
                if (context is CreateAssignmentActivity)
                {
                    dialog = new RecordNewAudioDialog(context, (CreateAssignmentActivity)context, true, _AudioId, _Isteacher, _Isparent);
                }
                dialog.Show();

                Task.Delay(2000);
                // After the recording dialog is shown, the current player is stopped and reset.
                if (_player != null)
                {
                    _player.Stop();
                    _player.Reset();
                }

            }catch(Exception ex)
            {
                Comman.MintException(Class.SimpleName, "IvDeleteVoiceView_Click", ex);
            }
        }

        /// <summary>
        /// Clearing Selected also cancels a start still waiting in IvAudioVoiceview_Click, because
        /// its UI callback returns when the icon is not selected. Stop and Reset leave the player
        /// idle.
        /// </summary>
        public void StopPlaying()
        {
            try
            {
                ivAudioVoiceview.Selected = false;
                if (_player != null)
                {
                    _player.Stop();
                    _player.Reset();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "StopPlaying", ex);
            }
        }

        /// <summary>
        /// User drags seek the player directly, which works because Max is set to Duration in
        /// milliseconds, so progress equals position. Programmatic changes from Run only refresh
        /// the label.
        /// </summary>
        private void SeekBarAudioVoiceView_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            try
            {

                if (_player.IsPlaying || _player != null)
                {
                    if (e.FromUser)
                    {
                        _player.SeekTo(e.Progress);
                    }

                    if (!isCompleted)
                    {
                        txtAudioTimeVoiceView.Text = string.Format("{0}/{1}", Util.MilliSecondsToTimer(_player.CurrentPosition), Util.MilliSecondsToTimer(_audioDuration * 1000));
                    }
                }
                else if (_player == null)
                {
                    seekBarAudioVoiceView.Progress = 0;
                }

            }
            catch (Exception ex)
            {
                // Any failure here disables the seek bar so further drags stop reaching the
                // player.
                seekBarAudioVoiceView.Enabled = false;
                Comman.MintException(Class.SimpleName, "SeekBarAudioVoiceView_ProgressChanged", ex);
            }

        }

        /// <summary>
        /// Completion puts the row back in its idle state: play icon, label at 0 over the full
        /// length, seek bar and resume position at 0. Clearing isRunning ends the Run loop, and
        /// clearing Util.PreviousMediaPlayerClass means the next play click has no row to take
        /// over.
        /// </summary>
        private void _player_Completion(object sender, EventArgs e)
        {
            try
            {
                isRunning = false;
                ivAudioVoiceview.SetImageResource(Resource.Drawable.player);
                txtAudioTimeVoiceView.Text = string.Format("{0}/{1}", Util.MilliSecondsToTimer(0), Util.MilliSecondsToTimer(_audioDuration * 1000));
                isCompleted = true;
                ivAudioVoiceview.Selected = false;
                seekBarAudioVoiceView.Progress = 0;
                resumeposition = 0;
                Util.PreviousMediaPlayerClass = null;
                _player.Stop();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "_player_Completion", ex);
            }
        }

        /// <summary>
        /// Builds a popup from audio_download_menu anchored on the option icon, with icons forced
        /// visible; the chosen item is handled by MyPopupClickHandler.
        /// </summary>
        private void IvOption_Click(object sender, EventArgs e)
        {
            try
            {
                MenuBuilder menuBuilder = new MenuBuilder(context);
                MenuInflater inflater = new MenuInflater(context);
                inflater.Inflate(Resource.Menu.audio_download_menu, menuBuilder);
                MenuPopupHelper optionsMenu = new MenuPopupHelper(context, menuBuilder, ivOption);
                optionsMenu.SetForceShowIcon(true);

                //// Set Item Click Listener
                MyPopupClickHandler popupClickHandler = new MyPopupClickHandler(context, _postAudioUrl, _LanguageName);
                menuBuilder.SetCallback(popupClickHandler);

                optionsMenu.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, " IvOption_Click", ex);

            }
        }

        /// <summary>
        /// Mutes or unmutes the music stream through AudioManager, which is not limited to this
        /// player. The icon's Selected flag records the muted state so each tap flips it.
        /// </summary>
        private void IvSpeacker_Click(object sender, EventArgs e)
        {
            try
            {
                AudioManager manager = (AudioManager)context.GetSystemService(Context.AudioService);

                if (ivSpeacker.Selected)
                {
                    manager.SetStreamMute(Android.Media.Stream.Music, false);
                    ivSpeacker.SetImageResource(Resource.Drawable.ic_audio_onn);
                    ivSpeacker.Selected = false;
                }
                else
                {
                    manager.SetStreamMute(Android.Media.Stream.Music, true);
                    ivSpeacker.SetImageResource(Resource.Drawable.ic_audio_off);
                    ivSpeacker.Selected = true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "IvSpeacker_Click", ex);

            }
        }



        /// <summary>
        /// Three cases: a selected icon means playing, so it pauses and stores the position; an
        /// idle player with a saved position resumes there; anything else starts from the beginning
        /// with a fresh load.
        /// </summary>
        private void IvAudioVoiceview_Click(object sender, EventArgs e)
        {
            try
            {
                if (ivAudioVoiceview.Selected)
                {
                    ivAudioVoiceview.SetImageResource(Resource.Drawable.player);
                    ivAudioVoiceview.Selected = false;
                    _player.Pause();
                    resumeposition = _player.CurrentPosition;

                }
                else if (!_player.IsPlaying && resumeposition != 0)
                {
                    // Resuming skips reloading the source and seeks to the stored millisecond
                    // position before starting.
                    isCompleted = false;
                    ivAudioVoiceview.SetImageResource(Resource.Drawable.ic_audio_pause);
                    ivAudioVoiceview.Selected = true;
                    _player.SeekTo(resumeposition);
                    _player.Start();

                }
                else
                {

                    // Returns the previously playing row to its idle state and resets its player,
                    // so only one row plays through this path at a time.
                    if (Util.PreviousMediaPlayerClass != null)
                    {
                        Util.PreviousMediaPlayerClass.isRunning = false;
                        Util.PreviousMediaPlayerClass.ivAudioVoiceview.SetImageResource(Resource.Drawable.player);
                        Util.PreviousMediaPlayerClass.isCompleted = true;
                        Util.PreviousMediaPlayerClass._player.Reset();
                        Util.PreviousMediaPlayerClass.ivAudioVoiceview.Selected = false;
                        Util.PreviousMediaPlayerClass.seekBarAudioVoiceView.Progress = 0;
                        Util.PreviousMediaPlayerClass.resumeposition = 0;

                    }
                    Util.PreviousMediaPlayerClass = this;

                    isCompleted = false;
                    ivAudioVoiceview.SetImageResource(Resource.Drawable.ic_audio_pause);
                    ivAudioVoiceview.Selected = true;

                    // The source is prepared on a worker thread, and playback starts on the UI
                    // thread once it is buffered.
                    bool hasSource = !string.IsNullOrWhiteSpace(_postAudioUrl) && (System.IO.File.Exists(_postAudioUrl) || _postAudioUrl.Contains("http"));
                    if (hasSource)
                    {
                        seekBarAudioVoiceView.Enabled = true;
                    }
                    Task.Run(() =>
                    {
                        try
                        {
                            lock (_player)
                            {
                                if (hasSource)
                                {
                                    _player.Reset();
                                    _player.SetDataSource(_postAudioUrl);
                                    if (_postAudioUrl.Contains("http"))
                                    {
                                        _player.SetAudioStreamType(Stream.Music);
                                    }
                                    _player.Prepare();

                                }
                            }
                            context.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A pause, a takeover or StopPlaying while buffering cancels the start.
                                    if (!ivAudioVoiceview.Selected)
                                    {
                                        return;
                                    }
                                    // Max is set in milliseconds so that the positions Run writes
                                    // into Progress line up with the bar.
                                    seekBarAudioVoiceView.Max = _player.Duration;
                                    isRunning = true;
                                    // Run polls on its own thread because it sleeps a second per
                                    // step and would otherwise block the UI thread.
                                    Task.Run(() =>
                                    {
                                        Run();
                                    });

                                    _player.Start();
                                }
                                catch (Exception startEx)
                                {
                                    Comman.MintException(Class.SimpleName, "IvAudioVoiceview_Click", startEx);
                                }
                            });
                        }
                        catch (Exception prepareEx)
                        {
                            Comman.MintException(Class.SimpleName, "IvAudioVoiceview_Click", prepareEx);
                        }
                    });


                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "IvAudioVoiceview_Click", ex);

            }
        }

        /// <summary>
        /// Polls the position once a second until it reaches Duration or isRunning is cleared,
        /// writing it into the seek bar unless the row is completed. A 30000 ms clip takes about 30
        /// passes. Any exception, an interrupt included, ends the loop quietly.
        /// </summary>
        public void Run()
        {
            try
            {
                int currentPosition = _player.CurrentPosition;

                int total = _player.Duration;
                while (_player != null && currentPosition < total)
                {
                    try
                    {
                        if (!isRunning)
                        {
                            return;
                        }
                        Java.Lang.Thread.Sleep(1000);
                        currentPosition = _player.CurrentPosition;

                    }
                    catch (Java.Lang.InterruptedException)
                    {
                        return;

                    }
                    catch (Exception)
                    {
                        return;
                    }
                    String newTime = String.Empty;

                    if (!isCompleted)
                    {
                        seekBarAudioVoiceView.Progress = currentPosition;
                        seekBarAudioVoiceView.Progress = currentPosition;
                        newTime = Util.MilliSecondsToTimer(currentPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Run", ex);
            }
        }

        /// <summary>
        /// Menu callback for the popup built in IvOption_Click; it keeps its own copies of the
        /// activity, URL and language.
        /// </summary>
        public class MyPopupClickHandler : Java.Lang.Object, MenuBuilder.ICallback
        {
            private Activity activity;
            string _postAudioUrl;
            string _LanguageName;

            public MyPopupClickHandler(Activity activity, string postAudioUrl, string LanguageName)
            {
                this.activity = activity;
                _postAudioUrl = postAudioUrl;
                _LanguageName = LanguageName;
            }

            public bool OnMenuItemSelected(MenuBuilder menu, IMenuItem item)
            {
                try
                {
                    // The file is saved as the language, an underscore, an id from Util.generateID
                    // and ".mp3"; a null language leaves the name starting with the underscore.
                    if (item.ItemId == Resource.Id.menu_id_downloadAudio)
                    {
                        //Function to download audio file                        
                        Util.DownloadFile(Android.Net.Uri.Parse(_postAudioUrl), _LanguageName + "_" + Util.generateID() + ".mp3", activity);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Comman.MintException(Class.SimpleName, "OnMenuItemSelected", e);

                }
                // False is returned for any other item and when the download call throws, so the
                // menu treats the selection as unhandled.
                return false;
            }

            /// <summary>
            /// Required by MenuBuilder.ICallback; nothing needs to happen when the menu mode
            /// changes.
            /// </summary>
            public void OnMenuModeChange(MenuBuilder menu)
            {
            }

        }
        #endregion

    }
}
