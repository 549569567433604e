/*
 * Calls MainForm's installers for models, CT2 and the Windows service directly, then checks the
 * form's own readiness checks, the files that appear in the sandbox and the log text. Service
 * start and stop run asynchronously, so those steps wait with Pump. The status label only changes
 * after the checkStatus button is clicked.
 */
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using static ServerManager.Tests.Sandbox;

namespace ServerManager.Tests
{
    public class ModelServiceTests
    {
        [Fact]
        public void InstallModelDownloadsItsUrlAndDefaultTheDefaultModel()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                Assert.False(form.isModelInstalled("sugoi-fairseq-3.3"));
                form.installModel("sugoi-fairseq-3.3");
                Assert.True(form.isModelInstalled("sugoi-fairseq-3.3"));
                // The model's weights land under models/<name>/japaneseModel.
                Assert.True(File.Exists("models/sugoi-fairseq-3.3/japaneseModel/big.pretrain.pt"));

                // This model has no download: nothing gets installed, and the failure is logged
                // instead of thrown.
                form.installModel("jpara-fairseq-3.0-ja_en");
                Assert.False(form.isModelInstalled("jpara-fairseq-3.0-ja_en"));
                // Shows that the failed install did not install the default model as a side
                // effect.
                Assert.False(form.isModelInstalled("sugoi-fairseq-levi"));
                Assert.Contains("No download for the model jpara-fairseq-3.0-ja_en\n", Log(form));

                // An empty name falls back to sugoi-fairseq-levi, which the previous assert showed
                // was still absent.
                form.installModel("");
                Assert.True(form.isModelInstalled("sugoi-fairseq-levi"));
            }
        }

        [Fact]
        public void InstallCT2MakesItReadyAndPatchesIt()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                Assert.False(form.isCT2Ready());
                // Installing CT2 also patches it, and the log reports the patch.
                form.installCT2();
                Assert.True(form.isCT2Ready());
                Assert.Contains("CT2 is successfully patched!", Log(form));
            }
        }

        [Fact]
        public void CT2ModelIsConvertedFromItsFairseqTwin()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                // Installing the CT2 model first installs its fairseq twin and converts it,
                // producing model.bin and the sentencepiece model.
                form.installModel("sugoi-ct2-levi");
                Assert.True(form.isModelInstalled("sugoi-fairseq-levi"));
                Assert.True(form.isModelInstalled("sugoi-ct2-levi"));
                Assert.True(File.Exists("models/sugoi-ct2-levi/model.bin"));
                Assert.True(File.Exists("models/sugoi-ct2-levi/sp_model/spm.ja.nopretok.model"));
            }
        }

        [Fact]
        public void ChoosingAnInstalledModelIsSaved()
        {
            using (var box = new Sandbox())
            {
                var form = box.Form();
                // The model must be installed before the combo box can select it.
                form.installModel("sugoi-fairseq-3.3");
                Get<ComboBox>(form, "fldModel").SelectedValue = "sugoi-fairseq-3.3";
                Get<Button>(form, "btnSaveConfig").PerformClick();
                Assert.Equal("sugoi-fairseq-3.3", (string)JObject.Parse(File.ReadAllText("config.json"))["model"]);
            }
        }

        [Fact]
        public void ServiceIsInstalledStartedStoppedAndRemoved()
        {
            using (var box = new Sandbox())
            {
                // Written before Form() so the window loads this free port.
                var port = box.Config();
                var form = box.Form();
                // The server has to be installed before a service can run it.
                form.initializeYojet();
                var runAsService = Get<CheckBox>(form, "runAsService");
                // Just checking the box installs the service, with no button click.
                runAsService.Checked = true;
                Assert.True(form.isInstalledAsService());
                Assert.False(Get<CheckBox>(form, "isHidden").Enabled);

                Get<Button>(form, "btnStartServer").PerformClick();
                // The service starts asynchronously: wait for the port to answer, then for the pid
                // file.
                Pump(() => Answers(port));
                Assert.True(File.Exists("service/YOJET.pid"));
                Get<Button>(form, "checkStatus").PerformClick();
                Pump(() => Status(form) == "Connected");

                Get<Button>(form, "btnStopServer").PerformClick();
                Pump(() => !Answers(port));
                Get<Button>(form, "checkStatus").PerformClick();
                Pump(() => Status(form) == "Disconnected");

                // Unchecking removes the service and re-enables the hide-console option.
                runAsService.Checked = false;
                Assert.False(form.isInstalledAsService());
                Assert.True(Get<CheckBox>(form, "isHidden").Enabled);
            }
        }
    }
}
