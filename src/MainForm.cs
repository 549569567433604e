using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;

namespace sugoi_servman
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Relative path that Python receives as the script to run. installWinService resolves it
        /// against the current working directory with Path.GetFullPath.
        /// </summary>
        public static string serverScript = "pys/yojetServer.py";

        /// <summary>
        /// Shape of config.json as read by readConfig and written by saveConfig. Json.NET maps the
        /// keys by property name, so renaming a property also renames the key that gets written.
        /// </summary>
        public class JsonConfig
        {
            public string host { get; set; }
            public int port { get; set; }

            public bool useGpu { get; set; }

            public bool hideConsole { get; set; }

            public bool startServerOnAppOpen { get; set; }

            /// <summary>
            /// A key of modelDb, not the label shown to the user. The empty key is the Default
            /// entry.
            /// </summary>
            public string model { get; set; }
        }

        /// <summary>
        /// ID of the server process this form launched, or 0 when none is tracked. stopServer uses
        /// it to choose between killing pProcess and sending an HTTP shutdown request.
        /// </summary>
        private int procId;
        private string pythonFullPath;

        public MainForm()
        {
            InitializeComponent();
            // Must run before readConfig. readConfig sets fldModel.SelectedValue, which can only
            // match an item once the combo box is bound to modelDb.
            initModelDb();
            pythonFullPath = Path.GetFullPath(pythonPath);

            var yourVersion = Assembly.GetExecutingAssembly().GetName().Version;
            logWindow.AppendText("Your Own Japanese-English Translator (YOJET) Server Manager ver." + yourVersion + "\n");
            logWindow.AppendText("By. Solsanex ©2022\n");
            logWindow.AppendText("Get the latest version of this app at https://solsanex.example/\n");

            // Model installs and isModelInstalled look in this relative folder, so it is created
            // up front in the working directory.
            if (!Directory.Exists("models"))
            {
                Directory.CreateDirectory("models");
            }

            // A missing or unreadable config drops into readConfig's fallback values, so
            // construction goes on either way.
            readConfig();

            // Called here for its side effect: it sets the Run as a service box and the
            // hide-console option from the real service state.
            isInstalledAsService();
            if (startServiceOnAppOpen.Checked)
            {
                // startServer is not awaited. Its saveConfig call and blocking pip check still run
                // before the constructor goes on; the rest resumes after its status request
                // completes.
                startServer();
            }
            // The returned task never completes. Each delay resumes on the UI thread, so the loop
            // keeps running for as long as the app does.
            runStatusMonitor();
        }

        private void initModelDb()
        {
            // Keys are folder names under models and values are the labels the combo box shows. A
            // key containing -ct2- is built from the key with -fairseq- in its place rather than
            // downloaded.
            modelDb = new Dictionary<string, string>() { { "", "Default" }, { "sugoi-fairseq-levi", "Sugoi Fairseq model ver. Levi by. Hanamura" } , { "sugoi-ct2-levi", "Sugoi CT2 model ver. Levi" },  { "sugoi-fairseq-3.3", "Sugoi Fairseq model ver. 3.3 by. Hanamura" } , { "sugoi-ct2-3.3", "Sugoi CT2 model ver. 3.3" }, { "jpara-fairseq-3.0-ja_en", "JPara ja-en Fairseq model ver 3.0" } , { "jpara-ct2-3.0-ja_en", "JPara ja-en CT2 model ver 3.0" } , { "jpara-fairseq-3.0-en_ja", "JPara en-ja Fairseq model ver 3.0" } , { "jpara-ct2-3.0-en_ja", "JPara en-ja CT2 model ver 3.0" }  };
            // Only these two keys have a download. A ct2 key reaches this table only through its
            // fairseq counterpart, so sugoi-ct2-3.3 is covered, but jpara-ct2-3.0-ja_en, whose
            // fairseq key is missing here, is not.
            modelUrl = new Dictionary<string, string>() { { "sugoi-fairseq-levi", "https://github.com/solsanex/yojet-server/releases/download/sugoi-fairseq-3.3-model/sugoi-fairseq-levi.7z" }, { "sugoi-fairseq-3.3", "https://github.com/solsanex/yojet-server/releases/download/sugoi-fairseq-3.3-model/sugoi-fairseq-3.3.7z" } };
            // Binding a Dictionary gives KeyValuePair items, so DisplayMember Value shows the
            // labels and ValueMember Key makes SelectedValue the folder name.
            fldModel.DataSource = new BindingSource(modelDb, null);
            fldModel.DisplayMember = "Value";
            fldModel.ValueMember = "Key";
        }

        private void evalServiceMode(bool serviceMode)
        {
            // Setting Checked raises runAsService_CheckedChanged at once, and the flag makes that
            // handler return before it installs or removes the service.
            disableEvts = true;
            runAsService.Checked = serviceMode;
            disableEvts = false;

            // In service mode every start goes through controlWinService, so the hide-console
            // choice is never read and is disabled.
            if (serviceMode)
            {
                isHidden.Enabled = false;
            }
            else
            {
                isHidden.Enabled = true;
            }
        }

        private async Task runStatusMonitor()
        {
            logWindow.AppendText("Running service status monitor\n");
            labelConnectStatus.Text = "Checking";
            labelConnectStatus.ForeColor = Color.FromArgb(128, 128, 0);

            while (true)
            { 
                // The first check comes ten seconds after startup, and the label says Checking
                // until some check finishes.
                await Task.Delay(10000);
                await CheckServerStatus();
            }
            
        }

        /// <summary>
        /// A single HttpClient is shared by the status and shutdown requests, with the default
        /// timeout, so a server that accepts but never answers keeps a check pending until that
        /// timeout.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public async Task<bool> CheckServerStatus()
        {
            logWindow.AppendText("Checking server status...\n");
            try
            {
                var responseString = await client.GetStringAsync(string.Format("http://127.0.0.1:{0}/status",fldPort.Value));
                logWindow.AppendText("Server status is: " + responseString + "\n");
                labelConnectStatus.Text = "Connected";
                labelConnectStatus.ForeColor = Color.FromArgb(0, 255, 0);
                return true;
            } catch
            {
                logWindow.AppendText("Failed to fetch server status. The server is probably down!\n");
                labelConnectStatus.Text = "Disconnected";
                labelConnectStatus.ForeColor = Color.FromArgb(255, 0, 0);
                return false;
            }
        }

        /// <summary>
        /// Fields are filled in order, and the first exception stops that. For example, a file
        /// without a port deserializes port as 0, which fldPort's minimum of 1 rejects; the host
        /// from the file stays, the checkboxes are not loaded, and the catch sets port 14341 and
        /// host 0.0.0.0.
        /// </summary>
        public void readConfig()
        {
            try
            {
                var fs = new StreamReader(configFile);
                var jsonString = fs.ReadToEnd(); // read config.json
                fs.Close(); // close the stream

                thisConfig = JsonConvert.DeserializeObject<JsonConfig>(jsonString);

                //bind the field with json  config 
                fldHost.Text = thisConfig.host;
                fldPort.Value = thisConfig.port;
                // Setting these raises their CheckedChanged handlers. A saved useGpu of true
                // therefore runs the pip torch check and may show the CUDA prompt while the form
                // is still being built.
                useGPU.Checked = thisConfig.useGpu;
                isHidden.Checked = thisConfig.hideConsole;
                startServiceOnAppOpen.Checked = thisConfig.startServerOnAppOpen;

                // This can raise fldModel_SelectedIndexChanged, so the CT2 or model install
                // prompts may also appear during construction.
                fldModel.SelectedValue = thisConfig.model;
            } catch (Exception)
            {
                logWindow.AppendText("Initializing value\n");
                fldPort.Value = 14341;
                fldHost.Text = "0.0.0.0";
            }
        }
        public JsonConfig getConfig()
        {
            // Builds a new object from the controls, so unsaved edits are included. This local
            // hides the thisConfig field, which keeps what readConfig loaded.
            JsonConfig thisConfig = new JsonConfig();
            thisConfig.host = fldHost.Text;
            thisConfig.port = Decimal.ToInt32(fldPort.Value);
            thisConfig.useGpu = useGPU.Checked;
            thisConfig.hideConsole = isHidden.Checked;
            thisConfig.startServerOnAppOpen = startServiceOnAppOpen.Checked;
            // Convert.ToString turns a null SelectedValue into an empty string, which is the
            // Default key.
            thisConfig.model = Convert.ToString(fldModel.SelectedValue);
            return thisConfig;
        }

        public bool saveConfig()
        {
            // A write error is logged and the file is then left as it was or partly written.
            try
            {
                var newConfig = getConfig();

                // Indented JSON with JsonConfig's property names as keys, the same shape
                // readConfig expects.
                string updatedConfig = JsonConvert.SerializeObject(newConfig, Formatting.Indented);
                // Creates or truncates config.json in the current working directory.
                var fs = new StreamWriter(configFile);

                fs.Write(updatedConfig); // save it to the file
                fs.Close(); // close the stream
                return true;
            } catch (Exception e)
            {
                logWindow.AppendText("Failed to save the config: " + e.Message + "\n");
                return false;
            }
        }

        static void CopyDirectory(string sourceDir, string destinationDir, bool recursive)
        {
            // Get information about the source directory
            var dir = new DirectoryInfo(sourceDir);

            // Check if the source directory exists
            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory not found: " + dir.FullName);

            // Cache directories before we start copying
            DirectoryInfo[] dirs = dir.GetDirectories();

            // Create the destination directory
            Directory.CreateDirectory(destinationDir);

            // Get the files in the source directory and copy to the destination directory
            foreach (FileInfo file in dir.GetFiles())
            {
                // Files are copied before any subdirectory.
                string targetFilePath = Path.Combine(destinationDir, file.Name);
                // CopyTo without overwrite throws if the target file already exists, and that
                // stops the copy partway through.
                file.CopyTo(targetFilePath);
            }

            // If recursive and copying subdirectories, recursively call this method
            if (recursive)
            {
                // Uses the list taken before the destination was created, so a destination inside
                // the source is not copied into itself.
                foreach (DirectoryInfo subDir in dirs)
                {
                    string newDestinationDir = Path.Combine(destinationDir, subDir.Name);
                    CopyDirectory(subDir.FullName, newDestinationDir, true);
                }
            }
        }


        /// <summary>
        /// Runs pip freeze with the bundled Python and reads all its output before waiting, so the
        /// child cannot stall on a full output pipe. If python.exe is missing, Start throws and the
        /// exception leaves this method.
        /// </summary>
        public bool isServerInstalled()
        {

            Process command = new Process();
            command.StartInfo.FileName = pythonPath;
            command.StartInfo.Arguments = "-m pip freeze";
            command.StartInfo.UseShellExecute = false;
            command.StartInfo.RedirectStandardOutput = true;

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            string output = command.StandardOutput.ReadToEnd();
            command.WaitForExit();

            // The match is case-sensitive and depends on order: Flask must appear before torch,
            // and torch before Werkzeug. Singleline lets .* cross line breaks.
            var matched = Regex.IsMatch(output, @".*Flask.*torch.*Werkzeug", RegexOptions.Singleline);
            if (matched)
            {
                logWindow.AppendText("Server requirements are Installed\n");
                return true;
            }
            else
            {
                logWindow.AppendText("Server requirements not yet Installed\n");
                return false;
            }
        }

        public bool isCT2Ready()
        {

            Process command = new Process();
            command.StartInfo.FileName = pythonPath;
            command.StartInfo.Arguments = "-m pip show ctranslate2";
            command.StartInfo.UseShellExecute = false;
            command.StartInfo.RedirectStandardOutput = true;

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            string output = command.StandardOutput.ReadToEnd();
            command.WaitForExit();

            // Any Version text in standard output counts as installed. Standard error is not
            // captured.
            var matched = Regex.IsMatch(output, @".*Version.*", RegexOptions.Singleline);
            if (matched)
            {
                logWindow.AppendText("CT2 Ready\n");
                return true;
            }
            else
            {
                logWindow.AppendText("CT2 not yet Installed\n");
                return false;
            }
        }

        /// <summary>
        /// Checks only that a folder named after the key exists under models, not what it holds.
        /// For the empty Default key the path is models/ itself, which the constructor creates.
        /// </summary>
        public bool isModelInstalled(string modelName)
        {
            if (Directory.Exists("models/" + modelName))
            {
                return true;
            }
            return false;
        }

        public bool isGPUReady()
        {

            Process command = new Process();
            command.StartInfo.FileName = pythonPath;
            command.StartInfo.Arguments = "-m pip show torch";
            command.StartInfo.UseShellExecute = false;
            command.StartInfo.RedirectStandardOutput = true;

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            string output = command.StandardOutput.ReadToEnd();
            command.WaitForExit();
            logWindow.AppendText("Torch version: " + output + "\n");

            // CUDA builds of torch carry a local version suffix such as +cu111, the suffix
            // installCuda asks for.
            if (output.Contains("+cu"))
            {
                logWindow.AppendText("CUDA is supported\n");
                return true;
            }
            else
            {
                logWindow.AppendText("CUDA is not supported\n");
                return false;
            }
        }

        /// <summary>
        /// Runs sc query for the service YOJET. Only output containing does not exist counts as not
        /// installed; any other output is taken as service mode. Each call also updates the
        /// checkbox through evalServiceMode.
        /// </summary>
        public bool isInstalledAsService()
        {
            Process command = new Process();
            command.StartInfo.FileName = "SC";
            command.StartInfo.Arguments = "query YOJET";
            command.StartInfo.UseShellExecute = false;
            command.StartInfo.RedirectStandardOutput = true;

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            string output = command.StandardOutput.ReadToEnd();
            command.WaitForExit();

            if (output.Contains("does not exist"))
            {
                logWindow.AppendText("Not on service mode\n");
                evalServiceMode(false);
                return false;
            } else
            {
                logWindow.AppendText("On service mode\n");
                evalServiceMode(true);
                return true;
            }
        }

        public void downloadModel(string downloadURL)
        {
            logWindow.AppendText("Downloading model " + downloadURL + "\n");

            Process command = new Process();
            logWindow.AppendText("Initializing YOJET\n");
            // With UseShellExecute true, WorkingDirectory is also where the batch file is looked
            // up, so installModel.bat is taken from the Python folder. The URL is its only
            // argument.
            command.StartInfo.FileName = "installModel.bat";
            command.StartInfo.Arguments = downloadURL;
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.StartInfo.WorkingDirectory = "Python/";
            command.Start();
            command.WaitForExit();
        }

        public void installModel(string modelName)
        {
            // A ct2 key is converted rather than downloaded, and convertFairseqToCT2Model calls
            // back here for its source. For example, sugoi-ct2-levi comes back here as
            // sugoi-fairseq-levi, which has no -ct2- in it, so the calls stop there.
            if (modelName.Contains("-ct2-")) {
                convertFairseqToCT2Model(modelName);
            } else {
                // The Default entry (an empty name) gets the default model's download, so modelUrl
                // must hold a key equal to defaultModel. A model with no download is not installed.
                var downloadURL = modelUrl[defaultModel];
                if (modelUrl.ContainsKey(modelName))
                {
                        downloadURL = modelUrl[modelName];
                }
                else if (modelName != "")
                {
                    logWindow.AppendText("No download for the model " + modelName + "\n");
                    return;
                }
                downloadModel(downloadURL);
            }
        }

        public void initializeYojet()
        {
            Process command = new Process();
            logWindow.AppendText("Initializing YOJET\n");
            // INSTALL.bat is taken from the Python folder and shown in its own console. The UI
            // waits for it, and exit codes are not read.
            command.StartInfo.FileName = "INSTALL.bat";
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.StartInfo.WorkingDirectory = "Python/";
            command.Start();
            command.WaitForExit();
        }

        public void installCuda()
        {

            Process command = new Process();
            logWindow.AppendText("Running app\n");
            command.StartInfo.FileName = pythonPath;
            // First uninstalls the current torch packages; the CUDA builds are then installed by
            // the second process, only after this one exits.
            command.StartInfo.Arguments = "-m pip uninstall torch torchaudio torchvision -y";
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.Start();
            command.WaitForExit();

            Process command1 = new Process();
            logWindow.AppendText("Running app\n");
            command1.StartInfo.FileName = pythonPath;
            // --target is relative to the working directory, so it points at the bundled Python's
            // site-packages when the app runs from its own folder.
            command1.StartInfo.Arguments = "-m pip install --target=Python\\Lib\\site-packages --upgrade torch==1.9.1+cu111 torchvision==0.10.1+cu111 torchaudio===0.9.1 -f https://download.pytorch.org/whl/torch_stable.html";
            command1.StartInfo.UseShellExecute = true;
            command1.StartInfo.RedirectStandardOutput = false;
            command1.Start();
            command1.WaitForExit();
        }

        public void installCT2()
        {
            Process command = new Process();
            logWindow.AppendText("Installing CT2\n");
            command.StartInfo.FileName = pythonPath;
            command.StartInfo.Arguments = "-m pip install ctranslate2==2.21.1";
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.Start();
            command.WaitForExit();

            // Edits the freshly installed package so that it can load the CUDA library shipped
            // with torch.
            patchCT2();
        }

        public void patchCT2()
        {
            logWindow.AppendText("Patching CT2 to enable CUDA\n");

            var ct2File = "Python/Lib/site-packages/ctranslate2/__init__.py";
            // Returns without logging anything more when the package file is absent.
            if (!File.Exists(ct2File)) return;

            logWindow.AppendText("Target file " + ct2File + "\n");

            string patchString = File.ReadAllText(ct2File);
            // The cublas name marks the file as already patched, so repeated calls do not insert
            // the line twice.
            if (patchString.Contains("cublas64_11.dll")) {
                return;
            }

            if (patchString.Contains("ctypes.CDLL(os.path.join(package_dir, \"%s.dll\" % library))"))
            logWindow.AppendText("Contain text\n");
            
            // After the line that loads each package DLL, adds a line indented four spaces that
            // also loads cublas64_11.dll from torch's lib folder if that file exists. If the
            // original line is absent, Replace changes nothing and the same text is written back.
            patchString = patchString.Replace("ctypes.CDLL(os.path.join(package_dir, \"%s.dll\" % library))", "ctypes.CDLL(os.path.join(package_dir, \"%s.dll\" % library))\r\n    if os.path.exists(os.path.join(package_dir, \"../torch/lib\", \"cublas64_11.dll\")): ctypes.CDLL(os.path.join(package_dir, \"../torch/lib\", \"cublas64_11.dll\"))");

            File.WriteAllText(ct2File, patchString);
            logWindow.AppendText("CT2 is successfully patched!\n");
        }

        public void convertFairseqToCT2Model(string ct2ModelName)
        {
            // The source key is the ct2 key with -ct2- swapped for -fairseq-, so sugoi-ct2-3.3
            // becomes sugoi-fairseq-3.3.
            var fairseqModel = ct2ModelName.Replace("-ct2-", "-fairseq-");
            if (!isModelInstalled(fairseqModel))
            {
                // When the fairseq key has no download, installModel only logs, and the conversion
                // below still runs.
                installModel(fairseqModel);
            }

            logWindow.AppendText("Converting model from " + ct2ModelName + " to " + fairseqModel + "\n");

            Process command = new Process();
            command.StartInfo.FileName = pythonPath;
            // The converter executable is handed to python.exe as its script argument. It reads
            // the checkpoint, data folder and sp_model under the source folder and writes
            // models/<ct2 key>, with source ja and target en fixed.
            command.StartInfo.Arguments = "Python/Scripts/ct2-fairseq-converter.exe --model_path models/" + fairseqModel + "/japaneseModel/big.pretrain.pt --data_dir models/" + fairseqModel + "/japaneseModel/ --source_lang ja --target_lang en --fixed_dictionary models/" + fairseqModel + "/sp_model --output_dir models/" + ct2ModelName;

            logWindow.AppendText(command.StartInfo.Arguments + "\n");
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.Start();
            command.WaitForExit();

            // Runs after the converter exits. CopyDirectory throws if the source sp_model folder
            // is missing or the target already holds its files.
            CopyDirectory("models/" + fairseqModel + "/sp_model", "models/" + ct2ModelName + "/sp_model", true);
        }

        public void installWinService()
        {
            // Returns without doing anything if the service tool is not present.
            if (!File.Exists(serviceToolPath)) return;

            // Absolute paths keep the registered command from depending on the directory the
            // service starts in. For example, the result is install YOJET "<full python.exe>"
            // "<full yojetServer.py>" -c default.
            var arguments = "install YOJET \"" + Path.GetFullPath(pythonPath) + "\" \"" + Path.GetFullPath(serverScript) + "\" -c default";
            Process command = new Process();
            logWindow.AppendText("Installing YOJET as a Window's service\n");
            logWindow.AppendText("Argument is\n" + arguments + "\n");
            command.StartInfo.FileName = serviceToolPath;
            command.StartInfo.Arguments = arguments;
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            // runas asks Windows for elevation, which works only with UseShellExecute true.
            // Declining the prompt makes Start throw, and the exception leaves the method.
            command.StartInfo.Verb = "runas";

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            command.WaitForExit();

        }

        public void uninstallWinService()
        {

            // Does not check that the service tool exists first, so a missing tool makes Start
            // throw.
            var arguments = "remove YOJET confirm";
            Process command = new Process();
            logWindow.AppendText("Installing YOJET as a Window's service\n");
            logWindow.AppendText("Argument is\n" + arguments + "\n");
            command.StartInfo.FileName = serviceToolPath;
            command.StartInfo.Arguments = arguments;
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.StartInfo.Verb = "runas";

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            command.WaitForExit();
        }

        public void controlWinService(string action)
        {
            // Callers pass start or stop. Each call shows an elevation prompt and blocks until the
            // tool exits.
            var arguments = action + " YOJET";
            Process command = new Process();
            logWindow.AppendText("Installing YOJET as a Window's service\n");
            logWindow.AppendText("Argument is\n" + arguments + "\n");
            command.StartInfo.FileName = serviceToolPath;
            command.StartInfo.Arguments = arguments;
            command.StartInfo.UseShellExecute = true;
            command.StartInfo.RedirectStandardOutput = false;
            command.StartInfo.Verb = "runas";

            command.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            command.StartInfo.CreateNoWindow = true;

            command.Start();
            command.WaitForExit();
        }


        private void labelPort_Click(object sender, EventArgs e)
        {

        }

        public void doStartServer()
        {
            // When the service exists it is started instead, no child process is launched, and
            // procId stays as it was.
            if (isInstalledAsService())
            {
                controlWinService("start");
                return;
            }

            var extraArguments = "";
            if (useGPU.Checked)
            {
                extraArguments = extraArguments + " -g";
            }

            if (fldModel.Text != "Default")
            {
                extraArguments = extraArguments + " -m " + Convert.ToString(fldModel.SelectedValue);
            }

            // The same Process object is reused for every start. Its window options come from
            // isHidden_CheckedChanged, and each Start launches a new process.
            pProcess.StartInfo.FileName = pythonPath;
            pProcess.StartInfo.Arguments = serverScript + " -c default";
            pProcess.StartInfo.UseShellExecute = true;
            pProcess.StartInfo.RedirectStandardOutput = false;
            pProcess.Start();
            // Recording the ID lets stopServer kill this process instead of asking the server to
            // shut down.
            procId = pProcess.Id;

            logWindow.AppendText(string.Format("Process ID is: {0}\n", procId));

        }
        public void doStartServerHidden()
        {
            if (isInstalledAsService())
            {
                controlWinService("start");
                return;
            }

            var extraArguments = "";
            if (useGPU.Checked)
            {
                extraArguments = extraArguments + " -g";
            }

            if (fldModel.Text != "Default")
            {
                extraArguments = extraArguments + " -m " + Convert.ToString(fldModel.SelectedValue);
            }

            pProcess.StartInfo.FileName = pythonPath;
            // The port and the optional -g and -m flags are passed to the server script, e.g.
            // "pys/yojetServer.py -p 14341 -g".
            pProcess.StartInfo.Arguments = string.Format("{0} -p {1}{2}", serverScript, fldPort.Value, extraArguments);
            pProcess.StartInfo.UseShellExecute = true;
            pProcess.StartInfo.RedirectStandardOutput = false;

            pProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // CreateNoWindow has no effect while UseShellExecute is true, so the Hidden window
            // style is what keeps the console out of sight.
            pProcess.StartInfo.CreateNoWindow = true;
            pProcess.Start();
            procId = pProcess.Id;

            logWindow.AppendText(string.Format("Process ID is: {0}\n", procId));

        }

        public async Task startServer()
        {
            logWindow.AppendText("Starting server\n");
            // Saves first so config.json matches the controls before anything is launched. A
            // failed save is only logged.
            saveConfig();
            // This blocking pip check runs on every start, before the status check.
            if (!isServerInstalled())
            {
                logWindow.AppendText("Server is not initialized!\n");
                DialogResult dialogResult = MessageBox.Show("YOJET Server is not yet initialized?\nThe server can not be started unless you initialize YOJET!\nDo you want to initialize YOJET Server now?", "Initialize YOJET Server?", MessageBoxButtons.YesNo);
                // Yes runs the installer and goes on without checking the requirements again. No
                // stops the start.
                if (dialogResult == DialogResult.Yes)
                {
                    initializeYojet();
                } else if (dialogResult == DialogResult.No)
                {
                    logWindow.AppendText("Can not start the server!\n");
                    return;
                }
            }

            // If anything already answers /status at this port, no second server is launched,
            // whether it is a child process, the service or another program.
            if (await CheckServerStatus())
            {
                logWindow.AppendText("Server already started!");
                return;
            }

            // Both launchers hand off to the service first when it is installed.
            if (isHidden.Checked)
            {
                doStartServerHidden();
            }
            else
            {
                doStartServer();
            }
        }

        private void startServer_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Running app");
            logWindow.AppendText("Running app\n");
            // The task is not awaited, so exceptions thrown inside startServer, such as from
            // Process.Start, stay in the task and never reach this handler.
            startServer();
        }

        public async Task stopServer()
        {
            if (isInstalledAsService())
            {
                controlWinService("stop");
                return;
            }

            logWindow.AppendText(string.Format("Killing process: {0}\n", procId));
            // A procId of 0 means this app has no server process of its own to kill (none was
            // launched, or it was killed). The running server is asked to shut itself down over
            // HTTP instead.
            if (procId == 0)
            {
                try
                {
                    // Any failure, including a server that is not running, is ignored; the status
                    // check below shows the outcome.
                    await client.GetStringAsync(string.Format("http://127.0.0.1:{0}/shutdown", fldPort.Value));
                }
                catch
                {
                    // do nothing
                }
            }
            else
            {
                try
                {
                    // Ends only the launched process. Resetting procId makes a later stop use the
                    // HTTP path, and a failed Kill leaves procId unchanged.
                    pProcess.Kill();
                    procId = 0;
                }
                catch
                {
                    logWindow.AppendText(string.Format("Failed to kill the process process: {0}\n", procId));
                }
            }

            // Not awaited, so stopServer returns before the status label is updated.
            CheckServerStatus();
        }

        private void stopServer_Click(object sender, EventArgs e)
        {
            stopServer();
        }

        private void checkStatus_Click(object sender, EventArgs e)
        {
            CheckServerStatus();
        }

        private void useGPU_CheckedChanged(object sender, EventArgs e)
        {
            // Runs the blocking pip torch check every time the box becomes checked, including when
            // readConfig loads useGpu true.
            if (useGPU.Checked == true)
            {
                if (isGPUReady() == false)
                {
                    DialogResult dialogResult = MessageBox.Show("CUDA is not ready on your YOJET server.\nDo you want to install CUDA?", "Install CUDA?", MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        logWindow.AppendText("Installing CUDA\n");
                        installCuda();
                    } else if (dialogResult == DialogResult.No)
                    {
                        // Unchecking raises this handler again with Checked false, and that call
                        // does nothing. Choosing Yes leaves the box checked whatever the install
                        // did.
                        useGPU.Checked = false;
                    }
                }
            }
        }

        private void isHidden_CheckedChanged(object sender, EventArgs e)
        {
            // Changes the shared start info that doStartServer uses. doStartServerHidden sets its
            // own hidden options anyway.
            if (isHidden.Checked == true)
            {
                pProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pProcess.StartInfo.CreateNoWindow = true;
            }
            else
            {
                pProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                pProcess.StartInfo.CreateNoWindow = false;
            }
        }

        private void startServiceOnAppOpen_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            // saveConfig logs its own failures, so only success is logged here.
            if (saveConfig())
            {
                logWindow.AppendText("Config saved!");
            }
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            // Minimizing takes the window off the screen and leaves only the tray icon. A left
            // click on the icon reverses this.
            if (WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                notifyIcon.Visible = true;
                notifyIcon.ShowBalloonTip(1000); // Show the balloon tip for at least 1000 milliseconds.
            }
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.Show();
                this.WindowState = FormWindowState.Normal;
                notifyIcon.Visible = false;
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Shown at the cursor position by hand, because contextMenu is not attached to
                // notifyIcon.
                this.contextMenu.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// Waits one second after the pointer leaves the menu. If it came back in that time the
        /// flag is true again and the menu stays open; otherwise the menu is hidden. Each leave
        /// starts its own timer, so several can be pending.
        /// </summary>
        private async Task timedCloseContextMenu()
        {
            await Task.Delay(1000);
            if (sysTrayContextMenuMouseEnter)
            {
                logWindow.AppendText("is not hovering the menu");
                return;
            }
            contextMenu.Hide();
        }

        private void contextMenu_MouseLeave(object sender, EventArgs e)
        {
            sysTrayContextMenuMouseEnter = false;
            // Not awaited, so the handler returns at once and the delayed check runs later on the
            // UI thread.
            timedCloseContextMenu();
        }

        public void exitApps()
        {
            // Disposing the icon first takes it out of the tray at once. Exiting does not stop a
            // server child process or the service.
            notifyIcon.Dispose();
            Application.Exit();
        }

        private void exitAppsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            exitApps();
        }

        private void startServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.startServer();
        }

        private void stopServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            stopServer();
        }

        private void contextMenu_MouseEnter(object sender, EventArgs e)
        {
            sysTrayContextMenuMouseEnter = true;
        }

        private static bool IsInstalled()
        {
            using (ServiceController controller =
                new ServiceController("YourServiceName"))
            {
                try
                {
                    ServiceControllerStatus status = controller.Status;
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        private static bool IsRunning()
        {
            using (ServiceController controller =
                new ServiceController("YourServiceName"))
            {
                if (!IsInstalled()) return false;
                return (controller.Status == ServiceControllerStatus.Running);
            }
        }

        private static AssemblyInstaller GetInstaller()
        {
            string[] args = new string[] {Path.GetFullPath(serverScript) };
            var asmi = new AssemblyInstaller(Path.GetFullPath("Python\\python.exe"), args );
            asmi.UseNewContext = true;
            return asmi;
        }

        private static void InstallService()
        {
            if (IsInstalled()) return;

            try
            {
                using (AssemblyInstaller installer = GetInstaller())
                {
                    IDictionary state = new Hashtable();
                    try
                    {
                        installer.Install(state);
                        installer.Commit(state);
                    }
                    catch
                    {
                        try
                        {
                            installer.Rollback(state);
                        }
                        catch { }
                        throw;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private static void UninstallService()
        {
            if (!IsInstalled()) return;
            try
            {
                using (AssemblyInstaller installer = GetInstaller())
                {
                    IDictionary state = new Hashtable();
                    try
                    {
                        installer.Uninstall(state);
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private static void StartService()
        {
            if (!IsInstalled()) return;

            using (ServiceController controller =
                new ServiceController("YourServiceName"))
            {
                try
                {
                    if (controller.Status != ServiceControllerStatus.Running)
                    {
                        controller.Start();
                        controller.WaitForStatus(ServiceControllerStatus.Running,
                            TimeSpan.FromSeconds(10));
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        private static void StopService()
        {
            if (!IsInstalled()) return;

            using (ServiceController controller =
                new ServiceController("YourServiceName"))
            {
                try
                {
                    if (controller.Status != ServiceControllerStatus.Stopped)
                    {
                        controller.Stop();
                        controller.WaitForStatus(ServiceControllerStatus.Stopped,
                            TimeSpan.FromSeconds(10));
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        private void checkInstallService_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void copyrightLabel_Click(object sender, EventArgs e)
        {
            // The dialog is modal to this form, and the using block disposes it after it closes.
            using (AboutBox thisAboutBox = new AboutBox())
            {
                thisAboutBox.ShowDialog(this);
            }
        }

        private void homepageUrl_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://solsanex.example/");
        }

        private void btnOpenUrl_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(string.Format("http://127.0.0.1:{0}/", fldPort.Value));
        }

        private void logWindow_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Links that the rich text box detects in the log are handed to the shell, which opens
            // them with the default handler.
            System.Diagnostics.Process.Start(e.LinkText);
        }

        /// <summary>
        /// Runs on every selection change, including the ones made by binding and by readConfig. If
        /// a ct2 model needs CTranslate2 and the user declines to install it, the model install
        /// prompt is skipped too.
        /// </summary>
        private void fldModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            var modelName = Convert.ToString(fldModel.SelectedValue);

            if (modelName.Contains("-ct2-"))
            {
                logWindow.AppendText("Selected model is CT2\n");

                if (isCT2Ready())
                {
                    logWindow.AppendText("CT2 is ready\n");
                }
                else {
                    DialogResult dialogResult = MessageBox.Show("This model need CTranslate2.\nCTranslate2 is not yet installed on YOJET!\nDo you want to install it now?", "Install CTranslate2?", MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.No)
                    {
                        return;
                    }
                    // After installing, it goes on to the model check below.
                    installCT2();
                }
            }


            // [, Default] is how Convert.ToString renders the whole KeyValuePair of the Default
            // entry, which SelectedValue can hold while no ValueMember applies. That value and the
            // empty key both skip the install prompt.
            if (!isModelInstalled(modelName) && modelName != "" && modelName != "[, Default]")
            {
                DialogResult dialogResult = MessageBox.Show("The model " + modelName + " is not yet installed.\nDo you want to install it now?", "Install Model?", MessageBoxButtons.YesNo);
                if (dialogResult == DialogResult.No)
                {
                    return;
                }
                installModel(modelName);
            }
        }

        private void runAsService_CheckedChanged(object sender, EventArgs e)
        {
            // Returns at once while evalServiceMode is updating the box.
            if (disableEvts) return;
            // Checking installs the service and unchecking removes it, each after an elevation
            // prompt. The box and the hide option then follow the chosen state whatever the tool
            // did.
            if (runAsService.Checked)
            {
                installWinService();
                evalServiceMode(true);
            }
            else
            {
                uninstallWinService();
                evalServiceMode(false);
            }
        }
    }
}
