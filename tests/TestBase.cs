using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrateLor.Properties;
using Reaper_to_AE;
using Xunit;

// The settings and the dialogs are shared by the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrateLor.Tests
{
    /// <summary>
    /// Steps the tests share: a fresh output folder, the program's own Run on a file from data/,
    /// and a dialog driven through its controls.
    /// </summary>
    public abstract class TestBase
    {
        protected readonly string outFolder = Path.Combine(Path.GetTempPath(), "dratelor-tests", Guid.NewGuid().ToString("N"));

        protected TestBase()
        {
            // Tests never reach the web address the code names.
            Settings.Default["allowPhoneHome"] = false;
        }

        protected static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// Runs the command line on a data file, at -reaperframerate 25 and -targetframerate 25
        /// unless given, and returns the lines of one file it wrote, given relative to the output
        /// folder.
        /// </summary>
        protected string[] Convert(string input, string import, string software, string moduleData, string writtenFile, string targetFramerate = "25")
        {
            Program.Run(new[] { "-reapercsv", Data(input), "-outfolder", outFolder, "-reaperframerate", "25", "-software", software, "-targetframerate", targetFramerate, "-moduledata", moduleData, "-import", import });
            return File.ReadAllLines(Path.Combine(outFolder, writtenFile));
        }

        /// <summary>
        /// Once a form of type T is shown, runs act on it from the dialog's own message loop.
        /// Call it before the step that opens the dialog, on the same thread.
        /// </summary>
        protected static void WhenDialogOpens<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Picks the scene, then the track, in the LEXML dialog, sets the offset box and applies.
        /// </summary>
        protected static void ChooseLexml(int scene, int track, bool applyOffset)
        {
            WhenDialogOpens<LiveEditLEXMLimportpopup>(dialog =>
            {
                Find<ComboBox>(dialog, "scenePicker").SelectedIndex = scene;
                Find<ComboBox>(dialog, "trackPicker").SelectedIndex = track;
                Find<CheckBox>(dialog, "applyTcCheckbox").Checked = applyOffset;
                Press(Find<PictureBox>(dialog, "exportButton"));
            });
        }

        protected static TControl Find<TControl>(Form form, string name) where TControl : Control
        {
            return (TControl)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks a control the way a user does, through its Click event.
        /// </summary>
        protected static void Press(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}
