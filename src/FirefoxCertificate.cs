using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace MimeLor
{
    /// <summary>
    /// Checks, installs and removes the bundled certificate in every Firefox profile listed in
    /// profiles.ini, through NSS's certutil.
    /// </summary>
    public class FirefoxCertificate : IDisposable
    {
        private string certificateFile;
        private string nickname;

        public FirefoxCertificate()
        {
            byte[] certificate = Properties.Resources.starti;
            certificateFile = Path.GetTempFileName();
            File.WriteAllBytes(certificateFile, certificate);
            nickname = new X509Certificate2(certificate).GetNameInfo(X509NameType.SimpleName, false);
        }

        /// <summary>
        /// Returns whether every profile holds the certificate, so true where there is no profile.
        /// </summary>
        public bool QueryCertificate()
        {
            foreach (string profile in GetProfiles())
            {
                if (!RunCertutil(profile, "-L"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the certificate as a trusted CA to each profile that lacks it; returns whether
        /// every add succeeded.
        /// </summary>
        public bool InstallCertificate()
        {
            bool installed = true;
            foreach (string profile in GetProfiles())
            {
                if (!RunCertutil(profile, "-L") && !RunCertutil(profile, "-A -t \"C,,\" -i \"" + certificateFile + "\""))
                {
                    installed = false;
                }
            }
            return installed;
        }

        /// <summary>
        /// Deletes the certificate from each profile that holds it.
        /// </summary>
        public void RemoveCertificate()
        {
            foreach (string profile in GetProfiles())
            {
                if (RunCertutil(profile, "-L"))
                {
                    RunCertutil(profile, "-D");
                }
            }
        }

        public void Dispose()
        {
            File.Delete(certificateFile);
        }

        /// <summary>
        /// Returns the folder of each profile named by a Path= line of profiles.ini, relative to
        /// Firefox's folder or absolute.
        /// </summary>
        private List<string> GetProfiles()
        {
            string firefoxFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "mozilla", "firefox");
            string profilesIni = Path.Combine(firefoxFolder, "profiles.ini");
            List<string> profiles = new List<string>();
            if (File.Exists(profilesIni))
            {
                foreach (string line in File.ReadAllLines(profilesIni))
                {
                    if (line.StartsWith("Path="))
                    {
                        profiles.Add(Path.Combine(firefoxFolder, line.Substring("Path=".Length)));
                    }
                }
            }
            return profiles;
        }

        /// <summary>
        /// Runs certutil on a profile's database with the certificate's nickname; returns whether
        /// it exited with 0.
        /// </summary>
        private bool RunCertutil(string profile, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("certutil", arguments + " -d \"sql:" + profile + "\" -n \"" + nickname + "\"");
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
