using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Xunit;

namespace MimeLor.Tests
{
    /// <summary>
    /// Drives the form as a user does, on a Root store and Firefox profiles of its own: Mono keeps
    /// the store under XDG_CONFIG_HOME, fixed at the first store access.
    /// </summary>
    public class FrmPrincipalTests : IDisposable
    {
        /// <summary>
        /// Static so the folder is fixed once, before any store access, and shared by every test;
        /// the Guid keeps separate runs apart.
        /// </summary>
        private static readonly string configFolder = Path.Combine(Path.GetTempPath(), "MimeLor.Tests." + Guid.NewGuid());
        private readonly string firefoxFolder = Path.Combine(configFolder, "mozilla", "firefox");
        private frmPrincipal form;

        static FrmPrincipalTests()
        {
            // Set here so it is in place before the first store access in any instance.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
        }

        public FrmPrincipalTests()
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            // xUnit builds a new instance per test, so each test starts with an empty Root store.
            store.RemoveRange(new X509Certificate2Collection(store.Certificates));
            store.Close();
            if (Directory.Exists(firefoxFolder))
            {
                // With no folder there is no profiles.ini, which QueryCertificate treats as
                // installed.
                Directory.Delete(firefoxFolder, true);
            }
        }

        public void Dispose()
        {
            // Null in tests that never call ShowForm.
            if (form != null)
            {
                form.Close();
            }
        }

        [Fact]
        public void Start_ShowsNaoInstalado_AndSairExits()
        {
            WriteProfiles("a");
            bool naoInstalado = false;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Stopped first so the tick runs once, even while the click's message boxes pump
                // messages.
                timer.Stop();
                Form started = Application.OpenForms[0];
                naoInstalado = IsShown(started, "lblNAOINSTALADO") && !IsShown(started, "lblINSTALADO");
                Click(started, "btSAIR");
            };
            timer.Start();

            // Main blocks in Application.Run until btSAIR ends the loop, so the flag is set before
            // the asserts.
            typeof(frmPrincipal).Assembly.EntryPoint.Invoke(null, null);

            timer.Dispose();
            Assert.True(naoInstalado);
            // An empty list shows the form closed rather than hid.
            Assert.Empty(Application.OpenForms);
        }

        [Fact]
        public void Status_IsNaoInstalado_WithTheRootStoreAlone()
        {
            WriteProfiles("a");
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(new X509Certificate2(Properties.Resources.starti));
            store.Close();

            ShowForm();

            Assert.True(IsShown(form, "lblNAOINSTALADO"));
            Assert.False(IsShown(form, "lblINSTALADO"));
        }

        [Fact]
        public void Instalar_PutsItIntoBothStores_AndRemover_TakesItOut()
        {
            List<string> profiles = WriteProfiles("a", "b");
            ShowForm();

            Click(form, "btINSTALAR");

            Assert.True(InRootStore());
            // The nickname must be listed with trust flags exactly C,,.
            Assert.All(profiles, profile => Assert.Matches(@"starti\s+C,,", Certutil(profile)));
            Assert.True(IsShown(form, "lblINSTALADO"));
            Assert.False(IsShown(form, "lblNAOINSTALADO"));

            Click(form, "btREMOVER");

            Assert.False(InRootStore());
            Assert.All(profiles, profile => Assert.DoesNotContain("starti", Certutil(profile)));
            Assert.True(IsShown(form, "lblNAOINSTALADO"));
            Assert.False(IsShown(form, "lblINSTALADO"));
        }

        [Fact]
        public void Instalar_WithAStoreThatCannotBeWritten_ShowsAMessage_AndLeavesNaoInstalado()
        {
            List<string> profiles = WriteProfiles("a", "blocked");
            // A file where the profile's folder should be can't be written, even by root.
            Directory.Delete(profiles[1]);
            File.WriteAllText(profiles[1], "");
            // Nor can a folder where the Root store's file for the certificate should be.
            string storeFile = BlockRootStore();
            ShowForm();

            try
            {
                // One message box, and a failure leaves neither the Root store nor the writable
                // profile holding the certificate.
                Assert.Equal(1, Click(form, "btINSTALAR"));

                Assert.False(InRootStore());
                Assert.DoesNotContain("starti", Certutil(profiles[0]));
                Assert.True(IsShown(form, "lblNAOINSTALADO"));
            }
            finally
            {
                // A leftover folder would block Root store writes in later tests, which share
                // configFolder.
                Directory.Delete(storeFile);
            }

            // The Root store takes it now, but the blocked profile still fails, so the status
            // stays NAOINSTALADO.
            Assert.Equal(1, Click(form, "btINSTALAR"));

            Assert.True(InRootStore());
            Assert.True(IsShown(form, "lblNAOINSTALADO"));
            Assert.False(IsShown(form, "lblINSTALADO"));
            using (FirefoxCertificate firefox = new FirefoxCertificate())
            {
                Assert.False(firefox.InstallCertificate());
            }
        }

        [Fact]
        public void Closing_DeletesTheHelpersCertificateFile()
        {
            string[] before = Directory.GetFiles(Path.GetTempPath());
            ShowForm();
            List<string> made = Directory.GetFiles(Path.GetTempPath()).Except(before).ToList();

            form.Close();

            // Without this, Assert.All would pass on an empty list.
            Assert.NotEmpty(made);
            Assert.All(made, file => Assert.False(File.Exists(file)));
        }

        [Fact]
        public void QueryCertificate_NeedsEveryProfile_AndIsTrueWithoutProfilesIni()
        {
            using (FirefoxCertificate firefox = new FirefoxCertificate())
            {
                Assert.True(firefox.QueryCertificate());

                WriteProfiles("a");
                Assert.True(firefox.InstallCertificate());
                // Profile b lacks the certificate, so the query fails until every profile has it.
                WriteProfiles("a", "b");

                Assert.False(firefox.QueryCertificate());
            }
        }

        private void ShowForm()
        {
            form = new frmPrincipal();
            form.Show();
        }

        /// <summary>
        /// Writes profiles.ini with one relative Path= line per folder, makes the folders and
        /// returns their full paths.
        /// </summary>
        private List<string> WriteProfiles(params string[] folders)
        {
            Directory.CreateDirectory(firefoxFolder);
            // Each entry spans two lines: ("a", "b") gives "[Profile0]\nPath=a" and
            // "[Profile1]\nPath=b".
            File.WriteAllLines(Path.Combine(firefoxFolder, "profiles.ini"), folders.Select((folder, i) => "[Profile" + i + "]\nPath=" + folder));
            List<string> profiles = folders.Select(folder => Path.Combine(firefoxFolder, folder)).ToList();
            profiles.ForEach(profile => Directory.CreateDirectory(profile));
            return profiles;
        }

        /// <summary>
        /// Adds the certificate to the Root store and takes it out again, then puts a folder where
        /// the store wrote its file; returns that folder.
        /// </summary>
        private static string BlockRootStore()
        {
            X509Certificate2 certificate = new X509Certificate2(Properties.Resources.starti);
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            // The store was emptied in the constructor, so the only file is the one just added.
            string storeFile = Directory.GetFiles(Path.Combine(configFolder, ".mono", "certs", "Trust")).Single();
            store.Remove(certificate);
            store.Close();
            // A folder at that path makes the next write of this certificate fail.
            Directory.CreateDirectory(storeFile);
            return storeFile;
        }

        /// <summary>
        /// Presses a button and closes the message boxes it shows; returns how many it showed.
        /// </summary>
        private static int Click(Form owner, string button)
        {
            int shown = 0;
            // Message boxes run their own loop, which still fires Tick on this thread, so every
            // box is closed and counted.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Copied first, since closing a form changes OpenForms.
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(open => open != owner).ToList())
                    {
                        other.Close();
                        shown++;
                    }
                };
                timer.Start();
                ((Button)owner.Controls.Find(button, true)[0]).PerformClick();
            }
            return shown;
        }

        private static bool IsShown(Form owner, string label)
        {
            // Throws if no control has that name.
            return owner.Controls.Find(label, true)[0].Visible;
        }

        private static bool InRootStore()
        {
            string serialNumber = new X509Certificate2(Properties.Resources.starti).SerialNumber;
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            bool found = store.Certificates.Cast<X509Certificate2>().Any(cert => cert.SerialNumber == serialNumber);
            store.Close();
            return found;
        }

        /// <summary>
        /// Lists a profile's certificates with their trust flags.
        /// </summary>
        private static string Certutil(string profile)
        {
            // The sql: prefix selects the SQLite database; certutil must be on PATH.
            ProcessStartInfo startInfo = new ProcessStartInfo("certutil", "-L -d \"sql:" + profile + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(startInfo))
            {
                // Read before waiting, or a full pipe would block the process forever.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
