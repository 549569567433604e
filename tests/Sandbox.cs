using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using sugoi_servman;
using Xunit;

// The program works in its current folder, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServerManager.Tests
{
    /// <summary>
    /// A fresh copy of stubs/ (the program's install folder) as the current folder and on PATH,
    /// where the tests run real MainForms; disposing it closes them and deletes the copy.
    /// </summary>
    public sealed class Sandbox : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "servman-" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;
        private readonly string oldPath = Environment.GetEnvironmentVariable("PATH");
        private readonly List<MainForm> forms = new List<MainForm>();
        private readonly List<Process> servers = new List<Process>();

        public Sandbox()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "SC")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // cp keeps the stand-ins executable; what a run left in stubs/ is removed from the copy.
            Process.Start("cp", string.Format("-r \"{0}/stubs\" \"{1}\"", root, dir)).WaitForExit();
            foreach (var left in new[] { "config.json", "models", "Python/Lib", "service/YOJET", "service/YOJET.pid" })
            {
                var path = Path.Combine(dir, left);
                if (Directory.Exists(path)) Directory.Delete(path, true);
                if (File.Exists(path)) File.Delete(path);
            }
            Environment.CurrentDirectory = dir;
            Environment.SetEnvironmentVariable("PATH", dir + ":" + dir + "/Python:" + oldPath);
        }

        /// <summary>A new MainForm in this folder, shown, as the program starts it.</summary>
        public MainForm Form()
        {
            var form = new MainForm();
            forms.Add(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Writes config.json with a free port of its own and the given settings.</summary>
        public int Config(string settings = "")
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText("config.json", "{\"host\": \"127.0.0.1\", \"port\": " + port + ", \"model\": \"\"" + settings + "}");
            return port;
        }

        /// <summary>Starts python3 with these arguments in this folder; disposing ends it.</summary>
        public Process Run(string arguments)
        {
            var process = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false });
            servers.Add(process);
            return process;
        }

        public static bool Answers(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public static bool OnScreen(Form form)
        {
            var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-id " + form.Handle) { UseShellExecute = false, RedirectStandardOutput = true });
            var output = xwininfo.StandardOutput.ReadToEnd();
            xwininfo.WaitForExit();
            return output.Contains("IsViewable");
        }

        public static string Status(Form form)
        {
            return Get<Label>(form, "labelConnectStatus").Text;
        }

        public static string Log(Form form)
        {
            return Get<RichTextBox>(form, "logWindow").Text;
        }

        /// <summary>A private field of a form: its controls and components.</summary>
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Runs the form's messages until done() holds, for at most 30 seconds.</summary>
        public static void Pump(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        public static void Wait(Task task)
        {
            Pump(() => task.IsCompleted);
            task.Wait();
        }

        public void Dispose()
        {
            foreach (var form in forms)
            {
                servers.Add(Get<Process>(form, "pProcess"));
                form.Dispose();
            }
            foreach (var server in servers)
            {
                try { server.Kill(); } catch (Exception) { }
            }
            if (File.Exists("service/YOJET.pid"))
            {
                Process.Start("service/nssm.exe", "stop YOJET").WaitForExit();
            }
            Environment.CurrentDirectory = oldDir;
            Environment.SetEnvironmentVariable("PATH", oldPath);
            Directory.Delete(dir, true);
        }
    }
}
