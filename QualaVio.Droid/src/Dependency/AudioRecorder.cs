/*
 * Records microphone audio to a 3GPP file in the app's personal folder and plays the last
 * recording back, keeping the playback position in a static property. The expected order is
 * StartRecording, then StopRecording, which stops the recorder and points the player at the
 * recorded file, then PlayRecording or ValueChanged. Permission checks run before any recording,
 * and a missing permission only triggers a request.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Media;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Android.App;
using System.Dynamic;
using Plugin.CurrentActivity;
using QualaVio.Interfaces;

namespace QualaVio.Droid.Dependency
{
    class AudioRecorder : IAudioRecorder
    {
        private const string permission = Android.Manifest.Permission.WriteExternalStorage;
        private MediaRecorder _recorder;
        private MediaPlayer _player;
        /// <summary>
        /// Holds the last recorded file's full path once StartRecording has started recording;
        /// StopRecording hands it to the player.
        /// </summary>
        private string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        private readonly string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        /// <summary>
        /// Playback position in milliseconds, static so every instance shares it; set to the
        /// duration when playback starts, then refreshed every 100 ms while playing.
        /// </summary>
        private static long Time
		{
			get;
			set;
		}
        public AudioRecorder()
        {
            _recorder = new MediaRecorder();
            _player = new MediaPlayer();
            // Reset returns the player to its idle state when playback ends, which also clears its
            // data source.
            _player.Completion += (sender, e)
                   => _player.Reset();
        }

        public void SaveRecording()
        {
            ;
        }

        public void StartRecording(string cgVoice)
        {
            try
            {
                if (ContextCompat.CheckSelfPermission(Application.Context, permission) == Android.Content.PM.Permission.Granted)
                {
                    // For cgVoice "take1" the file is <personal
                    // folder>/SampleRecordings/take1.3gpp; Mkdir and CreateNewFile leave an
                    // existing folder or file in place.
                    Java.IO.File folder = new Java.IO.File(folderPath + "/SampleRecordings/");
                    folder.Mkdir();
                    Java.IO.File fi = new Java.IO.File(folder, cgVoice + ".3gpp");
                    fi.CreateNewFile();
                     if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.RecordAudio) == Android.Content.PM.Permission.Granted)
                     {
                        // MediaRecorder needs this order: source, then output format, then
                        // encoder, then output file, then Prepare and Start.
                        _recorder.SetAudioSource(AudioSource.Mic);
                        _recorder.SetOutputFormat(OutputFormat.ThreeGpp);
                        _recorder.SetAudioEncoder(AudioEncoder.AmrNb);
                         _recorder.SetOutputFile(folderPath + "/SampleRecordings/" + cgVoice + ".3gpp");
                        _recorder.Prepare();
                        _recorder.Start();
                        path = folderPath + "/SampleRecordings/" + cgVoice + ".3gpp";
                     }
                     else
               		    {
                        // Nothing is recorded on this call; StartRecording has to be called again
                        // once permission is granted.
                        ActivityCompat.RequestPermissions(CrossCurrentActivity.Current.Activity, new string[] { Android.Manifest.Permission.RecordAudio }, 200);
					}
                     
                }
                else
                {
                    ActivityCompat.RequestPermissions(CrossCurrentActivity.Current.Activity, new string[] { permission }, 5);
                }
                
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Set Android Audio Source" + ex.Message);
            }
        }

        public void StopRecording()
        {
            try
            {
                _recorder.Stop();
                _recorder.Reset();
               _player.SetDataSource(path);
            }
            catch (Exception e)
            {
                var msg = e.Message;
            }
        }

        public void ResetRecording()
        {
            // The Completion handler is attached again because it belonged to the replaced player
            // instance.
            _recorder = new MediaRecorder();
            _player = new MediaPlayer();
            _player.Completion += (sender, e)
                   => _player.Reset();
        }

        public async void PlayRecording()
        {
            try
            {
                // Requires the data source that StopRecording sets; exceptions are caught here
                // because an async void method has no caller to receive them.
                _player.Prepare();
                Time = _player.Duration;
                // With looping off, Completion fires at the end and resets the player, so this loop
                // ends when playback finishes.
                _player.Looping = false;
                _player.Start();
                while (_player.IsPlaying)
                {
                    await Task.Delay(100);
                    Time = _player.CurrentPosition;
                }
            }
            catch (Exception e)
            {
            }
        }

        public async void ValueChanged(int value)
        {
            // value is a position in milliseconds; if the player is not playing, the loop below
            // ends at once.
            _player.SeekTo(value);
            while (_player.IsPlaying)
            {
                await Task.Delay(100);
                Time = _player.CurrentPosition;
            }
        }


    }
}
