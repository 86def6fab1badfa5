/*
 * Plays one AVI file in the picture box and keeps it looping. LoadMovie copies the source file
 * into the temp folder, opens the copy with AviManager, and wraps its video stream in an AviPlayer
 * whose frame and stop events are handed to the form's thread through
 * ThreadUtility.SyncBeginInvoke. When playback ends, timerLoop restarts it unless StopMovie has
 * set hardStop. A change to the source file starts timerFileAccess, which retries a read each tick
 * and reloads the movie once the file opens. Closing during playback only hides the form; the next
 * player stop then calls Shutdown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using BrameRo.AviEncoder;
using BrameRo.Utilities;

namespace AnimationViewer
{
    public partial class Main : Office2007Form
    {
        #region Variable Declarations

        private AviManager mgr;
        private AviPlayer player;
        private VideoStream vid;
        /// <summary>
        /// Set by StopMovie and cleared by StartMovie, so a user stop is not undone by
        /// player_Stopped or timerLoop_Tick.
        /// </summary>
        private bool hardStop = false;

        /// <summary>
        /// True once StartMovie has run; PlayButton toggles on it and FormClosing defers the close
        /// while it is set.
        /// </summary>
        bool _running = false;

        /// <summary>
        /// Path that is watched and reloaded; an empty string means no file was given.
        /// </summary>
        private string _sourceFile = "";
        /// <summary>
        /// Copy inside the temp folder that AviManager actually opens.
        /// </summary>
        private string _tempFile = "";

        #endregion

        #region Main Form Opened, Closing
        
        public Main(string[] args)
        {
            InitializeComponent();

            openFileDialog1.InitialDirectory = IOUtility.GetAnimationFolderRoot();
            saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            this.Office2007ColorTable = eOffice2007ColorScheme.Black;
            groupPanel1.ColorScheme = new ColorScheme(eDotNetBarStyle.Office2007);
            controlsPanel.ColorScheme = groupPanel1.ColorScheme;
            refreshingPanel.ColorScheme = groupPanel1.ColorScheme;

            // Only the first argument is used, and it is loaded later in Main_Shown.
            if (args.Length > 0)
            {
                _sourceFile = args[0];
            }
        }

        private void Main_Load(object sender, EventArgs e)
        {
            VersionLabel.Text = "v " + Application.ProductVersion;
        }

        #endregion

        #region Startup and Shutdown Methods

        public void LoadMovie(string filename)
        {
            _sourceFile = filename;
            // Narrows the watcher to this one file so Changed fires only for it.
            fileSystemWatcher1.Path = Path.GetDirectoryName(_sourceFile);
            fileSystemWatcher1.Filter = Path.GetFileName(_sourceFile);

            refreshingPanel.Visible = true;
            // Paints the panel now, because the load below runs on the UI thread and blocks
            // painting until it finishes.
            refreshingPanel.Refresh();

            try
            {
                StopMovie();

                // The previous manager is closed before copying, since the temp copy keeps the
                // source's file name and reloading the same movie overwrites it.
                if (mgr != null)
                {
                    mgr.Close();
                    mgr = null;

                    vid = null;
                    player = null;
                }

                _tempFile = Path.Combine(IOUtility.GetAnimationTempFolder(), Path.GetFileName(_sourceFile));
                // Playing a copy leaves the source free to be rewritten, which the watcher then
                // turns into a reload.
                System.IO.File.Copy(_sourceFile, _tempFile, true);
                Thread.Sleep(500);

                mgr = new AviManager(_tempFile, true);
                vid = mgr.GetVideoStream();

                // For example, with a 320x240 video and a 45-pixel controlsPanel, the form becomes
                // 328 by 331.
                this.Width = vid.Width + 8;
                this.Height = vid.Height + controlsPanel.Height + 46;

                TotalFramesLabel.Text = "/ " + vid.CountFrames;

                player = new AviPlayer(vid ,this.pictureBox1, CurrentFrameLabel);
                player.FrameChanged += new FrameEventHandler(player_FrameChanged);
                player.Stopped += new EventHandler(player_Stopped);

                // Stays disabled from the designer until a movie has loaded.
                controlsPanel.Enabled = true;

                StartMovie();
                
            }
            catch (Exception e)
            {
                ErrorUtility.LogError(e);
                MessageBox.Show("Error loading animation: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            refreshingPanel.Visible = false;
        }

        private void Shutdown()
        {
            // Detaches the watcher so a file change cannot start a reload during exit.
            fileSystemWatcher1.Changed -= new FileSystemEventHandler(fileSystemWatcher1_Changed);

            if (player != null)
            {
                player.Stopped -= new EventHandler(player_Stopped);
                player.FrameChanged -= new FrameEventHandler(player_FrameChanged);
            }

            if (mgr != null)
            {
                mgr.Close();
                mgr = null;

                vid = null;
                player = null;
            }

            // Clears every file in the temp folder; a file that cannot be deleted is skipped.
            foreach (string strFile in System.IO.Directory.GetFiles(IOUtility.GetAnimationTempFolder()))
            {
                try
                {
                    System.IO.File.Delete(strFile);
                }
                catch
                {}
            }

            // Ends the process at once with exit code 1.
            Environment.Exit(1);
        }

        #endregion

        #region Player Events

        private void player_Stopped(object sender, EventArgs e)
        {
            ThreadUtility.SyncBeginInvoke(this, delegate
            {
                // The form is hidden only by FormClosing, so a stop while hidden means the user
                // closed it during playback.
                if (!this.Visible)
                {
                    Shutdown();
                    return;
                }

                if (!hardStop)
                {
                    // A playback that ended on its own restarts after timerLoop's 1500 ms
                    // interval.
                    this.timerLoop.Start();
                }
            });
        }

        private void player_FrameChanged(Bitmap frameImage, int frameIndex)
        {
            ThreadUtility.SyncBeginInvoke(this, delegate
            {
                this.pictureBox1.Image = frameImage;
                this.pictureBox1.Refresh();

                // The index is zero-based, while the label shows a one-based number; changing the
                // text also updates the progress bar through label1_TextChanged.
                this.CurrentFrameLabel.Text = string.Format("{0}", frameIndex + 1);
                this.CurrentFrameLabel.Refresh();
            });
        }

        #endregion

        #region Control Events

        private void Main_Resize(object sender, EventArgs e)
        {
            this.controlsPanel.Left = (this.groupPanel1.Width - this.controlsPanel.Width) / 2;
        }

        private void PlayButton_Click(object sender, EventArgs e)
        {
            if (player != null && _running)
            {
                StopMovie();
            }
            else
            {
                StartMovie();
            }
        }

        private void StopMovie()
        {
            // Set before the player stops, so the Stopped event it raises does not start the loop
            // timer.
            hardStop = true;
            this.timerLoop.Stop();
            this.PlayButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Navigation_Media_Play;

            if (player != null && player.IsRunning)
            {
                player.Stop();
            }

            _running = false;
        }

        private void StartMovie()
        {
            hardStop = false;
            if (player != null)
            {
                try
                {
                    player.Start();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error in StartMovie():" + ex.Message);
                }
            }

            // Set even when there is no player or Start threw.
            _running = true;
            this.PlayButton.Image = global::BrameRo.AnimationViewer.Properties.Resources.Navigation_Media_Stop;
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            StopMovie();

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                LoadMovie(openFileDialog1.FileName);
            }
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();

            if (_running)
            {
                // Cancelling keeps the hidden form alive until player_Stopped calls Shutdown.
                e.Cancel = true;
            }
        }

        private void label1_TextChanged(object sender, EventArgs e)
        {
            //Update the progress bar.
            try
            {
                // For example, label "30" with 120 frames gives 25. A parse failure or a null vid
                // leaves the bar unchanged.
                progressBarX1.Value = (int)Math.Round((((double.Parse(CurrentFrameLabel.Text))/vid.CountFrames)*100), 0);
            }
            catch
            { }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            StopMovie();
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                VideoStream res;

                //get the index of the selected filter, in the file dialog box
                int index = saveFileDialog1.FilterIndex;
                AviManager resultManager;

                //use the filter index to decide whether a compressed or uncompressed file is 
                //supposed to be written
                if (index == 1)
                {
                    resultManager = vid.DecompressToNewFile(saveFileDialog1.FileName, true, out res);
                }
                else
                {
                    resultManager = vid.DecompressToNewFile(saveFileDialog1.FileName, false, out res);
                }
                resultManager.Close();
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            StopMovie();

            // The label already holds the current zero-based index plus one, so passing it shows
            // the next frame. On the last frame (label 120 of 120) it drops to 119 and stays
            // there.
            int frameNum = int.Parse(CurrentFrameLabel.Text);
            if (vid != null && frameNum == vid.CountFrames)
            {
                frameNum = frameNum - 1;
            }

            try
            {
                player.ShowFrame(frameNum);
            }
            catch
            { }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            StopMovie();

            int frameNum = int.Parse(CurrentFrameLabel.Text);
            // Label minus two is the frame before the current one, for example label 5 gives
            // ShowFrame(3).
            if (frameNum > 0)
                frameNum = frameNum - 2;

            try
            {
                player.ShowFrame(frameNum);
            }
            catch
            { }
        }

        #endregion

        private void timerLoop_Tick(object sender, EventArgs e)
        {
            // Stops the timer so each end of playback restarts it only once.
            this.timerLoop.Stop();
            if (!hardStop)
            {
                this.StartMovie();
            }
        }

        private void fileSystemWatcher1_Changed(object sender, FileSystemEventArgs e)
        {
            // Changed can fire while the writer still holds the file, so the reload waits for
            // timerFileAccess.
            this.timerFileAccess.Start();
        }

        private void timerStart_Tick(object sender, EventArgs e)
        {
        }

        private void Main_Shown(object sender, EventArgs e)
        {
            // Runs after the form is visible, so the loading panel and the resize can be seen.
            if (_sourceFile != "" && File.Exists(_sourceFile))
            {
                LoadMovie(_sourceFile);
            }
        }

        private void timerFileAccess_Tick(object sender, EventArgs e)
        {
            try
            {
                // Only a probe: while the file cannot be opened the tick returns and the timer
                // tries again 1000 ms later.
                FileStream fs = File.OpenRead(_sourceFile);
                fs.Close();
            }
            catch (Exception)
            {
                return;
            }

            // Stopped before reloading so one change causes one reload.
            timerFileAccess.Stop();
            LoadMovie(_sourceFile);
        }
    }
}
