/*
 * Declares five void audio operations; only StartRecording takes an argument, a file name string.
 */
using System;
namespace QualaVio.Interfaces
{
    public interface IAudioRecorder
    {

        void StartRecording(String strAudioFileName);
        void StopRecording();
        void PlayRecording();
        void SaveRecording();
        void ResetRecording();

    }
}
