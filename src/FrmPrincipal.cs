using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace MimeLor
{
    public partial class frmPrincipal : Form
    {
        private FirefoxCertificate firefoxCertificate;

        public frmPrincipal()
        {
            InitializeComponent();
            firefoxCertificate = new FirefoxCertificate();
        }

        /// <summary>
        /// Returns whether the bundled certificate is in the current user's Root store, and sets
        /// the status labels from that result.
        /// </summary>
        private Boolean verifica_CERT()
        {
            X509Certificate2 certificadoMITEVEX = new X509Certificate2(Properties.Resources.starti);

            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            Boolean certInstallado = false;
            foreach (X509Certificate2 obj in store.Certificates)
            {
                // Presence is decided by serial number alone, so any root in the user's store with
                // the same serial counts as installed.
                if (obj.SerialNumber == certificadoMITEVEX.SerialNumber)
                {
                    certInstallado = true;
                }
            }

            if (certInstallado == true)
            {
                store.Close();
                lblINSTALADO.Visible = true;
                lblNAOINSTALADO.Visible = false;

                return true;
            }
            else
            {
                store.Close();
                lblINSTALADO.Visible = false;
                lblNAOINSTALADO.Visible = true;

                return false;
            }
        }

        /// <summary>
        /// Adds the bundled certificate to the current user's Root store unless one with the same
        /// serial number is already there.
        /// </summary>
        private void install_CERT()
        {
            X509Certificate2 certificadoMITEVEX = new X509Certificate2(Properties.Resources.starti);
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);

            Boolean estaInstalado = false;

            foreach (X509Certificate2 obj in store.Certificates)
            {
                if (obj.SerialNumber == certificadoMITEVEX.SerialNumber)
                {
                    estaInstalado = true;
                }
            }
            if (!estaInstalado)
            {
                try
                {
                    store.Add(certificadoMITEVEX);
                }
                catch (Exception)
                {
                    // On failure the labels are refreshed to show the store's actual state.
                    verifica_CERT();
                }
            }
            store.Close();
        }

        /// <summary>
        /// Removes the bundled certificate from the current user's Root store.
        /// </summary>
        private void remove_CERT()
        {
            X509Certificate2 certificadoMITEVEX = new X509Certificate2(Properties.Resources.starti);
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);

            foreach (X509Certificate2 obj in new X509Certificate2Collection(store.Certificates))
            {
                if (obj.SerialNumber == certificadoMITEVEX.SerialNumber)
                {
                    try
                    {
                        store.Remove(certificadoMITEVEX);
                    }
                    catch (Exception) 
                    {
                        verifica_CERT();
                    }
                }
            }
            store.Close();
        }

        private void isCertificateInstalled()
        {
            bool windowsCert = verifica_CERT();
            bool firefoxCert = firefoxCertificate.QueryCertificate();

            // Runs after verifica_CERT has set the labels from the Windows store alone, so this
            // overrides them and "Instalado" shows only when both Windows and Firefox have the
            // certificate.
            lblINSTALADO.Visible = windowsCert && firefoxCert;
            lblNAOINSTALADO.Visible = !(windowsCert && firefoxCert);
        }

        private void btSAIR_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void btINSTALAR_Click(object sender, EventArgs e)
        {
            bool windowsInstalled = verifica_CERT();
            bool firefoxInstalled = firefoxCertificate.QueryCertificate();

            if (!windowsInstalled || !firefoxInstalled)
            {
                bool windowsOk = true;
                bool firefoxOk = true;

                if (!windowsInstalled)
                {
                    install_CERT();
                    windowsOk = verifica_CERT();
                }

                // Firefox is only touched once the Windows store holds the certificate.
                if (windowsOk && !firefoxInstalled)
                {
                    firefoxOk = firefoxCertificate.InstallCertificate();
                }

                if (windowsOk && firefoxOk)
                {
                    MessageBox.Show("Certificado instalado com sucesso.", "MITEVEX-Firewall - Certificado", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Ocorreu um erro durante a instalação do certificado.", "MITEVEX-Firewall - Certificado", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Certificado já instalado.", "MITEVEX-Firewall - Certificado", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Refreshes the labels from both stores, whatever the outcome above.
            isCertificateInstalled();
        }

        private void frmPrincipal_Load(object sender, EventArgs e)
        {
            isCertificateInstalled();
        }

        private void btREMOVER_Click(object sender, EventArgs e)
        {
            bool windowsInstalled = verifica_CERT();
            bool firefoxInstalled = firefoxCertificate.QueryCertificate();

            if (windowsInstalled || firefoxInstalled)
            {
                bool windowsStillInstalled = false;

                if (windowsInstalled)
                {
                    remove_CERT();
                    // verifica_CERT returns true while the certificate is still present, so the
                    // Firefox removal and the success message run only when the Windows removal
                    // took effect.
                    windowsStillInstalled = verifica_CERT();
                }

                if (!windowsStillInstalled && firefoxInstalled)
                {
                    firefoxCertificate.RemoveCertificate();
                }

                if (!windowsStillInstalled)
                {
                    MessageBox.Show("Certificado removido com sucesso.", "MITEVEX-Firewall - Certificado", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Certificado não instalado.", "MITEVEX-Firewall - Certificado", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            isCertificateInstalled();
        }

        private void frmPrincipal_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the Firefox helper when the form closes.
            firefoxCertificate.Dispose();
        }
    }
}
