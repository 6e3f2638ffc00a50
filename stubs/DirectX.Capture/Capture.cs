// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DirectX.Capture
{
    /// <summary>
    /// Capture from a video and/or an audio device with a preview in a window. The stand-in
    /// keeps the settings it is given; a device offers no inputs and has no tuner.
    /// </summary>
    public class Capture : IDisposable
    {
        private Filter videoDevice;
        private Filter audioDevice;
        private Control previewWindow;
        private bool disposed;

        public SourceCollection VideoSources = new SourceCollection();
        public SourceCollection AudioSources = new SourceCollection();
        public Source VideoSource;
        public Source AudioSource;
        public Size FrameSize = new Size(720, 576);
        public double FrameRate = 25;
        public DShowNET.AnalogVideoStandard VideoFormat = DShowNET.AnalogVideoStandard.None;
        public Tuner Tuner;

        public Capture(Filter videoDevice, Filter audioDevice)
        {
            if (videoDevice == null && audioDevice == null)
            {
                throw new ArgumentException("No video and no audio device given.");
            }

            this.videoDevice = videoDevice;
            this.audioDevice = audioDevice;
        }

        /// <summary>
        /// The window the preview is drawn into; null stops the preview.
        /// </summary>
        public Control PreviewWindow
        {
            get { return previewWindow; }
            set
            {
                if (disposed)
                {
                    throw new ObjectDisposedException("Capture");
                }
                previewWindow = value;
            }
        }

        public void Stop()
        {
            previewWindow = null;
        }

        public void Dispose()
        {
            Stop();
            videoDevice = null;
            audioDevice = null;
            disposed = true;
        }
    }
}
