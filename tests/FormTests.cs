/*
 * Drives real MainForm windows inside a fresh Sandbox folder and reads their private controls
 * through Get, checking what a window shows when it starts. The tests cover the defaults it falls
 * back to, how it detects service mode, saving and reloading config.json, and the About dialog.
 * Any file a test writes before calling box.Form() is what the new window finds when it starts.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using sugoi_servman;
using Xunit;
using static ServerManager.Tests.Sandbox;

namespace ServerManager.Tests
{
    public class FormTests
    {
        /// <summary>
        /// Taken from the assembly MainForm lives in, so the expected log line and About text
        /// follow whatever version the build stamps.
        /// </summary>
        private static readonly string version = typeof(MainForm).Assembly.GetName().Version.ToString();

        [Fact]
        public void StartsWithDefaultsWithoutAReadableConfig()
        {
            // Null leaves config.json absent and "not json" makes it unparseable; both cases must
            // end up with the same defaults.
            foreach (var config in new[] { null, "not json" })
            {
                using (var box = new Sandbox())
                {
                    // Written before Form() so the window finds it while starting.
                    if (config != null) File.WriteAllText("config.json", config);
                    var form = box.Form();
                    // The trailing "\n" checks that the version is the whole end of its log line,
                    // not a prefix of a longer one.
                    Assert.Contains("Server Manager ver." + version + "\n", Log(form));
                    // The sandbox deletes models, so this shows the window recreates it on start.
                    Assert.True(Directory.Exists("models"));
                    Assert.Equal(14341, Get<NumericUpDown>(form, "fldPort").Value);
                    Assert.Equal("0.0.0.0", Get<MaskedTextBox>(form, "fldHost").Text);
                    Assert.Contains("Not on service mode", Log(form));
                    Assert.False(Get<CheckBox>(form, "runAsService").Checked);
                }
            }
        }

        [Fact]
        public void StartsInServiceModeWhenTheServiceIsInstalled()
        {
            using (var box = new Sandbox())
            {
                Directory.CreateDirectory("service");
                // An empty file at this path is all it takes for the window to start in service
                // mode.
                File.WriteAllText("service/YOJET", "");
                var form = box.Form();
                Assert.Contains("On service mode", Log(form));
                Assert.True(Get<CheckBox>(form, "runAsService").Checked);
                // In service mode the hide-console option is disabled.
                Assert.False(Get<CheckBox>(form, "isHidden").Enabled);
            }
        }

        [Fact]
        public void SavedConfigIsReadByTheNextWindow()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                Get<MaskedTextBox>(form, "fldHost").Text = "127.0.0.1";
                Get<NumericUpDown>(form, "fldPort").Value = 15001;
                Get<CheckBox>(form, "isHidden").Checked = true;
                Get<Button>(form, "btnSaveConfig").PerformClick();

                var saved = JObject.Parse(File.ReadAllText("config.json"));
                // Assert.Equal on a sequence also checks the order, so all six keys must appear
                // exactly in this order.
                Assert.Equal(new[] { "host", "port", "useGpu", "hideConsole", "startServerOnAppOpen", "model" }, saved.Properties().Select(p => p.Name));
                Assert.Equal("127.0.0.1", (string)saved["host"]);
                Assert.Equal(15001, (int)saved["port"]);
                Assert.True((bool)saved["hideConsole"]);

                // A second window in the same folder must load what the first one saved.
                var next = box.Form();
                Assert.Equal("127.0.0.1", Get<MaskedTextBox>(next, "fldHost").Text);
                Assert.Equal(15001, Get<NumericUpDown>(next, "fldPort").Value);
                Assert.True(Get<CheckBox>(next, "isHidden").Checked);
            }
        }

        [Fact]
        public void CopyrightLabelOpensTheAboutBox()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                // Stays null if the dialog never shows, so the final Assert.Equal fails instead of
                // the test hanging.
                string shown = null;
                // A Windows Forms timer ticks on the UI thread, and the modal dialog's own message
                // loop keeps dispatching those ticks.
                using (var timer = new Timer { Interval = 100 })
                {
                    // The dialog is modal: the timer reads and closes it from inside its loop.
                    timer.Tick += (s, e) =>
                    {
                        // Visible skips any AboutBox that is not on screen yet.
                        var about = Application.OpenForms.OfType<AboutBox>().FirstOrDefault(f => f.Visible);
                        if (about == null) return;
                        // Stopped before acting so a later tick cannot run this handler again.
                        timer.Stop();
                        shown = Get<Label>(about, "labelVersion").Text;
                        // okButton has DialogResult OK, so clicking it ends ShowDialog.
                        Get<Button>(about, "okButton").PerformClick();
                    };
                    timer.Start();
                    // Blocks until the timer closes the dialog.
                    Get<ToolStripStatusLabel>(form, "copyrightLabel").PerformClick();
                }
                Assert.Equal("Version " + version, shown);
                // A closed dialog is removed from OpenForms.
                Assert.Empty(Application.OpenForms.OfType<AboutBox>());
            }
        }
    }
}
