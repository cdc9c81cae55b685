/*
 * A modal WPF dialog for export settings: the decimal separator, the column separator, the string
 * delimiter and the time format. The constructor fills the labels from resources and the input
 * fields from the current application settings. OK writes the fields back to the settings only
 * when the dialog result is true. When the Windows time format is not selected, the custom format
 * string must first pass a test in which the current time is formatted with it and then parsed
 * back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using USBMehrfachAusleseSoftware.Properties;

namespace USBMehrfachAusleseSoftware {
	/// <summary>
	/// Präsentiert die Exportelemente für der Einstellungen den der Export
	/// </summary>
	public partial class wpfExportEinstellungen : Window {
        public wpfExportEinstellungen() {
			this.InitializeComponent();
            // Insert code required on object creation below this point.
            this.lsExportEinstellungen.Content = Properties.Resources.ExportEinstellungen;
            this.lsDezimalPunktZeichen.Content = Properties.Resources.ExportDezimalTrennZeichen;
            this.lsSpaltenTrennZeichen.Content = Properties.Resources.ExportSpaltenTrennZeichen;
            this.lsZeichenKettenTrennZeichen.Content = Properties.Resources.ExportZeichenKettenTrennZeichen;
            this.lsZeitStringFormatierung.Content = Properties.Resources.ExportZeitFormat;
            this.cbVerwendeWindowsZeitFormat.Content = Properties.Resources.ExportVerwendeWindowsZeitFormat;

            this.tbDezimalPunktZeichen.Text = Properties.Settings.Default.settingExportDezimalTrennZeichen;
            this.tbSpaltenTrennZeichen.Text = Properties.Settings.Default.settingExportSpaltenTrennZeichen;
            this.tbZeichenKettenTrennZeichen.Text = Properties.Settings.Default.settingExportZeichenTrennZeichen;
            this.cbVerwendeWindowsZeitFormat.IsChecked = Properties.Settings.Default.settingExportZeitFormatWindowsOADate;
            // The custom format box is editable only when the Windows time format is off.
            this.tbZeitStringFormatierung.IsEnabled = !this.cbVerwendeWindowsZeitFormat.IsChecked.Value;
            this.tbZeitStringFormatierung.Text = Properties.Settings.Default.settingExportZeitFormat;

            this.btnAbbrechen.Content = Properties.Resources.btnAbbrechen;
            this.btnOK.Content = Properties.Resources.btnOK;
        }

        /// <summary>
        /// This reads the current check state rather than assuming it is checked, so the box's
        /// enabled state follows whatever the state is now.
        /// </summary>
        private void cbVerwendeWindowsZeitFormat_Checked(object sender, RoutedEventArgs e) {
            this.tbZeitStringFormatierung.IsEnabled = !this.cbVerwendeWindowsZeitFormat.IsChecked.Value;
        }

        /// <summary>
        /// Setting DialogResult closes the dialog, and the settings stay unchanged.
        /// </summary>
        private void btnAbbrechen_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {

            #region Zeitformat anpassen und Dialog beenden
            // The custom format is only checked when the Windows time format is not used.
            if (this.cbVerwendeWindowsZeitFormat.IsChecked.Value == false) {
                #region entweder bei (false == cbVerwendeWindowsZeitFormat.IsChecked.Value) oder nicht
                DateTime dtUTCNow = DateTime.UtcNow;
                string strDateTimeAusgabeFormat = "";
                try {
                    // The current UTC time is formatted with the user's format string. "HH:mm",
                    // for example, gives text such as "14:05", which the general parse accepts.
                    strDateTimeAusgabeFormat = dtUTCNow.ToString(this.tbZeitStringFormatierung.Text);
                }
                catch (FormatException) {
                    // ungültiges Zeitformat: der leere Text besteht die Prüfung unten nicht und die Meldung kommt
                }
                DateTime dtNewDateTimeTest;
                // auch kompakte eigene Formate (z. B. nur Ziffern) gelten, wenn ihre Ausgabe mit demselben Format wieder lesbar ist
                if (DateTime.TryParse(strDateTimeAusgabeFormat, out dtNewDateTimeTest ) || DateTime.TryParseExact(strDateTimeAusgabeFormat, this.tbZeitStringFormatierung.Text, null, System.Globalization.DateTimeStyles.None, out dtNewDateTimeTest)) {
                    #region gültige Zeichen im Zeitstringformat
                    this.DialogResult = true;
                    #endregion                    
                }
                else {
                    #region kritische Zeichen im Zeitstringformat
                    string strMeldungTitel = Properties.Resources.UngültigeEingabe;
                    string strMeldungText = Properties.Resources.ExportFehlerZeitStringUngültig;
                    System.Windows.MessageBox.Show(strMeldungText, strMeldungTitel);
                    // An invalid format also closes the dialog with false, after the message, so
                    // none of the fields are stored.
                    this.DialogResult = false;
                    #endregion
                }
                #endregion
            }
            else {
                #region weil (true == cbVerwendeWindowsZeitFormat.IsChecked.Value)
                this.DialogResult = true;
                #endregion
            }

            if (this.DialogResult == true && this.DialogResult != null) {
                // The fields are written into the in-memory settings only after acceptance. The
                // separators themselves are not checked.
                Properties.Settings.Default.settingExportDezimalTrennZeichen = this.tbDezimalPunktZeichen.Text;
                Properties.Settings.Default.settingExportSpaltenTrennZeichen = this.tbSpaltenTrennZeichen.Text;
                Properties.Settings.Default.settingExportZeichenTrennZeichen = this.tbZeichenKettenTrennZeichen.Text;
                Properties.Settings.Default.settingExportZeitFormatWindowsOADate = this.cbVerwendeWindowsZeitFormat.IsChecked.Value;
                Properties.Settings.Default.settingExportZeitFormat = this.tbZeitStringFormatierung.Text;
            }
            #endregion

        }
    }
}
