// Stand-in for Android.Media of Mono.Android: the media player plays in time without sound (a
// clip's length is read from its file's header for WAV, MP3 and MP4/M4A, from a path, a file or
// content uri, or an http(s) address), the audio manager keeps the volumes and mutes it is given,
// and the metadata retriever answers from the same headers. Nothing is decoded or heard.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Device;

namespace Android.Media
{
    public enum Stream
    {
        VoiceCall = 0,
        System = 1,
        Ring = 2,
        Music = 3,
        Alarm = 4,
        Notification = 5,
        Dtmf = 8,
        Accessibility = 10,
    }

    public enum Mode
    {
        Normal = 0,
        Ringtone = 1,
        InCall = 2,
        InCommunication = 3,
    }

    public enum RingerMode
    {
        Silent = 0,
        Vibrate = 1,
        Normal = 2,
    }

    [Flags]
    public enum VolumeNotificationFlags
    {
        None = 0,
        ShowUi = 1,
        AllowRingerModes = 2,
        PlaySound = 4,
    }

    public enum AudioFocus
    {
        Gain = 1,
        GainTransient = 2,
        GainTransientMayDuck = 3,
        Loss = -1,
        LossTransient = -2,
        LossTransientCanDuck = -3,
    }

    public enum AudioFocusRequest
    {
        Failed = 0,
        Granted = 1,
        Delayed = 2,
    }

    /// <summary>The phone's volumes: kept per stream, as set.</summary>
    public class AudioManager : Java.Lang.Object
    {
        readonly Dictionary<Stream, int> _volumes = new Dictionary<Stream, int>();
        readonly HashSet<Stream> _muted = new HashSet<Stream>();

        public Mode Mode { get; set; } = Mode.Normal;
        public RingerMode RingerMode { get; set; } = RingerMode.Normal;
        public bool SpeakerphoneOn { get; set; }
        public bool MicrophoneMute { get; set; }
        public bool IsMusicActive { get; internal set; }

        /// <summary>
        /// A stream whose volume was never set reads 7 in this stub, and a muted one reads 0;
        /// Android reports the device's actual level for the stream.
        /// </summary>
        public int GetStreamVolume(Stream streamType) => _muted.Contains(streamType) ? 0 : _volumes.TryGetValue(streamType, out var v) ? v : 7;
        /// <summary>
        /// The maximum is a fixed 15 for every stream in this stub; on Android it depends on the
        /// stream and the device.
        /// </summary>
        public int GetStreamMaxVolume(Stream streamType) => 15;
        /// <summary>
        /// The flags are ignored here, so no volume UI or sound is shown. The index is clamped to
        /// 0..15 for every stream. For example, 20 is stored as 15 and -3 as 0.
        /// </summary>
        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags) => _volumes[streamType] = Math.Max(0, Math.Min(15, index));
        public bool IsStreamMute(Stream streamType) => _muted.Contains(streamType);

        public void SetStreamMute(Stream streamType, bool state)
        {
            if (state)
            {
                _muted.Add(streamType);
            }
            else
            {
                _muted.Remove(streamType);
            }
        }

        public void AdjustStreamVolume(Stream streamType, Adjust direction, VolumeNotificationFlags flags)
        {
            // ToggleMute falls through this switch and does nothing in this stub, unlike Android,
            // which flips the stream's mute state. Same is a no-op on both.
            switch (direction)
            {
                case Adjust.Mute: SetStreamMute(streamType, true); break;
                case Adjust.Unmute: SetStreamMute(streamType, false); break;
                case Adjust.Raise: SetStreamVolume(streamType, GetStreamVolume(streamType) + 1, flags); break;
                case Adjust.Lower: SetStreamVolume(streamType, GetStreamVolume(streamType) - 1, flags); break;
            }
        }

        /// <summary>
        /// Focus is always granted here, and the listener is never called. On Android a request can
        /// fail, and the listener hears of later focus loss.
        /// </summary>
        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener l, Stream streamType, AudioFocus durationHint) => AudioFocusRequest.Granted;
        public AudioFocusRequest AbandonAudioFocus(IOnAudioFocusChangeListener l) => AudioFocusRequest.Granted;

        public interface IOnAudioFocusChangeListener : IJavaObject
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }
    }

    public enum Adjust
    {
        Lower = -1,
        Same = 0,
        Raise = 1,
        Mute = -100,
        Unmute = 100,
        ToggleMute = 101,
    }

    /// <summary>Reads a clip's bytes and its length in milliseconds from its header.</summary>
    internal static class MediaProbe
    {
        static readonly System.Net.Http.HttpClient Http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        internal static byte[] Read(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new Java.IO.IOException("no data source");
            }
            if (source.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || source.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    return Http.GetByteArrayAsync(source).GetAwaiter().GetResult();
                }
                catch (Exception ex) when (ex is System.Net.Http.HttpRequestException || ex is System.Threading.Tasks.TaskCanceledException)
                {
                    throw new Java.IO.IOException("Prepare failed.: status=0x1 (" + ex.Message + ")");
                }
            }
            var path = source.StartsWith("file://") ? new Uri(source).LocalPath : source;
            if (!File.Exists(path))
            {
                throw new Java.IO.IOException("setDataSource failed.: " + source);
            }
            return File.ReadAllBytes(path);
        }

        internal static string PathOf(Context context, Android.Net.Uri uri)
        {
            var s = uri?.ToString() ?? string.Empty;
            if (s.StartsWith("content://"))
            {
                var file = context?.ContentResolver?.FileFor(uri);
                return file ?? s;
            }
            return s;
        }

        /// <summary>Length in ms of a WAV, MP3 or MP4/M4A clip; -1 when the header isn't one of those.</summary>
        internal static int Duration(byte[] d)
        {
            if (d.Length >= 44 && Ascii(d, 0, 4) == "RIFF" && Ascii(d, 8, 4) == "WAVE")
            {
                int byteRate = 0;
                for (int i = 12; i + 8 <= d.Length;)
                {
                    var id = Ascii(d, i, 4);
                    int size = BitConverter.ToInt32(d, i + 4);
                    if (id == "fmt ")
                    {
                        byteRate = BitConverter.ToInt32(d, i + 12);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        return (int)(Math.Min(size, d.Length - i - 8) * 1000L / byteRate);
                    }
                    i += 8 + size + (size & 1);
                }
                return -1;
            }
            if (d.Length >= 12 && Ascii(d, 4, 4) == "ftyp")
            {
                int mvhd = IndexOf(d, "mvhd");
                if (mvhd > 0)
                {
                    int version = d[mvhd + 4];
                    if (version == 1)
                    {
                        long scale = BigEndian(d, mvhd + 24, 4);
                        long duration = BigEndian(d, mvhd + 28, 8);
                        return scale > 0 ? (int)(duration * 1000 / scale) : -1;
                    }
                    else
                    {
                        long scale = BigEndian(d, mvhd + 16, 4);
                        long duration = BigEndian(d, mvhd + 20, 4);
                        return scale > 0 ? (int)(duration * 1000 / scale) : -1;
                    }
                }
                return -1;
            }
            int start = 0;
            if (d.Length >= 10 && Ascii(d, 0, 3) == "ID3")
            {
                start = 10 + ((d[6] & 0x7F) << 21 | (d[7] & 0x7F) << 14 | (d[8] & 0x7F) << 7 | (d[9] & 0x7F));
            }
            for (int i = start; i + 4 <= d.Length && i < start + 4096; i++)
            {
                if (d[i] == 0xFF && (d[i + 1] & 0xE0) == 0xE0)
                {
                    int versionBits = (d[i + 1] >> 3) & 3;
                    int layerBits = (d[i + 1] >> 1) & 3;
                    int bitrateIndex = (d[i + 2] >> 4) & 0xF;
                    if (layerBits != 1 || bitrateIndex == 0 || bitrateIndex == 15)
                    {
                        continue;
                    }
                    int[] v1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
                    int[] v2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
                    int kbps = versionBits == 3 ? v1[bitrateIndex] : v2[bitrateIndex];
                    return (int)((d.Length - i) * 8L / kbps);
                }
            }
            return -1;
        }

        static string Ascii(byte[] d, int at, int n) => at + n <= d.Length ? System.Text.Encoding.ASCII.GetString(d, at, n) : string.Empty;

        static long BigEndian(byte[] d, int at, int n)
        {
            long v = 0;
            for (int k = 0; k < n && at + k < d.Length; k++)
            {
                v = (v << 8) | d[at + k];
            }
            return v;
        }

        static int IndexOf(byte[] d, string tag)
        {
            var t = System.Text.Encoding.ASCII.GetBytes(tag);
            for (int i = 0; i + t.Length <= d.Length; i++)
            {
                if (d[i] == t[0] && d[i + 1] == t[1] && d[i + 2] == t[2] && d[i + 3] == t[3])
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Plays a clip in time: Start runs a clock, CurrentPosition follows it, and Completion fires on
    /// the UI loop when the clip's length has passed. Its states follow Android's (Idle, Initialized,
    /// Prepared, Started, Paused, Stopped, PlaybackCompleted, End); a call in the wrong state throws.
    /// </summary>
    public class MediaPlayer : Java.Lang.Object
    {
        enum State { Idle, Initialized, Preparing, Prepared, Started, Paused, Stopped, Completed, End, Error }

        State _state = State.Idle;
        string _source;
        int _duration = -1;
        int _positionAtStart;
        readonly Stopwatch _clock = new Stopwatch();
        int _generation;
        IOnCompletionListener _completionListener;
        IOnPreparedListener _preparedListener;
        IOnErrorListener _errorListener;

        public MediaPlayer() { }
        protected MediaPlayer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler Completion;
        public event EventHandler Prepared;
        public event EventHandler<ErrorEventArgs> Error;
        /// <summary>
        /// Info is never raised by this stub, while Android reports buffering and rendering events
        /// through it.
        /// </summary>
        public event EventHandler<InfoEventArgs> Info;
        public event EventHandler SeekComplete;

        public bool Looping { get; set; }
        public float Volume { get; private set; } = 1;
        public Stream AudioStreamType { get; private set; } = Stream.Music;
        public string DataSource => _source;

        public bool IsPlaying => _state == State.Started;
        public int Duration => _state == State.Prepared || _state == State.Started || _state == State.Paused || _state == State.Stopped || _state == State.Completed ? _duration : 0;

        public int CurrentPosition
        {
            get
            {
                int p = _positionAtStart + (_clock.IsRunning ? (int)_clock.ElapsedMilliseconds : 0);
                return _duration >= 0 ? Math.Min(p, _duration) : p;
            }
        }

        public static MediaPlayer Create(Context context, Android.Net.Uri uri)
        {
            var player = new MediaPlayer();
            try
            {
                player.SetDataSource(context, uri);
                player.Prepare();
                return player;
            }
            catch (Java.IO.IOException)
            {
                return null;
            }
        }

        public static MediaPlayer Create(Context context, int resid)
        {
            // The resource id is ignored in this stub. The player comes back already prepared,
            // with a fixed length of 1000 ms and no source. Android loads the raw resource and
            // gives null when it cannot.
            var player = new MediaPlayer { _state = State.Prepared, _duration = 1000 };
            return player;
        }

        public void SetDataSource(string path)
        {
            Require("setDataSource", State.Idle);
            _source = path;
            _state = State.Initialized;
        }

        public void SetDataSource(Context context, Android.Net.Uri uri) => SetDataSource(MediaProbe.PathOf(context, uri));
        /// <summary>
        /// The headers are dropped here, so they are never sent with an http(s) request; Android
        /// passes them along.
        /// </summary>
        public void SetDataSource(Context context, Android.Net.Uri uri, IDictionary<string, string> headers) => SetDataSource(context, uri);
        public void SetDataSource(string path, IDictionary<string, string> headers) => SetDataSource(path);
        public void SetAudioStreamType(Stream streamtype) => AudioStreamType = streamtype;
        /// <summary>
        /// Audio attributes are ignored in this stub.
        /// </summary>
        public void SetAudioAttributes(AudioAttributes attributes) { }
        /// <summary>
        /// Only the left volume is kept; the right one is ignored here.
        /// </summary>
        public void SetVolume(float leftVolume, float rightVolume) => Volume = leftVolume;
        public void SetOnCompletionListener(IOnCompletionListener listener) => _completionListener = listener;
        public void SetOnPreparedListener(IOnPreparedListener listener) => _preparedListener = listener;
        public void SetOnErrorListener(IOnErrorListener listener) => _errorListener = listener;
        /// <summary>
        /// The display is ignored, since no video is drawn in this stub.
        /// </summary>
        public void SetDisplay(Android.Views.ISurfaceHolder sh) { }

        /// <summary>Reads the clip's header now, on the caller's thread (as prepare() blocks).</summary>
        public void Prepare()
        {
            Require("prepare", State.Initialized, State.Stopped);
            // A clip whose header is not recognised still prepares here, with a length of -1. Then
            // no completion is ever scheduled and the position grows without bound. On Android,
            // prepare fails for content it cannot play.
            _duration = MediaProbe.Duration(MediaProbe.Read(_source));
            _state = State.Prepared;
        }

        public void PrepareAsync()
        {
            Require("prepareAsync", State.Initialized, State.Stopped);
            _state = State.Preparing;
            var source = _source;
            var loop = Phone.Current.Loop;
            loop.OperationStarted();
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    var duration = MediaProbe.Duration(MediaProbe.Read(source));
                    loop.Post(() =>
                    {
                        if (_state != State.Preparing || _source != source)
                        {
                            return;
                        }
                        _duration = duration;
                        _state = State.Prepared;
                        _preparedListener?.OnPrepared(this);
                        Prepared?.Invoke(this, EventArgs.Empty);
                    });
                }
                catch (Java.IO.IOException)
                {
                    loop.Post(() => Fail(MediaError.Unknown, -1004));
                }
                finally
                {
                    loop.OperationCompleted();
                }
            });
        }

        void Fail(MediaError what, int extra)
        {
            _state = State.Error;
            bool handled = _errorListener?.OnError(this, what, extra) ?? false;
            if (Error != null)
            {
                var args = new ErrorEventArgs(true, this, what, extra);
                Error(this, args);
                handled |= args.Handled;
            }
            if (!handled)
            {
                _state = State.Completed;
                _completionListener?.OnCompletion(this);
                Completion?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Start()
        {
            Require("start", State.Prepared, State.Started, State.Paused, State.Completed);
            if (_state == State.Completed)
            {
                _positionAtStart = 0;
            }
            _state = State.Started;
            _clock.Restart();
            ScheduleCompletion();
        }

        void ScheduleCompletion()
        {
            int generation = ++_generation;
            if (_duration < 0)
            {
                return;
            }
            var remaining = Math.Max(0, _duration - CurrentPosition);
            Phone.Current.Loop.PostDelayed(() =>
            {
                if (generation != _generation || _state != State.Started)
                {
                    return;
                }
                if (Looping)
                {
                    _positionAtStart = 0;
                    _clock.Restart();
                    ScheduleCompletion();
                    return;
                }
                _positionAtStart = _duration;
                _clock.Reset();
                _state = State.Completed;
                _completionListener?.OnCompletion(this);
                Completion?.Invoke(this, EventArgs.Empty);
            }, remaining, false);
        }

        public void Pause()
        {
            Require("pause", State.Started, State.Paused, State.Completed);
            if (_state == State.Started)
            {
                _positionAtStart = CurrentPosition;
                _clock.Reset();
                _generation++;
                _state = State.Paused;
            }
        }

        public void Stop()
        {
            Require("stop", State.Prepared, State.Started, State.Paused, State.Stopped, State.Completed);
            _positionAtStart = 0;
            _clock.Reset();
            _generation++;
            _state = State.Stopped;
        }

        public void SeekTo(int msec)
        {
            Require("seekTo", State.Prepared, State.Started, State.Paused, State.Completed);
            _positionAtStart = Math.Max(0, _duration >= 0 ? Math.Min(msec, _duration) : msec);
            if (_clock.IsRunning)
            {
                _clock.Restart();
                ScheduleCompletion();
            }
            Phone.Current.Loop.Post(() => SeekComplete?.Invoke(this, EventArgs.Empty));
        }

        public void Reset()
        {
            _state = State.Idle;
            _source = null;
            _duration = -1;
            _positionAtStart = 0;
            _clock.Reset();
            _generation++;
        }

        public void Release()
        {
            Reset();
            _state = State.End;
        }

        void Require(string call, params State[] states)
        {
            if (!states.Contains(_state))
            {
                throw new Java.Lang.IllegalStateException("MediaPlayer " + call + " called in state " + _state);
            }
        }

        public interface IOnCompletionListener : IJavaObject
        {
            void OnCompletion(MediaPlayer mp);
        }

        public interface IOnPreparedListener : IJavaObject
        {
            void OnPrepared(MediaPlayer mp);
        }

        public interface IOnErrorListener : IJavaObject
        {
            bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra);
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(bool handled, MediaPlayer mp, MediaError what, int extra) { Handled = handled; Mp = mp; What = what; Extra = extra; }
            public bool Handled { get; set; }
            public MediaPlayer Mp { get; }
            public MediaError What { get; }
            public int Extra { get; }
        }

        public class InfoEventArgs : EventArgs
        {
            public InfoEventArgs(bool handled, MediaPlayer mp, MediaInfo what, int extra) { Handled = handled; Mp = mp; What = what; Extra = extra; }
            public bool Handled { get; set; }
            public MediaPlayer Mp { get; }
            public MediaInfo What { get; }
            public int Extra { get; }
        }
    }

    public enum MediaError
    {
        Unknown = 1,
        ServerDied = 100,
    }

    public enum MediaInfo
    {
        Unknown = 1,
        VideoRenderingStart = 3,
        BufferingStart = 701,
        BufferingEnd = 702,
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder SetUsage(AudioUsageKind usage) => this;
            public Builder SetContentType(AudioContentType contentType) => this;
            public AudioAttributes Build() => new AudioAttributes();
        }
    }

    public enum AudioUsageKind
    {
        Unknown = 0,
        Media = 1,
        Notification = 5,
    }

    public enum AudioContentType
    {
        Unknown = 0,
        Speech = 1,
        Music = 2,
        Movie = 3,
    }

    public enum MetadataKey
    {
        CdTrackNumber = 0,
        Album = 1,
        Artist = 2,
        Author = 3,
        Composer = 4,
        Date = 5,
        Genre = 6,
        Title = 7,
        Year = 8,
        Duration = 9,
        NumTracks = 10,
        Writer = 11,
        Mimetype = 12,
        Albumartist = 13,
        DiscNumber = 14,
        Compilation = 15,
        HasAudio = 16,
        HasVideo = 17,
        VideoWidth = 18,
        VideoHeight = 19,
        Bitrate = 20,
        Location = 23,
        VideoRotation = 24,
    }

    public enum Option
    {
        PreviousSync = 0,
        NextSync = 1,
        ClosestSync = 2,
        Closest = 3,
    }

    /// <summary>Answers a clip's length and type from its header; a frame is a blank picture of a common video size.</summary>
    public class MediaMetadataRetriever : Java.Lang.Object
    {
        byte[] _data;
        string _source;

        public void SetDataSource(string path)
        {
            _source = path;
            try
            {
                _data = MediaProbe.Read(path);
            }
            catch (Java.IO.IOException)
            {
                throw new Java.Lang.IllegalArgumentException("setDataSource failed: status = 0x80000000");
            }
        }

        public void SetDataSource(string uri, IDictionary<string, string> headers) => SetDataSource(uri);
        public void SetDataSource(Context context, Android.Net.Uri uri) => SetDataSource(MediaProbe.PathOf(context, uri));

        public string ExtractMetadata(MetadataKey keyCode)
        {
            if (_data == null)
            {
                return null;
            }
            bool video = _data.Length > 8 && System.Text.Encoding.ASCII.GetString(_data, 4, 4) == "ftyp" && !(_source ?? "").EndsWith(".m4a", StringComparison.OrdinalIgnoreCase);
            switch (keyCode)
            {
                case MetadataKey.Duration:
                    var d = MediaProbe.Duration(_data);
                    return d >= 0 ? d.ToString(System.Globalization.CultureInfo.InvariantCulture) : null;
                // HasAudio is "yes" for any readable source here, even one with no audio track.
                case MetadataKey.HasAudio: return "yes";
                case MetadataKey.HasVideo: return video ? "yes" : null;
                // Width 1280, height 720 and rotation 0 are fixed for every MP4 that is not .m4a
                // in this stub; Android reads them from the video track.
                case MetadataKey.VideoWidth: return video ? "1280" : null;
                case MetadataKey.VideoHeight: return video ? "720" : null;
                case MetadataKey.VideoRotation: return video ? "0" : null;
                // The type is guessed in this stub: MP4 that is not .m4a gives video/mp4, a first
                // byte 'R' gives audio/x-wav, and anything else gives audio/mpeg. Android detects
                // the actual format.
                case MetadataKey.Mimetype: return video ? "video/mp4" : _data.Length > 4 && _data[0] == (byte)'R' ? "audio/x-wav" : "audio/mpeg";
                // Title, artist, album and all other tags are always null here, where Android
                // reads them from the file.
                default: return null;
            }
        }

        public Android.Graphics.Bitmap GetFrameAtTime(long timeUs) => GetFrameAtTime(timeUs, Option.ClosestSync);
        /// <summary>
        /// The time and option are ignored. Every frame is a blank 1280x720 bitmap in this stub,
        /// not a decoded picture.
        /// </summary>
        public Android.Graphics.Bitmap GetFrameAtTime(long timeUs, Option option) => _data == null ? null : Android.Graphics.Bitmap.CreateBitmap(1280, 720, Android.Graphics.Bitmap.Config.Argb8888);
        public Android.Graphics.Bitmap GetFrameAtTime() => GetFrameAtTime(-1);
        /// <summary>
        /// An embedded picture is never found here, even when the file has one.
        /// </summary>
        public byte[] GetEmbeddedPicture() => null;
        public void Release() => _data = null;
    }

    public class ThumbnailUtils : Java.Lang.Object
    {
        /// <summary>
        /// Any existing file gives a blank 512x384 bitmap and the kind is ignored. Android decodes
        /// a frame and gives null for files it cannot read.
        /// </summary>
        public static Android.Graphics.Bitmap CreateVideoThumbnail(string filePath, Android.Provider.ThumbnailKind kind) => File.Exists(filePath) ? Android.Graphics.Bitmap.CreateBitmap(512, 384, Android.Graphics.Bitmap.Config.Argb8888) : null;
        /// <summary>
        /// The result is a blank bitmap of the asked size here, not a scaled copy of the source's
        /// pixels.
        /// </summary>
        public static Android.Graphics.Bitmap ExtractThumbnail(Android.Graphics.Bitmap source, int width, int height) => source == null ? null : Android.Graphics.Bitmap.CreateBitmap(width, height, Android.Graphics.Bitmap.Config.Argb8888);
    }

    /// <summary>Records nothing audible: the output file gets a silent WAV as long as the recording ran.</summary>
    public class MediaRecorder : Java.Lang.Object
    {
        string _output;
        readonly Stopwatch _clock = new Stopwatch();

        /// <summary>
        /// The source, format, encoders, rates and maximum duration set below are all ignored in
        /// this stub.
        /// </summary>
        public void SetAudioSource(AudioSource audioSource) { }
        public void SetVideoSource(VideoSource videoSource) { }
        public void SetOutputFormat(OutputFormat outputFormat) { }
        public void SetAudioEncoder(AudioEncoder audioEncoder) { }
        public void SetVideoEncoder(VideoEncoder videoEncoder) { }
        public void SetAudioEncodingBitRate(int bitRate) { }
        public void SetAudioSamplingRate(int samplingRate) { }
        public void SetMaxDuration(int maxDurationMs) { }
        public void SetOutputFile(string path) => _output = path;
        public void Prepare() { if (_output == null) throw new Java.Lang.IllegalStateException("No output file specified"); }
        public void Start() => _clock.Restart();
        /// <summary>
        /// The amplitude is always 0 here, since nothing is captured.
        /// </summary>
        public int MaxAmplitude => 0;

        /// <summary>
        /// Whatever format was chosen, the output is an 8 kHz, 8-bit mono WAV of silence (value
        /// 128) with one byte per sample. For example, 2.5 s of recording gives 20000 data bytes
        /// and a RIFF size of 20036.
        /// </summary>
        public void Stop()
        {
            _clock.Stop();
            const int rate = 8000;
            int samples = (int)(_clock.ElapsedMilliseconds * rate / 1000);
            using var f = File.Create(_output);
            using var w = new BinaryWriter(f);
            w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + samples);
            w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            w.Write(rate);
            w.Write((short)1);
            w.Write((short)8);
            w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
            w.Write(samples);
            w.Write(Enumerable.Repeat((byte)128, samples).ToArray());
        }

        public void Reset() { _output = null; _clock.Reset(); }
        public void Release() => Reset();
    }

    public enum AudioSource
    {
        Default = 0,
        Mic = 1,
        Camcorder = 5,
    }

    public enum VideoSource
    {
        Default = 0,
        Camera = 1,
    }

    public enum OutputFormat
    {
        Default = 0,
        ThreeGpp = 1,
        Mpeg4 = 2,
        AacAdts = 6,
    }

    public enum AudioEncoder
    {
        Default = 0,
        AmrNb = 1,
        Aac = 3,
    }

    public enum VideoEncoder
    {
        Default = 0,
        H264 = 2,
    }
}

namespace Android.Provider
{
    public enum ThumbnailKind
    {
        MiniKind = 1,
        FullScreenKind = 2,
        MicroKind = 3,
    }
}
