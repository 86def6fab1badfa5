// Stand-in for the BrameRo.AviEncoder AVI library: plays a video stream into a PictureBox on a
// Windows Forms timer, at the stream's frame rate.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrameRo.AviEncoder
{
    public delegate void FrameEventHandler(Bitmap frame, int index);

    public class AviPlayer
    {
        private VideoStream stream;
        private PictureBox pictureBox;
        private Control frameLabel;
        private Timer timer = new Timer();
        private int position = -1;
        private Bitmap current;

        /// <summary>
        /// Raised on the form's thread after each frame is shown, with the frame and its index.
        /// </summary>
        public event FrameEventHandler FrameChanged;

        /// <summary>
        /// Raised when playback ends, at the last frame or by Stop.
        /// </summary>
        public event EventHandler Stopped;

        public AviPlayer(VideoStream stream, PictureBox pictureBox, Control frameLabel)
        {
            this.stream = stream;
            this.pictureBox = pictureBox;
            this.frameLabel = frameLabel;
            timer.Interval = Math.Max(1, (int)Math.Round(1000 / stream.FrameRate));
            timer.Tick += new EventHandler(timer_Tick);
        }

        public bool IsRunning
        {
            get { return timer.Enabled; }
        }

        /// <summary>
        /// Plays on from the shown frame, or from the first frame once the last one was shown.
        /// </summary>
        public void Start()
        {
            if (timer.Enabled)
            {
                return;
            }
            if (position >= stream.CountFrames - 1)
            {
                position = -1;
            }
            timer.Start();
        }

        public void Stop()
        {
            if (timer.Enabled)
            {
                timer.Stop();
                OnStopped();
            }
        }

        /// <summary>
        /// Shows one frame; an index outside the stream shows the first or the last frame.
        /// </summary>
        public void ShowFrame(int index)
        {
            position = Math.Max(0, Math.Min(index, stream.CountFrames - 1));
            Bitmap frame = stream.GetBitmap(position);
            pictureBox.Image = frame;
            frameLabel.Text = (position + 1).ToString();

            if (FrameChanged != null)
            {
                FrameChanged(frame, position);
            }
            if (current != null)
            {
                current.Dispose();
            }
            current = frame;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (position + 1 < stream.CountFrames)
            {
                ShowFrame(position + 1);
            }
            else
            {
                timer.Stop();
                OnStopped();
            }
        }

        private void OnStopped()
        {
            if (Stopped != null)
            {
                Stopped(this, EventArgs.Empty);
            }
        }
    }
}
