// Stand-in for Android.Media's recorder, player and ringtones as the head calls them. The device has
// no microphone or speaker: the recorder makes its output file and records silence (an empty file);
// the player accepts only a file with content and plays it for no time.
using System;
using System.IO;

namespace Android.Media
{
    public class MediaRecorder : Java.Lang.Object
    {
        string output;
        bool prepared;
        bool recording;

        /// <summary>
        /// The source, format and encoder are ignored and no call order is checked here, where
        /// Android throws IllegalStateException when these setters come out of order.
        /// </summary>
        public void SetAudioSource(AudioSource source)
        {
        }

        public void SetOutputFormat(OutputFormat format)
        {
        }

        public void SetAudioEncoder(AudioEncoder encoder)
        {
        }

        public void SetOutputFile(string path) => output = path;

        public void Prepare()
        {
            if (output == null)
                throw new InvalidOperationException("No output file set");
            File.WriteAllBytes(output, new byte[0]);
            prepared = true;
        }

        public void Start()
        {
            if (!prepared)
                throw new InvalidOperationException("start called in an invalid state");
            recording = true;
        }

        public void Stop()
        {
            if (!recording)
                throw new InvalidOperationException("stop called in an invalid state");
            recording = false;
        }

        public void Reset()
        {
            output = null;
            prepared = false;
            recording = false;
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        string source;

        public event EventHandler Completion;

        public bool Looping { get; set; }

        public bool IsPlaying { get; private set; }

        public int Duration { get; private set; }

        public int CurrentPosition { get; private set; }

        public void SetDataSource(string path)
        {
            if (source != null)
                throw new InvalidOperationException("setDataSource called in an invalid state");
            source = path;
        }

        public void Prepare()
        {
            if (source == null || !File.Exists(source) || new FileInfo(source).Length == 0)
                throw new IOException("Prepare failed.: status=0x1");
            Duration = 0;
        }

        public void Start()
        {
            IsPlaying = false;
            CurrentPosition = Duration;
            // Completion fires inside Start here, before it returns, and even when Looping is set;
            // Android posts it to the player's looper after playback ends and skips it while
            // looping.
            Completion?.Invoke(this, EventArgs.Empty);
        }

        public void SeekTo(int msec) => CurrentPosition = Math.Max(0, Math.Min(msec, Duration));

        public void Reset()
        {
            source = null;
            IsPlaying = false;
            Duration = 0;
            CurrentPosition = 0;
        }
    }

    public enum AudioSource
    {
        Default = 0,
        Mic = 1,
    }

    public enum OutputFormat
    {
        Default = 0,
        ThreeGpp = 1,
        Mpeg4 = 2,
    }

    public enum AudioEncoder
    {
        Default = 0,
        AmrNb = 1,
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            Android.Net.Uri.Parse(type == RingtoneType.Notification ? "content://settings/system/notification_sound"
                : type == RingtoneType.Alarm ? "content://settings/system/alarm_alert" : "content://settings/system/ringtone");
    }

    [Flags]
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
        All = 7,
    }
}
