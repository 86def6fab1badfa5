using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrameRo.Utilities;
using DevComponents.DotNetBar;
using Xunit;
using Editor = BrameRo.PaletteEditor.Main;

namespace BrameRo.Tests.PaletteEditor
{
    /// <summary>
    /// Runs the palette editor on a thread of its own; each step is polled on the window's thread until
    /// it answers true. Dialogs are opened with Later and answered by a later step.
    /// </summary>
    public class PaletteEditorTests
    {
        /// <summary>
        /// Folder is the application's own palettes folder, shared with real palettes. Id keeps
        /// each test's names apart, and every test deletes its files in finally.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PaletteEditorTests")).FullName;
        static readonly string Folder = IOUtility.GetPalettesFolderRoot();
        readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 8);

        static string Write(string folder, string name, params string[] lines)
        {
            string path = Path.Combine(folder, name + ".pal");
            File.WriteAllLines(path, lines);
            return path;
        }

        static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null) t = t.BaseType;
            return (T)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Call(Editor f, string name, object sender = null)
        {
            // Handlers take a sender and event args; the args are passed as null.
            typeof(Editor).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { sender, null });
        }

        /// <summary>Calls a handler that opens a dialog after this step; Tag is set until it returns.</summary>
        static bool Later(Editor f, string name)
        {
            // Tag is set before queuing. Because this runs on the window's thread, the handler
            // starts only after the current step returns. A modal dialog inside the handler runs
            // its own message loop, so the timer keeps ticking and later steps can answer the
            // dialog. Steps wait for Tag to be null before going on.
            f.Tag = name;
            f.BeginInvoke((MethodInvoker)delegate
            {
                try { Call(f, name); }
                finally { f.Tag = null; }
            });
            return true;
        }

        static string[] Listed(Editor f)
        {
            return Get<ListBox>(f, "PalettesListBox").Items.Cast<string>().ToArray();
        }

        /// <summary>Presses a button of the open message box and gives its text.</summary>
        static string Answer(string button)
        {
            // Returns null while no message box is open, so the step calling this is retried on
            // the next tick.
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
            if (box == null) return null;
            // Button texts can carry "&" mnemonic markers, so these are removed before comparing.
            Get<Button[]>(box, "buttons").First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
            return Get<string>(box, "msgbox_text");
        }

        /// <summary>Types a file name into the open file dialog and presses Open.</summary>
        static bool Choose(Editor f, string file)
        {
            var dialog = Get<OpenFileDialog>(f, "openFileDialog1");
            // The dialog's form is not shown until the handler opens it; returning false retries
            // on the next tick.
            if (!Get<Form>(dialog, "form").Visible) return false;
            Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
            Get<Button>(dialog, "openSaveButton").PerformClick();
            return true;
        }

        /// <summary>Posts a message to a control, to come through its window's message loop as input does.</summary>
        static bool Post(Control c, int msg, int wParam, int lParam)
        {
            // Posting through the WinForms assembly's internal XplatUI puts the message in the
            // window's queue instead of calling the control directly. The Msg type is needed both
            // to look up the method and to box msg as that enum.
            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI"), id = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            return (bool)xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), id, typeof(IntPtr), typeof(IntPtr) }, null)
                .Invoke(null, new object[] { c.Handle, Enum.ToObject(id, msg), (IntPtr)wParam, (IntPtr)lParam });
        }

        /// <summary>Presses and releases the left mouse button at a point of a control.</summary>
        static bool Click(Control c, int x = 5, int y = 5)
        {
            // 0x201 and 0x202 are the left button down and up messages. wParam 1 marks the left
            // button as held. lParam packs y in the high word and x in the low one; for (5, 5)
            // that is 5 << 16 | 5 = 327685. The release is posted only if the press was.
            return Post(c, 0x201, 1, y << 16 | x) && Post(c, 0x202, 0, y << 16 | x);
        }

        static Color LegendAt(Editor f, double value)
        {
            Control legend = Get<Control>(f, "colorLegend1");
            Bitmap b = new Bitmap(legend.Width, legend.Height);
            legend.DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height));
            // The value's fraction of the palette maps onto the legend's height less 5 px at each
            // end, with high values at the top. For a height of 210 and a fraction of 0.75, the
            // row is 200 * 0.25 + 5 = 55.
            return b.GetPixel(b.Width / 2, (int)Math.Round((b.Height - 10) * (1 - Get<ContourPalette>(f, "_palette").GetPercent(value))) + 5);
        }

        static void AssertNear(Color e, Color a)
        {
            // The sum of the absolute R, G and B differences must stay below 30; alpha is not
            // compared.
            Assert.True(Math.Abs(e.R - a.R) + Math.Abs(e.G - a.G) + Math.Abs(e.B - a.B) < 30, a + " for " + e);
        }

        /// <summary>
        /// The editor runs on its own STA thread, and a 100 ms timer on that thread drives the
        /// steps. A step returning false is retried on the next tick, while steps returning true
        /// are passed at once, several in one tick if they allow.
        /// </summary>
        static void Run(string[] args, params Func<Editor, bool>[] steps)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var form = new Editor(args);
                int step = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    try { while (error == null && step < steps.Length && steps[step](form)) step++; }
                    catch (Exception e) { error = e; }
                    // Steps are still pending and none has failed, so the timer waits for the next
                    // tick.
                    if (error == null && step < steps.Length) return;
                    // Dialogs a failed step left open are closed, then the window once their handler returned.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(x => x != form).ToArray()) open.Close();
                    // A handler started by Later is still inside its dialog. Closing its dialogs
                    // lets it return on a later tick, and only then is the window closed.
                    if (form.Tag != null) return;
                    timer.Stop();
                    form.Close();
                };
                timer.Start();
                Application.Run(form);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the editor did not get through its steps");
            // A failure inside a step surfaces here on the test's thread, with the original
            // exception kept as the inner one.
            if (error != null) throw new Exception(error.Message, error);
        }

        [Fact]
        public void ListsThePalettesAndOpensTheOneNamedOnTheCommandLine()
        {
            Assert.True(FormatUtility.IsValidPaletteFile(Path.Combine(IOUtility.GetApplicationRoot(), "Data", "Reflectivity.pal")));
            string outside = Write(Dir, "Outside " + Id, "0,#0000FF", "50,#FF0000");
            string inside = Write(Folder, "Inside " + Id, "0,#00FF00", "20,#0000FF");
            try
            {
                Run(new[] { outside }, f =>
                {
                    // The palettes folder by name, then the file from outside it by its path.
                    Assert.Contains("Inside " + Id, Listed(f));
                    // The file from outside the folder is listed last, under its full path.
                    Assert.Equal(outside, Listed(f).Last());
                    Assert.Equal("Palette Editor: " + outside, f.Text);
                    Assert.Equal(50, Get<ContourPalette>(f, "_palette").MaximumValue);
                    return true;
                });
                Run(new[] { inside }, f =>
                {
                    Assert.Equal("Inside " + Id, Get<ListBox>(f, "PalettesListBox").SelectedItem);
                    Assert.Equal(20, Get<ContourPalette>(f, "_palette").MaximumValue);
                    return true;
                });
            }
            finally
            {
                File.Delete(inside);
                File.Delete(outside);
            }
        }

        [Fact]
        public void ANewPaletteIsEditedWithTheLegendFollowingAndSavedAsPal()
        {
            string name = "New " + Id, path = Path.Combine(Folder, name + ".pal");
            try
            {
                Run(new string[0],
                    f =>
                    {
                        Call(f, "NewButton_Click");
                        Get<TextBox>(f, "PaletteNameEditTextBox").Text = name;
                        Get<TextBox>(f, "PaletteAddTextBox").Text = "5";
                        Get<ColorPickerButton>(f, "PaletteAddColorPickerButton").SelectedColor = Color.Red;
                        Call(f, "PaletteAddButton_Click");
                        ContourPalette palette = Get<ContourPalette>(f, "_palette");
                        // Checks that the legend already shows the new stop, at a value halfway
                        // between 5 and 10.
                        AssertNear(palette.ParseColor(7.5), LegendAt(f, 7.5));

                        // Deletes the stop at 10 and moves 5 to 7; each row's Tag is its stop's index.
                        Control rows = Get<Control>(f, "CustomPaletteControlsPanel");
                        Call(f, "CustomPaletteDeleteButton_Click", rows.Controls.OfType<Button>().First(b => (int)b.Tag == 2));
                        rows.Controls.OfType<TextBox>().First(t => (int)t.Tag == 1).Text = "7";
                        Assert.Equal(new double[] { 0, 7 }, palette.ColorArray.Select(v => v.Value));
                        AssertNear(palette.ParseColor(3.5), LegendAt(f, 3.5));

                        Get<TrackBar>(f, "trackBar1").Value = 50;
                        Assert.Equal("Filter < 4", Get<Label>(f, "FilterLabel").Text);
                        Get<TrackBar>(f, "TransparencyTrackBar").Value = 60;
                        Get<NumericUpDown>(f, "OutlineWidthNumericUpDown").Value = 3;
                        Get<ColorPickerButton>(f, "OutlineColorPickerButton").SelectedColor = Color.Blue;
                        // Opens the label settings dialog after this step, which the next step
                        // fills in.
                        return Later(f, "LabelSettingsLink_LinkClicked");
                    },
                    f =>
                    {
                        var form = Application.OpenForms.OfType<BrameRo.PaletteEditor.LabelSettingsForm>().FirstOrDefault();
                        // The dialog is not open yet, so this step is retried.
                        if (form == null) return false;
                        Get<TextBox>(form, "UnitsTextBox").Text = "mm";
                        Get<NumericUpDown>(form, "DecimalNumericUpDown").Value = 2;
                        // Index 2 is saved as "follow", as the final assertion expects.
                        Get<ComboBox>(form, "PositionComboBox").SelectedIndex = 2;
                        Get<ColorPickerButton>(form, "FontColorColorPickerButton").SelectedColor = Color.Yellow;
                        Get<ColorPickerButton>(form, "BackgroundColorColorPickerButton").SelectedColor = Color.Navy;
                        Get<Button>(form, "OKButton").PerformClick();
                        return true;
                    },
                    f =>
                    {
                        // Waits until the label settings handler has returned, so its values are
                        // in the palette before saving.
                        if (f.Tag != null) return false;
                        Call(f, "SaveChangesButton_Click");
                        Assert.Equal(name, Get<ListBox>(f, "PalettesListBox").SelectedItem);
                        return true;
                    });

                ContourPalette saved = new ContourPalette(path);
                Assert.Equal(new double[] { 0, 7 }, saved.ColorArray.Select(v => v.Value));
                // Index 1 is the stop added as red at 5 and then moved to 7.
                Assert.Equal(Color.Red.ToArgb(), saved.ColorArray[1].Color.ToArgb());
                Assert.Equal(new object[] { 4.0, 60, 3, Color.Blue.ToArgb(), true, Color.Yellow.ToArgb(), Color.Navy.ToArgb(), "mm", 2, "follow" },
                    new object[] { saved.Filter, saved.Transparency, saved.OutlineWidth, saved.OutlineColor.ToArgb(), saved.ShowLabels, saved.LabelColor.ToArgb(),
                        saved.LabelBackgroundColor.ToArgb(), saved.LabelUnits, saved.LabelDecimal, saved.LabelPosition });
            }
            finally
            {
                // File.Delete does not throw for a missing file, so this cleanup holds even when
                // the test stopped before saving.
                File.Delete(path);
            }
        }

        [Fact]
        public void KeysTypedAfterALabelColourIsPickedAreSavedWithIt()
        {
            string path = Write(Folder, "Picked " + Id, "0,#0000FF", "50,#FF0000");
            // These are kept outside the steps because each step is a separate lambda that needs
            // what an earlier one found.
            Form form = null;
            ToolStripDropDown palette = null;
            try
            {
                Run(new[] { path },
                    f => Later(f, "LabelSettingsLink_LinkClicked"),
                    f => (form = Application.OpenForms.OfType<BrameRo.PaletteEditor.LabelSettingsForm>().FirstOrDefault()) != null && form.Visible
                        && Click(Get<Control>(form, "FontColorColorPickerButton")),
                    f => (palette = Get<ToolStripDropDown>(Get<Control>(form, "FontColorColorPickerButton"), "palette")) != null && palette.Visible
                        && Click(((ToolStripControlHost)palette.Items[0]).Control, 10, 64),
                    // The units box lies under the closed drop-down: clicked, typed into (as WM_CHAR), then OK.
                    f => !palette.Visible && Click(Get<Control>(form, "UnitsTextBox")) && "mph".All(c => Post(Get<Control>(form, "UnitsTextBox"), 0x102, c, 1))
                        && Click(Get<Control>(form, "OKButton")),
                    f =>
                    {
                        if (f.Tag != null) return false;
                        Call(f, "SaveChangesButton_Click");
                        return true;
                    });
                ContourPalette saved = new ContourPalette(path);
                // The expected colour is the one under the clicked point of the drop-down,
                // together with the typed units.
                Assert.Equal(new object[] { Color.FromArgb(235, 19, 19).ToArgb(), "mph" }, new object[] { saved.LabelColor.ToArgb(), saved.LabelUnits });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void APaletteIsSavedUnderANewNameThenDeleted()
        {
            string old = Write(Folder, "Old " + Id, "0,#00FF00", "20,#0000FF", "LineWidth=3");
            string renamed = Path.Combine(Folder, "Renamed " + Id + ".pal"), question = null;
            try
            {
                Run(new[] { old },
                    f =>
                    {
                        Get<TextBox>(f, "PaletteNameEditTextBox").Text = "Renamed " + Id;
                        Call(f, "SaveChangesButton_Click");
                        Assert.Equal("Renamed " + Id, Get<ListBox>(f, "PalettesListBox").SelectedItem);
                        Assert.Equal(3, new ContourPalette(renamed).LineWidth);
                        return Later(f, "DeleteButton_Click");
                    },
                    f => (question = Answer("Yes")) != null,
                    f => !File.Exists(renamed) && !Listed(f).Contains("Renamed " + Id));
                Assert.Equal("Are you sure you want to delete 'Renamed " + Id + ".pal'?", question);
                // Saving under a new name leaves the file under the old name.
                Assert.True(File.Exists(old));
            }
            finally
            {
                File.Delete(old);
                File.Delete(renamed);
            }
        }

        [Fact]
        public void APaletteIsImportedAndAFileThatIsNotOneIsRefused()
        {
            string source = Write(Dir, "Import " + Id, "0,#FFFFFF", "30,#FF00FF");
            string notes = Write(Dir, "Notes " + Id, "These are notes, not a palette.");
            string imported = Path.Combine(Folder, "Import " + Id + ".pal"), message = null;
            try
            {
                Run(new string[0],
                    f => Later(f, "ImportButton_Click"),
                    f => Choose(f, source),
                    f =>
                    {
                        // Waits for the first import handler to return before checking what it
                        // loaded.
                        if (f.Tag != null) return false;
                        Assert.Equal("Import " + Id, Get<ListBox>(f, "PalettesListBox").SelectedItem);
                        Assert.Equal(30, Get<ContourPalette>(f, "_palette").MaximumValue);
                        return Later(f, "ImportButton_Click");
                    },
                    f => Choose(f, notes),
                    f => (message = Answer("OK")) != null);
                Assert.Equal("Not a valid Color Palette file.", message);
                Assert.False(File.Exists(Path.Combine(Folder, "Notes " + Id + ".pal")));
                // The imported copy keeps the source's name and the same text.
                Assert.Equal(File.ReadAllText(source), File.ReadAllText(imported));
            }
            finally
            {
                File.Delete(imported);
                File.Delete(source);
                File.Delete(notes);
            }
        }
    }
}
