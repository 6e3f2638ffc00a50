/*
 * Exposes the mixer volume through a cached value: the constructor reads it once, then a
 * background thread waits five seconds and re-reads it every 100 ms. A set goes straight to the
 * mixer and shows in the getter after the next poll.
 */
using System.Threading;
using CoreAudioApi;

namespace priberel.Helper
{
    public class AudioControlXP : IAudioControl
    {
        private int volume;

        public AudioControlXP()
        {
            this.volume = MixerXp.getVolume();

            new Thread(threadMixer) { IsBackground = true }.Start();
        }
        public int Volume
        {
            get
            {
                return volume;
            }
            set
            {
                MixerXp.setVolume(value);
            }
        }

        private void threadMixer()
        {
            Thread.Sleep(5000);

            while (true)
            {
                int v = MixerXp.getVolume();

                if (v != volume)
                {
                    volume = v;
                }

                Thread.Sleep(100);
            }
        }
    }
}
