/*
 * Shows one device's latest reading in its own window. The constructor reads unit, measurement
 * type and decimal-point position from the device properties and fills the labels with
 * placeholders. SetzeNeuenMesswert then queues each new value, timestamp and status onto the UI
 * thread. An error status replaces the value with dashes, and one extended code closes the window.
 * Left clicks on the menu and title label move the window through LeftButtonDown.
 */
using ManagedEASYBus.EASYBusMessArten;
using EASYBusEigenschaften;
using ManagedEASYBus.EASYBusSerienNummern;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusEinheiten;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;
using EASYBusMessArten = ManagedEASYBus.EASYBusMessArten;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace USBMehrfachAusleseSoftware
{
    public partial class wpfModulGroßAnzeige : Window
    {
        private clGeräteIdentifikation privIdentifikation;
        private eEASYBusEinheiten privAktuelleEinheit;
        private eEASYBusMessArten privAktuelleMessart;

        private double privdblAnzeigeMin;
        private double privdblAnzeigeMax;
        private Int32 privi32AnzeigeDezimalPunktPosition;

        /// <summary>
        /// Runs the handler body synchronously on the window's own dispatcher. Every exception,
        /// including one from DragMove, is swallowed, so a click cannot take the window down.
        /// </summary>
        private void LeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Send auf dem eigenen Thread läuft sofort, also solange das Ereignis noch geroutet wird (e.Handled wirkt)
                this.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                {
                    try
                    {
                        // DragMove needs the left button to be down, so it is only called in that
                        // case; it returns once the button is released.
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            this.DragMove();
                            e.Handled = true;
                        }
                        else
                        {
                            // When the button is not down, the event stays unhandled and a
                            // left-button-up event is raised on the window instead, reusing the
                            // original device and timestamp.
                            e.Handled = false;
                            this.RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left) { RoutedEvent = MouseLeftButtonUpEvent });
                        }
                    }
                    catch(Exception)
                    {
                    }
                }));
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Can be called from a non-UI thread because all label updates are queued to the window's
        /// dispatcher at Input priority and run later. Exceptions inside the queued work are
        /// ignored.
        /// </summary>
        public void SetzeNeuenMesswert(DateTime indtZeit, double indblMesswert, EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerCode, double indblErweiterterFehlerCode)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    lsDatumUndUhrzeitDesMesswertes.Content = string.Format("{0:yyyy-MM-dd\r\nHH:mm:ss.fff}", indtZeit);
                    lsStatusOderFehlerCode.Content = EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerCode, indblErweiterterFehlerCode);
                    // Any status other than Kein_Fehler hides the value; the measured number is
                    // only formatted when there is no error.
                    if (inEASYBusFehlerCode != EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Kein_Fehler)
                    {
                        lsMesswert.Content = "----";

                        // The extended code is compared as a double against AufzeichnungBeendet; a
                        // match closes this window from inside the dispatcher call.
                        if (indblErweiterterFehlerCode == (double)EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.AufzeichnungBeendet)
                        {
                            this.Close();
                        }
                    }
                    else
                    {
                        // Uses the decimal-point position read in the constructor.
                        lsMesswert.Content = EASYBusHilfsFunktionen.FloatAlsTextGenerieren(indblMesswert, privi32AnzeigeDezimalPunktPosition); 
                    }
                }
                catch
                {
                }
            }), DispatcherPriority.Input);
        }

        public UInt32 EASYBusSerienNummer
        {
            get
            {
                // Taken from the identification object built from the constructor's serial number.
                return (privIdentifikation.SerienNummer);
            }
        }

        public wpfModulGroßAnzeige(UInt32 inui32EASYBusSerienNummer, clEASYBusEigenschaften inEASYBusEigenschaften)
        {
            inEASYBusEigenschaften.AnzeigeEinheitLesen(out privAktuelleEinheit);
            inEASYBusEigenschaften.AnzeigeMessArtLesen(out privAktuelleMessart);
            // Both reads write the decimal-point position into the same field, so the value kept
            // is the one from AnzeigeWertMinLesen, which runs last.
            inEASYBusEigenschaften.AnzeigeWertMaxLesen(out privdblAnzeigeMax, out privi32AnzeigeDezimalPunktPosition);
            inEASYBusEigenschaften.AnzeigeWertMinLesen(out privdblAnzeigeMin, out privi32AnzeigeDezimalPunktPosition);
            privIdentifikation = new clGeräteIdentifikation(inui32EASYBusSerienNummer);

            InitializeComponent();
            {

                // Each style is applied only when the resource found under that key is a Style.
                if (this.FindResource("MenuStyle") is Style)
                {
                    Style s = this.FindResource("MenuStyle") as Style;
                    this.menu1.Style = s;
                }
                if (this.FindResource("StatusBarStyle") is Style)
                {
                    Style s = (Style)this.FindResource("StatusBarStyle");
                    this.statusBar1.Style = s;
                }

                this.menu1.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);
                this.lsTitel.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);

                lsTitel.Content = privIdentifikation.ToString();
                this.Title = privIdentifikation.ToString();
                lsMessart.Content = EASYBusMessArten.SprachAusgabe.Texte(privAktuelleMessart);
                lsEinheit.Content = EASYBusEinheiten.SprachAusgabe.Texte(privAktuelleEinheit);
                lsDatumUndUhrzeitDesMesswertes.Content = string.Format("{0:yyyy-MM-dd\r\nHH:mm:ss.fff}", DateTime.Now);
                lsMesswert.Content = "----";
                // Until the first SetzeNeuenMesswert call, the window shows the current time,
                // dashes for the value and a waiting status.
                lsStatusOderFehlerCode.Content = EASYBusFehlerMeldungen.SprachAusgabe.Text(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.wartet_auf_Pcode, (double)EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden);
            }
        }
    }
}
