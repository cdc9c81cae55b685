/*
 * Modal WPF dialog that asks for a target folder and a comment for a new recording. The
 * constructor sets the localized texts and prefills the folder box from the last save folder
 * setting. The browse button opens a WinForms folder picker. OK checks the typed path, creates it
 * if allowed, and only then stores folder and comment for the two properties. Until OK succeeds,
 * both properties return empty strings.
 */
using System.IO;
using System.Windows;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Fragt das Verzeichnis und den Kommentar einer neuen Aufzeichnung ab
    /// </summary>
    public partial class wpfFileOpenDialog : Window
    {
        /// <summary>
        /// Set by the caller; controls both the picker's new-folder button and whether OK may
        /// create a missing folder.
        /// </summary>
        private bool privbOrdnerErstellen;

        private string privstrGewähltesVerzeichnis = "";

        private string privstrKommentar = "";

        /// <summary>
        /// Verzeichnisauswahl
        /// </summary>
        /// <param name="inbOrdnerErstellen">true: ein fehlendes Verzeichnis wird angelegt (neuer Ordner erlaubt);
        /// false: nur ein vorhandenes Verzeichnis wird angenommen</param>
        public wpfFileOpenDialog(bool inbOrdnerErstellen)
        {
            InitializeComponent();

            privbOrdnerErstellen = inbOrdnerErstellen;

            Title = Properties.Resources.AufzeichnungSpeichernUnter;
            tbkVerzeichnis.Text = Properties.Resources.BeschreibungOrdnerFürAufzeichnungErstellen;
            tbkKommentar.Text = Properties.Resources.KommentarFürVerzeichnis;

            btnOK.Content = Properties.Resources.btnOK;
            btnAbbrechen.Content = Properties.Resources.btnAbbrechen;

            tbVerzeichnis.Text = Properties.Settings.Default.settingLetztesSpeicherVerzeichnis;
        }

        /// <summary>
        /// Das gewählte Verzeichnis (nach OK)
        /// </summary>
        public string GewähltesVerzeichnis
        {
            get { return privstrGewähltesVerzeichnis; }
        }

        /// <summary>
        /// Kommentar zur Aufzeichnung (nach OK)
        /// </summary>
        public string Kommentar
        {
            get { return privstrKommentar; }
        }

        private void btnDurchsuchen_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                fbd.Description = Title;
                fbd.ShowNewFolderButton = privbOrdnerErstellen;
                // The picker is preset only when the text names an existing folder, so a new or
                // partial path leaves its default start location.
                if (Directory.Exists(tbVerzeichnis.Text))
                {
                    fbd.SelectedPath = tbVerzeichnis.Text;
                }
                if (System.Windows.Forms.DialogResult.OK == fbd.ShowDialog())
                {
                    tbVerzeichnis.Text = fbd.SelectedPath;
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Trimmed so input of only spaces counts as empty; the trimmed path is also the one
            // stored.
            string strVerzeichnis = tbVerzeichnis.Text.Trim();
            if ("" == strVerzeichnis)
            {
                MessageBox.Show(Properties.Resources.KeinVerzeichnisAngegebenBitteGültigesVerzeichnisAngeben, Title);
                return;
            }

            if (!Directory.Exists(strVerzeichnis))
            {
                bool bAngelegt = false;
                // If creation is not allowed, or CreateDirectory throws for any reason, bAngelegt
                // stays false and the invalid-name message is shown.
                if (privbOrdnerErstellen)
                {
                    try
                    {
                        Directory.CreateDirectory(strVerzeichnis);
                        bAngelegt = true;
                    }
                    catch
                    {
                    }
                }
                if (!bAngelegt)
                {
                    MessageBox.Show(Properties.Resources.VerzeichnisNameUngültigBitteGültigesVerzeichnisAngeben, Title);
                    return;
                }
            }

            privstrGewähltesVerzeichnis = strVerzeichnis;
            privstrKommentar = tbKommentar.Text;
            // Set only after both fields are filled; on a modal WPF window this closes it and
            // makes ShowDialog return true. The comment is stored as typed, untrimmed and possibly
            // empty.
            DialogResult = true;
        }
    }
}
