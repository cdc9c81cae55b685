/*
 * Fills the combo boxes for start and stop signal, measuring type and start and stop condition
 * with display entries, and writes the measuring range into the threshold fields, unit labels and
 * expander headers. Every combo box method uses the same refill pattern. It sets DisplayMemberPath
 * and SelectedValuePath, then picks the value to keep: the initialisation value on the first fill,
 * the current SelectedValue on later fills. It then clears the items, adds one entry per enum
 * value and reselects the kept value. Some methods detach their SelectionChanged or LostFocus
 * handlers during the refill and attach them again at the end. MessBereichBelegen reads min, max,
 * unit and measuring type from privGDUSB1000Eigenschaften and builds the range header only when
 * all four reads are usable.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ManagedEASYBus;
using ManagedEASYBus.EASYBusMessArten;
using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusPegelWandler;

using GDUSB1000.StartBedingungen;
using GDUSB1000.StoppBedingungen;
using GDUSB1000.Signale;

using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;
using EASYBusMessArten = ManagedEASYBus.EASYBusMessArten;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {

        #region Controls

        /// <summary>
        /// Alle Startsignale zur Auswahl im Cb-Feld MessArtSignalstart anzeigen
        /// </summary>
        private void StartSignalBelegen()
        {
            //Abmelden beim LostFocus-Event im ZykluszeitFeld
            this.tbZyklusZeitInMilliSekunden.LostFocus -= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
            
            //Abmelden beim Event, das das SelectionChanged-Event auf Event triggt.
            this.cbStartSignal.SelectionChanged  -= new SelectionChangedEventHandler(cbStartSignal_SelectionChanged);
            
            // Default selection for the first fill; replaced below by the current selection when
            // the box already holds entries.
            GDUSB1000.Signale.eGDUSBSignale eInitialisierung = privInitialisation.StartSignal;

            // Both paths point into the clComboBoxEintrag entries added below, so the box shows
            // the entry text while SelectedValue yields the eGDUSBSignale value that is cast back
            // further down.
            cbStartSignal.DisplayMemberPath = GDUSB1000.Signale.SprachAusgabe.DisplayMemberPath;
            cbStartSignal.SelectedValuePath = GDUSB1000.Signale.SprachAusgabe.SelectedValuePath;

            // A non-empty box means this is a refill, for example from SpracheÄndern, and the
            // user's current choice is kept instead of the initialisation value. An item must be
            // selected at that point, because unboxing a null SelectedValue to the enum throws.
            if (0 < cbStartSignal.Items.Count) //die wurde der Aufrufer verlassen, die Combobox wird neu mit dem entsprechend der Sprach volkommen neu aufgesetzt
            {
                eInitialisierung = (GDUSB1000.Signale.eGDUSBSignale)cbStartSignal.SelectedValue;

                // Clearing first keeps the rebuilt list from holding every signal twice.
                cbStartSignal.Items.Clear();
            }
            // One entry per enum value, in the order Enum.GetValues returns them, which is sorted
            // by underlying value.
            foreach (GDUSB1000.Signale.eGDUSBSignale eSignal in Enum.GetValues(typeof(GDUSB1000.Signale.eGDUSBSignale)))
            {
                cbStartSignal.Items.Add(
                    new GDUSB1000.Signale.SprachAusgabe.clComboBoxEintrag(eSignal));
            }

            // Reselecting by value works because SelectedValuePath maps each entry to its enum
            // value; the handler is still detached here, so this selection does not run
            // cbStartSignal_SelectionChanged.
            cbStartSignal.SelectedValue = eInitialisierung;

            //Einloggen beim Event, das das SelectionChanged-Event auf Event triggt.
            this.cbStartSignal.SelectionChanged  += new SelectionChangedEventHandler(cbStartSignal_SelectionChanged);
            
            //Einloggen beim LostFocus-Event im ZykluszeitFeld
            this.tbZyklusZeitInMilliSekunden.LostFocus += new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
        }

        /// <summary>
        /// Wenn die Zykluszeit kleiner 5 ist, wird das Stoppsignal auf das Startsignal gesetzt,
        /// da sich Start- und Stoppsignal sonst nicht mehr unterscheiden lassen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbStartSignal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Double dblTmp = 0.0;

            // Only a parseable cycle time is acted on, with the same rule as ZyklusZeitPrüfen: "3"
            // is below 5, so the stop box gets the start index and is disabled; "10" re-enables
            // the stop box; text such as "abc" leaves both as they are.
            if (Double.TryParse(tbZyklusZeitInMilliSekunden.Text, out dblTmp))
            {
                // wenn die Zyklusdauer zu kurz wird, ist das Stoppsignal dasselbe wie das Startsignal,
                // deswegen kann der Benutzer es nicht anders wählen

                if ((5) > dblTmp)
                {
                    //Stoppsignal zwingend auf das Startsignal setzen.
                    this.cbStoppSignal.SelectedIndex = this.cbStartSignal.SelectedIndex;

                    //Stoppsignalanzeige ausschalten.
                    this.cbStoppSignal.IsEnabled = false;
                }
                else
                {
                    //Stoppsignalanzeige einschalten
                    this.cbStoppSignal.IsEnabled = true;
                }

            }
        }


        /// <summary>
        /// Alle Stoppsignale zur Auswahl im Cb-Feld MessArtSignalstart anzeigen
        /// </summary>
        private void StoppSignalBelegen()
        {
            // Same refill pattern as StartSignalBelegen, but no handler is detached around this
            // refill.
            GDUSB1000.Signale.eGDUSBSignale eInitialisierung = privInitialisation.StoppSignal;

            cbStoppSignal.DisplayMemberPath = GDUSB1000.Signale.SprachAusgabe.DisplayMemberPath;

            cbStoppSignal.SelectedValuePath = GDUSB1000.Signale.SprachAusgabe.SelectedValuePath;

            // On a refill the current stop signal wins over the initialisation value; the same
            // non-null selection is required for the cast.
            if (0 < cbStoppSignal.Items.Count) //die wurde der Aufrufer verlassen, die Combobox wird neu mit dem entsprechend der Sprach volkommen neu aufgesetzt
            {
                eInitialisierung = (GDUSB1000.Signale.eGDUSBSignale)cbStoppSignal.SelectedValue;

                cbStoppSignal.Items.Clear();
            }
            foreach (GDUSB1000.Signale.eGDUSBSignale eSignal in Enum.GetValues(typeof(GDUSB1000.Signale.eGDUSBSignale)))
            {
                cbStoppSignal.Items.Add(
                    new GDUSB1000.Signale.SprachAusgabe.clComboBoxEintrag(eSignal));
            }

            cbStoppSignal.SelectedValue = eInitialisierung;
        }

        /// <summary>
        /// Messbereich lesen und in Schwellwertfeldern, Einheiten und Expander-Überschrift darstellen.
        /// </summary>
        private void MessBereichBelegen()
        {
            Double dblUntereFehlergrenze = 0.0;
            Double dblObereFehlergrenze = 0.0;

            // strLinks and strRechts keep the formatted min and max for the range label built at
            // the end; they stay empty when their read fails.
            String strLinks = "";
            String strRechts = "";

            // Shared by both reads; each read overwrites it with the decimal point position for
            // its own value.
            Int32 i32DezimalPunktPosition = 0;

            EASYBusEinheiten.eEASYBusEinheiten eBusEinheiten;
            eEASYBusMessArten eMessArt;

            
            #region == Untere Anzeigegrenze belegen ==
            // anzeigeunterwert lesen
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehlerAnzeigeWertMin = 
                privGDUSB1000Eigenschaften.AnzeigeWertMinLesen(out dblUntereFehlergrenze,out i32DezimalPunktPosition);

            // Wert_nicht_eingelesen is accepted like OK, so the fields are filled from whatever
            // the properties object holds, including the defaults set by BereicheInitialisieren
            // before the device has reported.
            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeWertMin ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeWertMin))
            {
                // FloatAlsTextGenerieren formats with the decimal point position read with the
                // value, so min and max each use their own precision.
                strLinks = EASYBusHilfsFunktionen.FloatAlsTextGenerieren(dblUntereFehlergrenze, i32DezimalPunktPosition);

                // The lower display limit prefills threshold 1, which belongs to the start
                // condition, and threshold 3, which belongs to the stop condition.
                this.tbSchwellWert1.Text = strLinks;
                this.tbSchwellWert3.Text = strLinks;
            }
            #endregion
            #region == Obere Anzeigegrenze belegen ==
            //anzeigeoberwert lesen
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehlerAnzeigeWertMax =
                privGDUSB1000Eigenschaften.AnzeigeWertMaxLesen(out dblObereFehlergrenze,out i32DezimalPunktPosition);


            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeWertMax ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeWertMax))
            {
                strRechts = EASYBusHilfsFunktionen.FloatAlsTextGenerieren(dblObereFehlergrenze, i32DezimalPunktPosition);

                // The upper display limit prefills threshold 2 for the start condition and
                // threshold 4 for the stop condition.
                this.tbSchwellWert2.Text = strRechts;
                this.tbSchwellWert4.Text = strRechts;
            }
            #endregion

            #region == Anzeigeeinheit lesen  ==
            // Anzeigeeinheit lesen
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehlerAnzeigeEinheit = 
                privGDUSB1000Eigenschaften.AnzeigeEinheitLesen(out eBusEinheiten);

            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeEinheit ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeEinheit))
            {
                this.lEinheitSchwellWert1.Content = EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten);
                this.lEinheitSchwellWert2.Content = EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten);
                this.lEinheitSchwellWert3.Content = EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten);
                this.lEinheitSchwellWert4.Content = EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten);
                this.lsOffsetEinheit.Content = EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten);
            }

            // Scale is a percentage, so its unit label is fixed and does not depend on the unit
            // read.
            this.lsScaleEinheit.Content = "%";

            #endregion
            #region == Bereich im Expander als beschriftung belegen ==
            // anzeigemessart lesen
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehlerAnzeigeMessArt = 
                privGDUSB1000Eigenschaften.AnzeigeMessArtLesen(out eMessArt);


            // The range label and the settings header need all four reads to be usable. Any failed
            // read falls through to the bare header at the end.
            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeMessArt ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeMessArt))
            {
                if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeEinheit ||
                    (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeEinheit))
                {
                    if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeWertMax ||
                        (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeWertMax))
                    {
                        if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eFehlerAnzeigeWertMin ||
                        (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eFehlerAnzeigeWertMin))
                        {
                            // Each end of the range is "value unit". For example, min "0.0", max
                            // "100.0" and unit text U give "0.0 U" and "100.0 U", inserted into
                            // the MessBereichVonBis resource pattern.
                            this.lsMessBereichVonBisEinheit.Content = String.Format(ManagedEASYBus.Properties.Resources.MessBereichVonBis,
                                                                                            String.Format("{0} {1}", strLinks, EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten)),
                                                                                            String.Format("{0} {1}", strRechts, EASYBusEinheiten.SprachAusgabe.Texte(eBusEinheiten))); 

                            // Without a selected measuring type the header is not touched and
                            // keeps its previous text, although the range label was already
                            // updated.
                            if (null != this.cbMessArt.SelectedValue)
                            {
                                this.expEinstellungen.Header = String.Format("{0}: {1} {2}", 
                                                                ManagedEASYBus.Properties.Resources.Einstellungen, EASYBusMessArten.SprachAusgabe.Texte(eMessArt), this.lsMessBereichVonBisEinheit.Content);
                            }

                            // Returning here skips the fallback header below.
                            return;
                        }
                    }
                }
            }

            // Fallback when any read failed: only the settings caption followed by a colon.
            this.expEinstellungen.Header = String.Format("{0}: ", ManagedEASYBus.Properties.Resources.Einstellungen);

            #endregion
        }


        /// <summary>
        /// MessArt-Controls neu belegen mit Texten
        /// </summary>
        public void MessartenBelegen()
        {
            cbMessArt.DisplayMemberPath     = EASYBusMessArten.SprachAusgabe.DisplayMemberPath;
            cbMessArt.SelectedValuePath     = EASYBusMessArten.SprachAusgabe.SelectedValuePath;

            lsMessArt.Content               = ManagedEASYBus.Properties.Resources.MessArt;

               
            // Unlike the signal boxes, the first fill selects Unbekannte_MessArt; the real
            // measuring type is selected by SetzeAnzeigeMessArt.
            EASYBusMessArten.eEASYBusMessArten eInitialisierung = EASYBusMessArten.eEASYBusMessArten.Unbekannte_MessArt;

            if (0 < cbMessArt.Items.Count) //die wurde der Aufrufer verlassen, die Combobox wird neu mit dem entsprechend der Sprach volkommen neu aufgesetzt
            { 
                eInitialisierung = (EASYBusMessArten.eEASYBusMessArten)cbMessArt.SelectedValue;

                cbMessArt.Items.Clear();
            }

            foreach (EASYBusMessArten.eEASYBusMessArten eMessArt in Enum.GetValues(typeof(EASYBusMessArten.eEASYBusMessArten)))
            {                    
                cbMessArt.Items.Add(new EASYBusMessArten.SprachAusgabe.clComboBoxEintrag(eMessArt));
            }

            cbMessArt.SelectedValue = eInitialisierung;

        }

        /// <summary>
        /// StartBedingung-Controls neu belegen mit Texten
        /// </summary>
        public void StartBedingungBelegen()
        {
            // unbedingt benötigt, da der SelectionChanged-Event ausgelöst wenn Selected-Index geändert wird
            // und somit der Wert ans device gesendet wird obwohl der Benutzer keine Änderung wollte.
            cbStartBedingung.SelectionChanged   -= new SelectionChangedEventHandler(cbStartBedingung_SelectionChanged);

            cbStartBedingung.DisplayMemberPath  = GDUSB1000.StartBedingungen.SprachAusgabe.DisplayMemberPath;
            cbStartBedingung.SelectedValuePath  = GDUSB1000.StartBedingungen.SprachAusgabe.SelectedValuePath;
                        
            // The labels for start signal and thresholds 1 and 2 are refreshed with the current
            // resource texts.
            lsStartSignal.Content               = GDUSB1000.Properties.Resources.StartSignal;  
            lsSchwellWert1.Content              = GDUSB1000.Properties.Resources.SchwellWert1;
            lsSchwellWert2.Content              = GDUSB1000.Properties.Resources.SchwellWert2;

            // The threshold fields are enabled from the initialisation value, before the refill
            // below reads the current selection.
            GDUSB1000.StartBedingungen.eStartBedingungen eInitialisierung = privInitialisation.StartBedingung;

            // GößerAls uses only threshold 1, KleinerAls only threshold 2, and Zwischen and
            // Außerhalb need both.
            switch (eInitialisierung)
            {
                case GDUSB1000.StartBedingungen.eStartBedingungen.GößerAls:
                    this.tbSchwellWert1.IsEnabled = true;
                    this.tbSchwellWert2.IsEnabled = false;
                    break;

                case GDUSB1000.StartBedingungen.eStartBedingungen.KleinerAls:
                    this.tbSchwellWert1.IsEnabled = false;
                    this.tbSchwellWert2.IsEnabled = true;
                    break;

                case GDUSB1000.StartBedingungen.eStartBedingungen.Zwischen:
                case GDUSB1000.StartBedingungen.eStartBedingungen.Außerhalb:
                    this.tbSchwellWert1.IsEnabled = true;
                    this.tbSchwellWert2.IsEnabled = true;
                    break;

                // Any other condition value disables both threshold fields.
                default:
                    this.tbSchwellWert1.IsEnabled = false;
                    this.tbSchwellWert2.IsEnabled = false;
                    break;
            }

            if (0 < cbStartBedingung.Items.Count) //die wurde der Aufrufer verlassen, die Combobox wird neu mit dem entsprechend der Sprach volkommen neu aufgesetzt
            {
                eInitialisierung = (GDUSB1000.StartBedingungen.eStartBedingungen)cbStartBedingung.SelectedValue;

                cbStartBedingung.Items.Clear();
            }

            foreach (GDUSB1000.StartBedingungen.eStartBedingungen eBedingung in Enum.GetValues(typeof(GDUSB1000.StartBedingungen.eStartBedingungen)))
            {
                cbStartBedingung.Items.Add(
                    new GDUSB1000.StartBedingungen.SprachAusgabe.clComboBoxEintrag(eBedingung));
            }


            // Reselected while the handler is detached, so restoring the selection is not treated
            // as a user change.
            cbStartBedingung.SelectedValue = eInitialisierung;

            // Expander Header beschriften
            Double dblSchwellWert1 = 0.0;
            Double dblSchwellWert2 = 0.0;

            // A failed TryParse leaves 0.0, so a non-numeric threshold appears as 0 in the header.
            Double.TryParse(tbSchwellWert1.Text, out dblSchwellWert1);
            Double.TryParse(tbSchwellWert2.Text, out dblSchwellWert2);

            // The header detail comes from SprachAusgabe.Texte with condition, start signal, both
            // thresholds and unit. cbStartSignal and cbEinheit must have selections because their
            // values are unboxed; SpracheÄndern fills both boxes before calling this method.
            String strTmp = String.Format("{0}: {1}", 
                                          GDUSB1000.Properties.Resources.StartBedingung, 
                                          GDUSB1000.StartBedingungen.SprachAusgabe.Texte(eInitialisierung,
                                                                                         (GDUSB1000.Signale.eGDUSBSignale)cbStartSignal.SelectedValue,
                                                                                         dblSchwellWert1,
                                                                                         dblSchwellWert2,
                                                                                         (EASYBusEinheiten.eEASYBusEinheiten)cbEinheit.SelectedValue));

            this.expStartBedingung.Header = strTmp;

            // unbedingt benötigt, da der SelectionChanged-Event ausgelöst wenn Selected-Index geändert wird
            // und somit der Wert ans device gesendet wird obwohl der Benutzer keine Änderung wollte.
            cbStartBedingung.SelectionChanged   += new SelectionChangedEventHandler(cbStartBedingung_SelectionChanged); 
        }

        /// <summary>
        /// StoppBedingung-Controls neu belegen mit Texten
        /// </summary>
        public void StoppBedingungBelegen()
        {
            // unbedingt benötigt, da der SelectionChanged-Event ausgelöst wenn Selected-Index geändert wird
            // und somit der Wert ans device gesendet wird obwohl der Benutzer keine Änderung wollte.
            cbStoppBedingung.SelectionChanged   -= new SelectionChangedEventHandler(cbStoppBedingung_SelectionChanged);

            cbStoppBedingung.DisplayMemberPath  = GDUSB1000.StoppBedingungen.SprachAusgabe.DisplayMemberPath;
            cbStoppBedingung.SelectedValuePath  = GDUSB1000.StoppBedingungen.SprachAusgabe.SelectedValuePath;
            
            lsStoppSignal.Content               = GDUSB1000.Properties.Resources.StoppSignal;
            lsSchwellWert3.Content              = GDUSB1000.Properties.Resources.SchwellWert3; 
            lsSchwellWert4.Content              = GDUSB1000.Properties.Resources.SchwellWert4;
            lsSchwellWert5.Content              = GDUSB1000.Properties.Resources.SchwellWert5OderStoppZeit;
            // Threshold 5 doubles as a stop time, so its unit label is always seconds, regardless
            // of the display unit.
            lsEinheitSchwellWert5.Content       = ManagedEASYBus.Properties.Resources.Sekunde;

            GDUSB1000.StoppBedingungen.eStoppBedingung eInitialisierung = privInitialisation.StoppBedingung;

            // GößerAls needs threshold 3, KleinerAls threshold 4, and Zwischen and Außerhalb both.
            // The enabled fields follow the initialisation value, as in StartBedingungBelegen.
            switch (eInitialisierung)
            {
                case GDUSB1000.StoppBedingungen.eStoppBedingung.GößerAls:
                    this.tbSchwellWert3.IsEnabled = true;
                    this.tbSchwellWert4.IsEnabled = false;
                    this.tbSchwellWert5.IsEnabled = false;
                    break;

                case GDUSB1000.StoppBedingungen.eStoppBedingung.KleinerAls:
                    this.tbSchwellWert3.IsEnabled = false;
                    this.tbSchwellWert4.IsEnabled = true;
                    this.tbSchwellWert5.IsEnabled = false;
                    break;

                case GDUSB1000.StoppBedingungen.eStoppBedingung.Zwischen:
                    this.tbSchwellWert3.IsEnabled = true;
                    this.tbSchwellWert4.IsEnabled = true;
                    this.tbSchwellWert5.IsEnabled = false;
                    break;
                case GDUSB1000.StoppBedingungen.eStoppBedingung.Außerhalb:
                    this.tbSchwellWert3.IsEnabled = true;
                    this.tbSchwellWert4.IsEnabled = true;
                    this.tbSchwellWert5.IsEnabled = false;
                    break;

                // These two time-based conditions use only field 5, the stop time in seconds.
                case GDUSB1000.StoppBedingungen.eStoppBedingung.LaengeNach5Sekunden:
                case GDUSB1000.StoppBedingungen.eStoppBedingung.NichtStoppen_manuellerStopp:
                    this.tbSchwellWert3.IsEnabled = false;
                    this.tbSchwellWert4.IsEnabled = false;
                    this.tbSchwellWert5.IsEnabled = true;
                    break;

                // NichtStoppen and any unlisted value disable all three fields.
                case GDUSB1000.StoppBedingungen.eStoppBedingung.NichtStoppen:
                default:
                    this.tbSchwellWert3.IsEnabled = false;
                    this.tbSchwellWert4.IsEnabled = false;
                    this.tbSchwellWert5.IsEnabled = false;
                    break;
            }



            // On a refill the current stop condition is kept; a selection must exist for the cast.
            if (0 < cbStoppBedingung.Items.Count) //die wurde der Aufrufer verlassen, die Combobox wird neu mit dem entsprechend der Sprach volkommen neu aufgesetzt
            {
                eInitialisierung = (GDUSB1000.StoppBedingungen.eStoppBedingung)cbStoppBedingung.SelectedValue;

                cbStoppBedingung.Items.Clear();
            }
            foreach (GDUSB1000.StoppBedingungen.eStoppBedingung eBedingung in Enum.GetValues(typeof(GDUSB1000.StoppBedingungen.eStoppBedingung)))
            {
                cbStoppBedingung.Items.Add(
                    new GDUSB1000.StoppBedingungen.SprachAusgabe.clComboBoxEintrag(eBedingung));
            }

            cbStoppBedingung.SelectedValue = eInitialisierung;

            // Expander Header beschriften
            Double dblSchwellWert3 = 0.0;
            Double dblSchwellWert4 = 0.0;

            // As with the start header, an unparsable threshold is shown as 0.
            Double.TryParse(tbSchwellWert3.Text, out dblSchwellWert3);
            Double.TryParse(tbSchwellWert4.Text, out dblSchwellWert4);


            // Built like the start condition header, but from the stop signal and thresholds 3 and
            // 4; cbStoppSignal and cbEinheit must have selections.
            String strTmp = String.Format("{0}: {1}", 
                                          GDUSB1000.Properties.Resources.StoppBedingung, 
                                          GDUSB1000.StoppBedingungen.SprachAusgabe.Texte(eInitialisierung,
                                                                                         (GDUSB1000.Signale.eGDUSBSignale)cbStoppSignal.SelectedValue,
                                                                                         dblSchwellWert3,
                                                                                         dblSchwellWert4,
                                                                                         (EASYBusEinheiten.eEASYBusEinheiten)cbEinheit.SelectedValue));

            this.expStoppBedingung.Header = strTmp;

            // unbedingt benötigt, da der SelectionChanged-Event ausgelöst wenn Selected-Index geändert wird
            // und somit der Wert ans device gesendet wird obwohl der Benutzer keine Änderung wollte.
            cbStoppBedingung.SelectionChanged   += new SelectionChangedEventHandler(cbStoppBedingung_SelectionChanged);
        }
        #endregion
    }
}
