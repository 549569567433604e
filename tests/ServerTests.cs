/*
 * Starts and stops the server through the window's buttons, tray menu and methods, checking the
 * command line in pProcess, whether the port answers, the status label and the log. Each test
 * first writes config.json with a free port through Config and installs the server with
 * initializeYojet. Because start, stop and status updates finish later, every check waits with
 * Pump, which fails after 30 seconds.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static ServerManager.Tests.Sandbox;

namespace ServerManager.Tests
{
    public class ServerTests
    {
        [Fact]
        public void HiddenStartPassesPortAndGpuAndStopKillsIt()
        {
            using (var box = new Sandbox())
            {
                // Written before Form() so the window loads this port.
                var port = box.Config();
                var form = box.Form();
                form.initializeYojet();
                // CUDA is installed first so the GPU option can be turned on.
                form.installCuda();
                Get<CheckBox>(form, "useGPU").Checked = true;
                Get<CheckBox>(form, "isHidden").Checked = true;
                Get<Button>(form, "btnStartServer").PerformClick();
                // Read right after the click: the same Process is checked for exit at the end.
                var server = Get<Process>(form, "pProcess");
                Pump(() => Answers(port));
                // In hidden mode the port and GPU go on the command line; with port 40000 this
                // reads "pys/yojetServer.py -p 40000 -g".
                Assert.Equal("pys/yojetServer.py -p " + port + " -g", server.StartInfo.Arguments);

                Get<Button>(form, "checkStatus").PerformClick();
                Pump(() => Status(form) == "Connected");
                // The status reply printed to the log carries the GPU setting.
                Assert.Contains("\"useGpu\": true", Log(form));

                // A second start while the server runs only logs a notice.
                Get<Button>(form, "btnStartServer").PerformClick();
                Pump(() => Log(form).Contains("Server already started!"));

                Get<Button>(form, "btnStopServer").PerformClick();
                // Stopping must end the hidden process and reset the status.
                Pump(() => server.HasExited && Status(form) == "Disconnected");
            }
        }

        [Fact]
        public void VisibleStartSavesConfigAndServesItsPort()
        {
            using (var box = new Sandbox())
            {
                // The window starts from one config, then gets a second free port, which is also
                // set in its port field.
                box.Config();
                var form = box.Form();
                form.initializeYojet();
                var port = box.Config();
                Get<NumericUpDown>(form, "fldPort").Value = port;
                Get<Button>(form, "btnStartServer").PerformClick();
                Pump(() => Answers(port));
                // A visible start passes "-c default" instead of a port, so the server reads its
                // settings from config.json, which the start saved first.
                Assert.Equal("pys/yojetServer.py -c default", Get<Process>(form, "pProcess").StartInfo.Arguments);
                Assert.Contains("\"port\": " + port, File.ReadAllText("config.json"));
            }
        }

        [Fact]
        public void StopShutsDownAServerThatTheWindowDidNotStart()
        {
            using (var box = new Sandbox())
            {
                var port = box.Config();
                // Started by the sandbox, not the window, so the window holds no Process for it.
                var server = box.Run("pys/yojetServer.py -p " + port);
                Pump(() => Answers(port));
                var form = box.Form();
                // stopServer returns a Task; Wait pumps messages until it completes, and the
                // server must then exit because the window reached it through its port.
                Wait(form.stopServer());
                Pump(() => server.HasExited);
            }
        }

        [Fact]
        public void InstallerProvidesTheRequirementsAndCudaTheGpu()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                Assert.False(form.isServerInstalled());
                form.initializeYojet();
                Assert.True(form.isServerInstalled());

                Assert.False(form.isGPUReady());
                form.installCuda();
                // installCuda is what makes isGPUReady true.
                Assert.True(form.isGPUReady());
                var useGpu = Get<CheckBox>(form, "useGPU");
                useGpu.Checked = true;
                // Once the GPU is ready, the check stays set.
                Assert.True(useGpu.Checked);
            }
        }

        [Fact]
        public void StartsTheServerOnOpenWhenConfigured()
        {
            using (var box = new Sandbox())
            {
                // This first window only installs the server.
                box.Form().initializeYojet();
                // The extra settings are appended inside the JSON object, so they begin with a
                // comma.
                var port = box.Config(", \"hideConsole\": true, \"startServerOnAppOpen\": true");
                // This second window starts the server on its own, because the config asks for it.
                box.Form();
                Pump(() => Answers(port));
            }
        }

        [Fact]
        public void MinimizingMovesTheWindowToTheTray()
        {
            using (var box = new Sandbox())
            {
                var port = box.Config();
                var form = box.Form();
                form.initializeYojet();
                var icon = Get<NotifyIcon>(form, "notifyIcon");
                form.WindowState = FormWindowState.Minimized;
                // Minimizing hides the window and shows the tray icon; xwininfo confirms it is
                // gone from the screen.
                Pump(() => !form.Visible && !OnScreen(form));
                Assert.True(icon.Visible);

                // Mono shows the window again on the screen, in its normal state, yet leaves its
                // Visible false: xwininfo tells what the screen shows.
                typeof(NotifyIcon).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(icon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                // A left click on the tray icon restores the window to its normal state and hides
                // the icon.
                Pump(() => form.WindowState == FormWindowState.Normal && OnScreen(form));
                Assert.False(icon.Visible);

                // The tray menu items start and stop the same server as the buttons.
                Get<ToolStripMenuItem>(form, "startServerToolStripMenuItem").PerformClick();
                Pump(() => Answers(port));
                Get<ToolStripMenuItem>(form, "stopServerToolStripMenuItem").PerformClick();
                Pump(() => !Answers(port));
            }
        }
    }
}
