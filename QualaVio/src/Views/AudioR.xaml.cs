/*
 * Records audio through the platform IAudioRecorder service and drives the page's controls around
 * it: record starts capture and a looping timer animation on boxtop, and pause or stop end
 * capture, cancel that animation and reveal the save grid. Play and delete only switch which
 * controls are visible. The record and pause handlers share strAudioFileName: record sets it, and
 * pause uses it to ask IFileStore for the stored file under a platform-specific extension.
 */
using QualaVio.Interfaces;
using System;
using Xamarin.Forms;

namespace QualaVio.Views
{
    public partial class AudioR : ContentPage
    {
        /// <summary>
        /// Set when recording starts, so a pause before any record looks the file up under an empty
        /// base name.
        /// </summary>
        string strAudioFileName = "";
        public AudioR()
        {
            InitializeComponent();
        }
        private async void TapGestureRecognizer_PauseButton(object sender2, EventArgs e)
        {
            try
            {
                DependencyService.Get<IAudioRecorder>().StopRecording();
                boxtop.AbortAnimation("animate");
                pausebutton.IsVisible = false;
                savegrid.IsVisible = true;  
             
                // iOS looks up the name with ".wav" and Android with ".3gpp", and each result is
                // prefixed with the media storage URL.
                if (Device.RuntimePlatform == "iOS")
                {
                    string strAudioUrl = await DependencyService.Get<IFileStore>().Get_PDFFileStream(strAudioFileName + ".wav");
                    strAudioUrl = "https://media.storage.example/media/" + strAudioUrl;
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    string strAudioUrl = await DependencyService.Get<IFileStore>().Get_VoiceFileStream(strAudioFileName + ".3gpp");
                    strAudioUrl = "https://media.storage.example/media/" + strAudioUrl;
                }
            }
            catch (Exception)
            {

            }
        }
        async void TapGestureRecognizer_RecordButton(System.Object sender, EventArgs e)
        {
            var count = new DateTime();
            int i = 0;

            strAudioFileName = "CgVoice";

            // Each TranslateTo is awaited in turn, so the controls finish sliding before
            // StartRecording runs.
            await timer.TranslateTo(0, -3, 10);
            await pausebutton.TranslateTo(-50, 0, 10);
            await recordbutton.TranslateTo(-50, 0, 500);
            
            
            DependencyService.Get<IAudioRecorder>().StartRecording(strAudioFileName);

            recordbutton.IsVisible = false;
            pausebutton.IsVisible = true;
            timer.IsVisible = true;

            count = count.AddMilliseconds(0);
            boxtop.Animate("animate", new Animation(val =>
            {
                // count stays at midnight, and each callback shows it plus i seconds as hours and
                // minutes, with i growing by one per callback; after 120 callbacks it reads
                // "00:02".
                timer.Text = count.AddSeconds(i++).ToString("HH:mm");

            }),
            16, 3000, repeat: () => true);

        }
        void TapGestureRecognizer_StopButton(object sender2, EventArgs e)
        {
            DependencyService.Get<IAudioRecorder>().StopRecording();
            
            // Aborting under the same "animate" name ends the timer updates that record started.
            boxtop.AbortAnimation("animate");
            savegrid.IsVisible = true;
            stopgrid.IsVisible = false;
        }
        void TapGestureRecognizer_PlayButton(object sender1, EventArgs e)
        {
            try
            {

                playbutton.IsVisible = false;
                DependencyService.Get<IAudioRecorder>().PlayRecording();
                stopgrid.IsVisible = true;
            }
            catch (Exception)
            {
            }
        }
        void TapGestureRecognizer_DeleteButton(object sender, EventArgs e)
        {
            savegrid.IsVisible = false;
        }
    }
}
