/*
 * Plays the app's sound files (call and incoming tones from the assets) and switches the loudspeaker
 * and the microphone's mute.
 */
namespace BelreNo
{
    public interface IAudio
    {
        void LoudSpeaker(bool loud);
        void Release();
        void Stop();
        void InitAudio(string filename);
        void Play();
        void PlayCallTone();
        void PlayIncomingTone();
        void Mute(bool mute);
        void PlayAudioFile(string fileName);
    }
}
