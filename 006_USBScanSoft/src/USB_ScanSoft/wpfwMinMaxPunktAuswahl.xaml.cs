/*
 * Lets the user tick any of three values (minimum, cursor and maximum, each with its timestamp).
 * It reports the ticks through three boolean properties once OK or Cancel has set DialogResult.
 */
using System;
using System.Windows;
using USBMehrfachAusleseSoftware.Properties;

namespace USBMehrfachAusleseSoftware
{
    public partial class wpfwMinMaxPunktAuswahl : Window
    {
        /// <summary>
        /// Copies of the constructor arguments, used only to build the check box captions.
        /// </summary>
        double dblMinWert;
        DateTime dtMinWertZeit;
        double dblAktWert;
        DateTime dtAktWertZeit;
        double dblMaxWert;
        DateTime dtMaxWertZeit;


        public wpfwMinMaxPunktAuswahl(double indblMinWert, DateTime indtMinWertZeit,
          double indblAktWert, DateTime indtAktWertZeit,
          double indblMaxWert, DateTime indtMaxWertZeit)
        {
            dblMinWert = indblMinWert;
            dtMinWertZeit = indtMinWertZeit;
            dblAktWert = indblAktWert;
            dtAktWertZeit = indtAktWertZeit;
            dblMaxWert = indblMaxWert;
            dtMaxWertZeit = indtMaxWertZeit;

            InitializeComponent();

            this.btnAbbrechen.Content = Properties.Resources.btnAbbrechen;
            this.btnOK.Content = Properties.Resources.btnOK;

            this.Title = Properties.Resources.DatenbeschriftungWählen;
            // Each caption is the name, the timestamp to the millisecond and the value in default
            // number format, separated by tabs.
            cbMinWert.Content = string.Format("{0}:\t{1}\t{2}", Properties.Resources.KurvenMinWert, dtMinWertZeit.ToString(@"yyyy-MM-dd HH:mm:ss.fff"), dblMinWert);
            cbCursorWert.Content = string.Format("{0}:\t{1}\t{2}", "Cursor", dtAktWertZeit.ToString(@"yyyy-MM-dd HH:mm:ss.fff"), dblAktWert);
            cbMaxWert.Content = string.Format("{0}:\t{1}\t{2}", Properties.Resources.KurvenMaxWert, dtMaxWertZeit.ToString(@"yyyy-MM-dd HH:mm:ss.fff"), dblMaxWert);
        }

        public bool MinWertGewählt
        {
            get
            {
                // An indeterminate (null) check state counts as not chosen, so each property
                // returns false unless its box is definitely ticked.
                bool outbRueckgabe = false;

                if (cbMinWert.IsChecked != null)
                {
                    outbRueckgabe = cbMinWert.IsChecked.Value;
                }
                return outbRueckgabe;
            }
        }
        public bool CursorWertGewählt
        {
            get
            {
                bool outbRueckgabe = false;

                if (cbCursorWert.IsChecked != null)
                {
                    outbRueckgabe = cbCursorWert.IsChecked.Value;
                }
                return outbRueckgabe;
            }
        }
        public bool MaxWertGewählt
        {
            get
            {
                bool outbRueckgabe = false;

                if (cbMaxWert.IsChecked != null)
                {
                    outbRueckgabe = cbMaxWert.IsChecked.Value;
                }
                return outbRueckgabe;
            }
        }
        private void btnAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and becomes its return
            // value; it throws if the window was opened with Show instead.
            DialogResult = false;
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // OK makes ShowDialog return true; the caller then reads the ticked state through the
            // properties above.
            DialogResult = true;
        }
    }
}
