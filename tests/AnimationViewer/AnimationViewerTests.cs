using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrameRo.AviEncoder;
using DevComponents.DotNetBar.Controls;
using Xunit;
using Viewer = AnimationViewer.Main;

namespace BrameRo.Tests.Animation
{
    /// <summary>
    /// Runs AnimationViewer's window on a thread of its own with a clip written the way the recorder
    /// writes one (AddVideoStream, AddFrame); each step is polled on the window's thread until it
    /// answers true.
    /// </summary>
    public class AnimationViewerTests
    {
        /// <summary>
        /// One folder under the temp path is shared by every test in this class; clips of the same
        /// name are overwritten on each run.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "AnimationViewerTests")).FullName;

        static Color Shade(int i)
        {
            // Each frame index gets its own colour, so the centre pixel tells which frame is
            // shown. For example, i = 2 gives (80, 140, 90). This works for i from 0 to 6; at 7
            // the red part is 280 and FromArgb throws.
            return Color.FromArgb(40 * i, 200 - 30 * i, 90);
        }

        static Bitmap Frame(int i)
        {
            // The viewer's width is checked against this 480, and AssertShows samples the centre
            // (240, 160).
            var b = new Bitmap(480, 320);
            using (var g = Graphics.FromImage(b)) g.Clear(Shade(i));
            return b;
        }

        static string Clip(string name, int frames)
        {
            string path = Path.Combine(Dir, name);
            var mgr = new AviManager(path, false);
            // Frame(0) goes in with the stream, so the loop starts at 1 and the clip holds exactly
            // `frames` frames.
            VideoStream s = mgr.AddVideoStream(false, 10, Frame(0));
            for (int i = 1; i < frames; i++) s.AddFrame(Frame(i));
            mgr.Close();
            return path;
        }

        static T Get<T>(Viewer f, string name)
        {
            // GetField returns null for a renamed field, and the step then fails with
            // NullReferenceException rather than an assertion.
            return (T)typeof(Viewer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        static void Call(Viewer f, string name)
        {
            var m = typeof(Viewer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
            // Click handlers get a null sender and EventArgs.Empty; parameterless methods get no
            // arguments.
            m.Invoke(f, m.GetParameters().Length == 0 ? null : new object[] { null, EventArgs.Empty });
        }

        static string Text(Viewer f, string label)
        {
            return Get<Label>(f, label).Text;
        }

        static void AssertShows(Viewer f, int frame, int tolerance)
        {
            // The tolerance is 0 for frames stored uncompressed and 6 for the compressed export.
            Color c = ((Bitmap)Get<PictureBox>(f, "pictureBox1").Image).GetPixel(240, 160), e = Shade(frame);
            Assert.True(Math.Abs(c.R - e.R) <= tolerance && Math.Abs(c.G - e.G) <= tolerance && Math.Abs(c.B - e.B) <= tolerance,
                "frame " + frame + " shows " + c + " instead of " + e);
        }

        static void Run(string file, params Func<Viewer, bool>[] steps)
        {
            // This is set on the window's thread and rethrown on the test thread after Join,
            // because a throw inside a tick would not fail the test by itself.
            Exception error = null;
            var thread = new Thread(() =>
            {
                var form = new Viewer(new[] { file });
                int step = 0;
                // A Forms timer ticks on the thread running Application.Run, so every step touches
                // the form on its own thread.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    try
                    {
                        while (step < steps.Length && steps[step](form)) step++;
                        // A step that answers false is tried again on the next tick, 100 ms later;
                        // several steps that answer true can pass in one tick.
                        if (step < steps.Length) return;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    // This is reached when every step has passed or one threw; the form is closed
                    // either way so the message loop ends and Join returns.
                    timer.Stop();
                    // The watcher is turned off first so a late change to the clip raises no event
                    // on the closing form.
                    Get<FileSystemWatcher>(form, "fileSystemWatcher1").EnableRaisingEvents = false;
                    Call(form, "StopMovie");
                    form.Close();
                };
                timer.Start();
                Application.Run(form);
            });
            // A background thread lets the process exit even if the window hangs past the Join
            // timeout.
            thread.IsBackground = true;
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the viewer did not get through its steps");
            // The window thread's exception is kept as the inner exception.
            if (error != null) throw new Exception(error.Message, error);
        }

        [Fact]
        public void RecordedFramesAreReadBackSteppedAndReloaded()
        {
            string file = Clip("recorded.avi", 5);
            Run(file,
                f => Get<AviPlayer>(f, "player") != null,
                f =>
                {
                    Assert.Equal("/ 5", Text(f, "TotalFramesLabel"));
                    // The window is sized to the clip: 480 pixels wide plus 8.
                    Assert.Equal(480 + 8, f.Width);
                    Call(f, "StopMovie");
                    // Five Back clicks reach the first frame from wherever playback had got to.
                    for (int i = 0; i < 5; i++) Call(f, "BackButton_Click");
                    Assert.Equal("1", Text(f, "CurrentFrameLabel"));
                    AssertShows(f, 0, 0);
                    for (int i = 1; i < 5; i++)
                    {
                        Call(f, "NextButton_Click");
                        Assert.Equal((i + 1).ToString(), Text(f, "CurrentFrameLabel"));
                        AssertShows(f, i, 0);
                    }
                    // Next on the last frame stays on frame 5.
                    Call(f, "NextButton_Click");
                    Assert.Equal("5", Text(f, "CurrentFrameLabel"));

                    // The recorder adds a frame to the source file; the viewer reloads it.
                    var mgr = new AviManager(file, true);
                    // Frame(5) becomes the sixth frame; the last step waits for the viewer to show
                    // "/ 6".
                    mgr.GetVideoStream().AddFrame(Frame(5));
                    mgr.Close();
                    return true;
                },
                f => Text(f, "TotalFramesLabel") == "/ 6");
        }

        [Fact]
        public void PlaysToTheEndThenLoops()
        {
            string file = Clip("played.avi", 5);
            Run(file,
                f => Get<System.Windows.Forms.Timer>(f, "timerLoop").Enabled,
                f =>
                {
                    // Once timerLoop is on, playback has stopped on the last frame: frame 5 of 5
                    // with the bar full.
                    Assert.False(Get<AviPlayer>(f, "player").IsRunning);
                    Assert.Equal("5", Text(f, "CurrentFrameLabel"));
                    Assert.Equal(100, Get<ProgressBarX>(f, "progressBarX1").Value);
                    AssertShows(f, 4, 0);
                    return true;
                },
                f => Get<AviPlayer>(f, "player").IsRunning && Text(f, "CurrentFrameLabel") == "1");
        }

        [Fact]
        public void ExportsCompressedAndUncompressedClipsTheViewerOpens()
        {
            string file = Clip("exported.avi", 5), jpeg = Path.Combine(Dir, "compressed.avi"), dib = Path.Combine(Dir, "uncompressed.avi");
            // File.Delete does nothing for a missing file; these deletes keep the size check to
            // this run's output.
            File.Delete(jpeg);
            File.Delete(dib);
            Run(file,
                f => Get<AviPlayer>(f, "player") != null,
                f =>
                {
                    // As ExportButton_Click does for the first and the second filter of its dialog.
                    Call(f, "StopMovie");
                    VideoStream res;
                    Get<VideoStream>(f, "vid").DecompressToNewFile(jpeg, true, out res).Close();
                    Get<VideoStream>(f, "vid").DecompressToNewFile(dib, false, out res).Close();
                    // The compressed clip of single-colour frames must be under a tenth of the
                    // uncompressed one.
                    Assert.True(new FileInfo(jpeg).Length * 10 < new FileInfo(dib).Length);

                    foreach (string exported in new[] { jpeg, dib })
                    {
                        f.LoadMovie(exported);
                        Assert.Equal("/ 5", Text(f, "TotalFramesLabel"));
                        Call(f, "StopMovie");
                        for (int i = 0; i < 5; i++) Call(f, "BackButton_Click");
                        Call(f, "NextButton_Click");
                        // Frame index 1 is the one shown after rewinding and one Next click; the
                        // compressed clip is lossy, hence the tolerance of 6.
                        AssertShows(f, 1, exported == jpeg ? 6 : 0);
                    }
                    return true;
                });
        }

        [Fact]
        public void AFileThatIsNotAnAviShowsTheError()
        {
            string file = Path.Combine(Dir, "notes.avi"), message = null;
            File.WriteAllText(file, "These are notes, not a video clip.");
            Run(file,
                f =>
                {
                    // The error box is found by its "Error" title among the open forms other than
                    // the viewer.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x != f && x.Text == "Error");
                    if (box == null) return false;
                    message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                    return true;
                },
                f => !Get<Control>(f, "refreshingPanel").Visible && !Get<Control>(f, "controlsPanel").Enabled);
            // The message names only the file, not its folder.
            Assert.Equal("Error loading animation: \"notes.avi\" is not an AVI file.", message);
        }
    }
}
