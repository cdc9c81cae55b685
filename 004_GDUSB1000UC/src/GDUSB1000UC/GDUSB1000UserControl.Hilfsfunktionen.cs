/*
 * Validates text input, rebuilds the unit box and the extended settings header, relabels every
 * control after a language change, and resets the control while settings are awaited.
 * TextFeldWertGeändert tells senders apart by Name. It marks unparsable or out-of-range input with
 * a red border, and for offset, scale and filter also with red labels. SpracheÄndern is the
 * central refresh: it rewrites the device header line, fixed labels and expander captions, then
 * calls the fill methods. The signal and unit boxes are filled before the condition headers that
 * read them. AlleEinstellungenAufNichtEingelesenSetzen hides value controls, resets the ranges,
 * relabels and disables the device expander until SetzeAnzeigeWert enables it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GDUSB1000.StartBedingungen;
using GDUSB1000.StoppBedingungen;
using GDUSB1000.Signale;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusPegelWandler;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusSerienNummern;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {

        /// <summary>
        /// Prüft die Eingabe einer Textbox und markiert ungültige Werte rot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextFeldWertGeändert(object sender, TextChangedEventArgs e)
        {

            // Exact type check: only plain TextBox senders are validated.
            if (typeof(TextBox) == sender.GetType())
            {
                TextBox txbTmp = sender as TextBox;

                Double dblTmp = 0.0;

                Int32 i32Hilfsvariable = 0;

                Boolean bErfolgreich = false;

                #region == "Höhenkorrektur in Meter(Text)Box == Absender" ==
                // Senders are told apart by Name, so each validated field needs its own Name.
                if (this.tbHöhenKorrektur.Name == txbTmp.Name)
                {
                    bErfolgreich = Int32.TryParse(txbTmp.Text, out i32Hilfsvariable);
                    // The height only has to be an integer, with no range check. The opaque RGB
                    // 127/157/185 brush is the normal border used for every valid field.
                    txbTmp.BorderBrush = bErfolgreich ? new SolidColorBrush(Color.FromArgb(255,127,157,185)) : Brushes.Red;
                }
                #endregion
                #region ==== Offset in EinheitText(Text)Box == Absender ==
                else if (tbOffset.Name == txbTmp.Name)
                {
                    Double dblUntereFehlergrenze = -19999.900390625;
                    Double dblObereFehlergrenze = 99999.8984375;

                    // The offset is checked against the display range currently stored in the
                    // properties object; with a range of -10 to 50, for example, "60" turns the
                    // field and its labels red.
                    privGDUSB1000Eigenschaften.AnzeigeWertMinLesen(out dblUntereFehlergrenze);
                    privGDUSB1000Eigenschaften.AnzeigeWertMaxLesen(out dblObereFehlergrenze);

                    // Unparsable text and out-of-range numbers are marked the same way below.
                    bErfolgreich = Double.TryParse(txbTmp.Text, out dblTmp);

                    if (bErfolgreich)
                    {
                        if ((dblUntereFehlergrenze <= dblTmp) && (dblObereFehlergrenze >= dblTmp))
                        {
                            // Normale Darstellung der Textbox
                            txbTmp.BorderBrush = new SolidColorBrush(Color.FromArgb(255,127,157,185));

                            // Normales darstellen aller mit der Textbox verbunden Controls
                            this.lsOffset       .Foreground =  Brushes.Black;
                            this.lsOffsetEinheit.Foreground =  Brushes.Black;
                        }
                        else
                        {
                            // Fehler anzeigen in der Textbox
                            txbTmp.BorderBrush = Brushes.Red;

                            // Fehler anzeigen aller mit der Textbox verbunden Controls
                            this.lsOffset       .Foreground =  Brushes.Red;
                            this.lsOffsetEinheit.Foreground =  Brushes.Red;
                        }
                    }
                    else
                    {
                        txbTmp.BorderBrush = Brushes.Red;

                        // Fehler anzeigen aller mit der Textbox verbunden Controls
                        this.lsOffset       .Foreground =  Brushes.Red;
                        this.lsOffsetEinheit.Foreground =  Brushes.Red;
                      
                    }
                }
                #endregion
                #region ==== Scale in Prozent(Text)Box == Absender ==
                else if (tbScale.Name == txbTmp.Name)
                {
                    // Scale must lie between -10 and 10 inclusive: "10" is valid, "10.5" is red.
                    Double dblUntereFehlergrenze = -10;
                    Double dblObereFehlergrenze = 10;

                    bErfolgreich = Double.TryParse(txbTmp.Text, out dblTmp);

                    if (bErfolgreich)
                    {
                        if ((dblUntereFehlergrenze <= dblTmp) && (dblObereFehlergrenze >= dblTmp))
                        {
                            // Normale Darstellung der Textbox
                            txbTmp.BorderBrush = new SolidColorBrush(Color.FromArgb(255,127,157,185));

                            // Normales darstellen aller mit der Textbox verbunden Controls
                            this.lsScale        .Foreground =  Brushes.Black;
                            this.lsScaleEinheit .Foreground =  Brushes.Black;
                        }
                        else
                        {
                            // Fehler anzeigen in der Textbox
                            txbTmp.BorderBrush = Brushes.Red;

                            // Fehler anzeigen aller mit der Textbox verbunden Controls
                            this.lsScale        .Foreground =  Brushes.Red;
                            this.lsScaleEinheit .Foreground =  Brushes.Red;
                        }
                    }
                    else
                    {
                        txbTmp.BorderBrush = Brushes.Red;

                        // Fehler anzeigen aller mit der Textbox verbunden Controls
                        this.lsScale        .Foreground =  Brushes.Red;
                        this.lsScaleEinheit .Foreground =  Brushes.Red;
                    }
                }
                #endregion
                #region ==== Tiefpassfilter in Textbox == Absender ==
                else if (tbTiefPassFilterWert.Name == txbTmp.Name)
                {
                    // The filter value must lie between 0 and 10 inclusive, so "-1" is red.
                    Double dblUntereFehlergrenze =  0;
                    Double dblObereFehlergrenze  = 10;

                    bErfolgreich = Double.TryParse(txbTmp.Text, out dblTmp);

                    if (bErfolgreich)
                    {
                        if ((dblUntereFehlergrenze <= dblTmp) && (dblObereFehlergrenze >= dblTmp))
                        {
                            // Normale Darstellung der Textbox
                            txbTmp.BorderBrush = new SolidColorBrush(Color.FromArgb(255,127,157,185));

                            // Normales darstellen aller mit der Textbox verbunden Controls
                            this.lsTiefPassFilterWert.Foreground =  Brushes.Black;

                        }
                        else
                        {
                            // Fehler anzeigen in der Textbox
                            txbTmp.BorderBrush = Brushes.Red;

                            // Fehler anzeigen aller mit der Textbox verbunden Controls
                            this.lsTiefPassFilterWert.Foreground = Brushes.Red;
                        }
                    }
                    else
                    {
                        txbTmp.BorderBrush = Brushes.Red;

                        // Fehler anzeigen aller mit der Textbox verbunden Controls
                        this.lsTiefPassFilterWert.Foreground = Brushes.Red;
                    }
                }
                #endregion
                #region ==== Schwellwerte 1..4 in Textbox == Absender ==
                else if ((this.tbSchwellWert1.Name == txbTmp.Name) ||
                         (this.tbSchwellWert2.Name == txbTmp.Name) ||
                         (this.tbSchwellWert3.Name == txbTmp.Name) ||
                         (this.tbSchwellWert4.Name == txbTmp.Name))
                {
                    // Thresholds 1 to 4 use the same stored display range as the offset.
                    Double dblUntereFehlergrenze = 0.0;
                    Double dblObereFehlergrenze = 0.0;

                    privGDUSB1000Eigenschaften.AnzeigeWertMinLesen(out dblUntereFehlergrenze);
                    privGDUSB1000Eigenschaften.AnzeigeWertMaxLesen(out dblObereFehlergrenze);

                    bErfolgreich = Double.TryParse(txbTmp.Text, out dblTmp);

                    if (bErfolgreich)
                    {
                        if ((dblUntereFehlergrenze <= dblTmp) && (dblObereFehlergrenze >= dblTmp))
                        {
                            // Normale Darstellung der Textbox
                            txbTmp.BorderBrush = new SolidColorBrush(Color.FromArgb(255,127,157,185));

                            // MessBereichTextFeld neu beschreiben
                            if ((this.tbSchwellWert1.Name == txbTmp.Name) || (this.tbSchwellWert2.Name == txbTmp.Name))
                            {
                                // A valid threshold reruns the matching condition handler
                                // directly: thresholds 1 and 2 the start handler, 3 and 4 the stop
                                // handler. Both are called with null sender and arguments, so they
                                // must not rely on either.
                                cbStartBedingung_SelectionChanged(null, null);
                            }
                            else
                            {
                                cbStoppBedingung_SelectionChanged(null, null);
                            }
                        }
                        else
                        {
                            // Fehler anzeigen in der Textbox
                            txbTmp.BorderBrush = Brushes.Red;

                        }
                    }
                    else
                    {
                        // An invalid threshold only gets a red border; no label is coloured and no
                        // condition handler runs.
                        txbTmp.BorderBrush = Brushes.Red;
                    }
                }
                #endregion
                #region ==== Zyklus-Zeit in Textbox == Absender ==
                    else if (this.tbZyklusZeitInMilliSekunden.Name == txbTmp.Name)
                    {
                       // The cycle time gets no colour check; ZyklusZeitPrüfen only syncs and
                       // locks the stop signal box.
                       ZyklusZeitPrüfen();
                    }
                #endregion
            }
        }

        /// <summary>
        /// Einheiten-Controls neu belegen mit Text
        /// </summary>
        public void EinheitenBelegen()
        {
            ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten eBusEinheit;

            // unbedingt benötigt, da der SelectionChanged-Event ausgelöst wenn Selected-Index geändert wird
            // und somit der Wert ans device gesendet wird obwohl der Benutzer keine Änderung wollte.
            cbEinheit.SelectionChanged   -= new SelectionChangedEventHandler(cbEinheit_SelectionChanged);

            #region ==COMBO-BOX von Einheiten initialisieren, Gespeicherte-Selected-Value Initialisieren und die Combobox an der korrekten Stelle positionieren==

            cbEinheit.DisplayMemberPath = ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.DisplayMemberPath;
            cbEinheit.SelectedValuePath = ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.SelectedValuePath;

            lsEinheit.Content = ManagedEASYBus.Properties.Resources.Einheit;

            // Default selection when the box is still empty.
            eBusEinheit = ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten.Ohne_Einheit;

            try
            {
                if (0 < cbEinheit.Items.Count) 
                {
                    // The ?? covers a box that has entries but no selection, keeping Ohne_Einheit
                    // instead of failing when unboxing null.
                    eBusEinheit = (ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten)(cbEinheit.SelectedValue ?? eBusEinheit);

                    cbEinheit.Items.Clear();
                }

                // Only units whose related measuring type is PPM, plus Bit, are offered here.
                foreach (ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten eEinheit in Enum.GetValues(typeof(ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten)))
                {                    
                    // Bei aktiven Einheitenüberwachungsfunktionen müssen die Einheiten auf die eingestellte Messart abgestimmt sein :

                    // Einheiten-Überwachen auf PPM-Messer abstimmen:
                    if (ManagedEASYBus.EASYBusMessArten.eEASYBusMessArten.PPM == ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.ZugehörigeMessart(eEinheit))
                    {
                        cbEinheit.Items.Add(
                            new ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.clComboBoxEintrag(eEinheit));
                    }
                    else if(ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten.Bit == eEinheit)
                    {
                            cbEinheit.Items.Add(
                            new ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.clComboBoxEintrag(eEinheit));
                    }

                }
            }
            catch
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
            }
            // Ohne_Einheit is added after the try block, so it is offered even if building the
            // list stops part-way, and it always comes last.
            cbEinheit.Items.Add(
                new ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.clComboBoxEintrag(ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten.Ohne_Einheit));

            // A previous unit that is not in the new list leaves the box without a selection.
            cbEinheit.SelectedValue = eBusEinheit;

            #endregion

            cbEinheit.SelectionChanged   += new SelectionChangedEventHandler(cbEinheit_SelectionChanged);
        }

        /// <summary>
        /// Überschrift des erweiterten Expanders Setzen
        /// </summary>
        public void ÜberschriftFürErweiterteExpanderBoxSetzen()
        {
            // Starts with the caption and a colon. Each usable, non-zero setting appends one part,
            // so with every setting at zero the header is just the caption.
            String strExpanderText = String.Format("{0}:", ManagedEASYBus.Properties.Resources.Erweitert);

            Int32 i32Hilfsvariable = 0;
            Double dblHilfsvariable = 0.0;

            ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eEASYBusFehlerMeldungen 
                = ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Kommunikationsfehler;

            #region  ==Offset lesen und im ExpanderHeader einbetten==

            eEASYBusFehlerMeldungen = privGDUSB1000Eigenschaften.OffsetLesen(out dblHilfsvariable);

            if ((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eEASYBusFehlerMeldungen) ||
                (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eEASYBusFehlerMeldungen))
            {
                // A zero offset is omitted. An offset of 1.5 appears as "1.50" followed by the
                // unit shown in lEinheitSchwellWert1.
                if (0.0 != dblHilfsvariable)
                {
                    strExpanderText += 
                        String.Format(" {0}: {1:0.00} {2}",
                                      ManagedEASYBus.Properties.Resources.OffsetKorrektur,
                                      dblHilfsvariable,
                                      this.lEinheitSchwellWert1.Content);
                }
            }
             
            #endregion

            #region  ==Scale lesen und im ExpanderHeader einbetten==

            eEASYBusFehlerMeldungen = privGDUSB1000Eigenschaften.ScaleLesen(out dblHilfsvariable);

            if ((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eEASYBusFehlerMeldungen) ||
                (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eEASYBusFehlerMeldungen))
            {
                if (0.0 != dblHilfsvariable)
                {
                    // A scale of -2 appears as "-2.00 %"; zero is omitted.
                    strExpanderText += 
                        String.Format(" {0}: {1:0.00} %", ManagedEASYBus.Properties.Resources.SteigungsKorrektur,dblHilfsvariable);
                }
            }
             
            #endregion

            #region  ==Höhenkorrektur lesen und im ExpanderHeader einbetten==

            eEASYBusFehlerMeldungen = 
                privGDUSB1000Eigenschaften.MeterÜberNormalHöhenNullKorrekturAktivLesen(out i32Hilfsvariable);

            if ((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eEASYBusFehlerMeldungen) ||
                (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eEASYBusFehlerMeldungen))
            {
                // The height is appended only when the activation flag reads exactly 1.
                if (1 == i32Hilfsvariable)
                {
                    // i32Hilfsvariable is reused, now holding the height in metres.
                    eEASYBusFehlerMeldungen = 
                        privGDUSB1000Eigenschaften.MeterÜberNormalHöhenNullLesen(out i32Hilfsvariable);

                    if ((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eEASYBusFehlerMeldungen) ||
                        (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eEASYBusFehlerMeldungen))
                    {
                        strExpanderText +=
                            String.Format(" {0}: {1} {2}", ManagedEASYBus.Properties.Resources.Höhenkorrektur,
                                                          i32Hilfsvariable,
                                                          ManagedEASYBus.Properties.Resources.ÜberDemMeeresSpiegelAbkürzung);
                    }
                }
            }

            #endregion

            #region  ==Tiefpassfilterwert lesen und im ExpanderHeader einbetten==

            eEASYBusFehlerMeldungen = privGDUSB1000Eigenschaften.TiefPassFilterWertLesen(out dblHilfsvariable);

            if ((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == eEASYBusFehlerMeldungen) ||
                (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == eEASYBusFehlerMeldungen))
            {
                // A non-zero filter value is appended with two decimals, so 3 appears as "3.00".
                if (0.0 != dblHilfsvariable)
                {
                    strExpanderText +=
                        String.Format(" {0}: {1:0.00}", ManagedEASYBus.Properties.Resources.TiefPassFilter, dblHilfsvariable);
                }
            }

            #endregion

            // Replaces the whole header, so the text is rebuilt from the stored values on every
            // call.
            this.expErweitert.Header = strExpanderText;
        }
        

        /// <summary>
        /// HöhenKorrektur-Controls neu belegen mit Texten
        /// </summary>
        public void HöhenKorrekturBelegen()
        {
            this.lsMeterÜberDemMeeresspiegel.Content = 
                String.Format("{0} ({1})",
                              ManagedEASYBus.Properties.Resources.ÜberDemMeeresSpiegel,
                              ManagedEASYBus.Properties.Resources.ÜberDemMeeresSpiegelAbkürzung);

            cbHöhenkorrektur.Content = ManagedEASYBus.Properties.Resources.Höhenkorrektur;


            // The tooltip includes the height field's text at the time of this call and is not
            // updated when the field changes afterwards.
            this.cbHöhenkorrektur.ToolTip = 
                String.Format(GDUSB1000UC.Properties.Resources.HöhenkorrekturToolTipText,
                              tbHöhenKorrektur.Text,
                              ManagedEASYBus.Properties.Resources.ÜberDemMeeresSpiegel);
        }

        /// <summary>
        /// Sprache aller Controls im UserControl ändern
        /// </summary>
        public void SpracheÄndern()
        {
            #region GeräteTextBlockInhalt ändern
            {
                Int32 i32SerienNummer;

                // The device line is rewritten only when the serial number read returns OK; with
                // any other status it keeps its current text.
                if (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK ==
                    this.privGDUSB1000Eigenschaften.SerienNummerLesen(out i32SerienNummer))
                {
                    try
                    {
                        // A serial number of 0 shows only the interface name. Any other number
                        // builds a clGeräteIdentifikation from it to get the device name and
                        // serial text.
                        if (0 != i32SerienNummer)
                        {
                            // Geräteidentifizieren
                            clGeräteIdentifikation Identifikation = new clGeräteIdentifikation((UInt32)i32SerienNummer);
                           

                            #region == Kopfzeile-GerätesStatus ändern ==
                            if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                            {
                                StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel ;

                                foreach (UIElement UIE in stpTmp.Children)
                                {
                                    if (typeof(TextBlock) == UIE.GetType())
                                    {
                                        TextBlock tbGeräteInfo = UIE as TextBlock;

                                        tbGeräteInfo.Inlines.Clear();

                                        tbGeräteInfo.Inlines.Add(
                                            String.Format("{0} ({1}: {2}) {3} {4}",    
                                                          Identifikation.GeräteBezeichnung,
                                                          ManagedEASYBus.Properties.Resources.SerienNummer, 
                                                          Identifikation.SerienNummerText,
                                                          GDUSB1000UC.Properties.Resources.VerbundenAn,
                                                          this.privstrSchnittstelle));

                                        // Only the first TextBlock is rewritten, as a single line;
                                        // the progress bar is left as it is.
                                        break;
                                    }
                                }

                            }
                            #endregion
                        }
                        else
                        {
                            #region == Kopfzeile-GerätesStatus ändern ==
                            if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                            {
                                StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;

                                foreach (UIElement UIE in stpTmp.Children)
                                {
                                    if (typeof(TextBlock) == UIE.GetType())
                                    {
                                        TextBlock tbGeräteInfo = UIE as TextBlock;

                                        tbGeräteInfo.Inlines.Clear();

                                        tbGeräteInfo.Inlines.Add(
                                            String.Format("{0}",this.privstrSchnittstelle));

                                        break;
                                    }
                                }

                            }
                            #endregion
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building the device line is shown in a message box
                        // with message, source and stack trace of it and of every inner exception,
                        // and the relabelling below still runs.
                        String strException = "Exception: " + ex.Message;

                        strException += "\r\n" + ex.Source;

                        strException += "\r\n" + ex.StackTrace;

                        while (null != ex.InnerException)
                        {
                            ex = ex.InnerException;

                            strException += "\r\n Inner Exception :" + ex.Message;

                            strException += "\r\n" + ex.Source;

                            strException += "\r\n" + ex.StackTrace;
                        }

                        System.Windows.MessageBox.Show(strException,
                                                       "GDUSB1000UserControl SpracheÄndern()");
                    }
                }
            }
            #endregion
                        
            lsMilliSekunden                 .Content = ManagedEASYBus.Properties.Resources.MilliSekunde;
            lsOffset                        .Content = ManagedEASYBus.Properties.Resources.OffsetKorrektur;
            lsScale                         .Content = ManagedEASYBus.Properties.Resources.SteigungsKorrektur;
            lsTiefPassFilterWert            .Content = ManagedEASYBus.Properties.Resources.TiefPassFilter;
            cbVerwendeKanalInAufzeichnung   .Content = GDUSB1000UC.Properties.Resources.VerwendeKanalInAufzeichnung;
            
            // Captions are reset to plain texts first; MessBereichBelegen, the condition methods
            // and ÜberschriftFürErweiterteExpanderBoxSetzen then add their details.
            expEinstellungen            .Header = ManagedEASYBus.Properties.Resources.Einstellungen;
            expErweitert                .Header = ManagedEASYBus.Properties.Resources.Erweitert;
            expStartBedingung           .Header = GDUSB1000.Properties.Resources.StartBedingung;
            expStoppBedingung           .Header = GDUSB1000.Properties.Resources.StoppBedingung;

            // Order matters: the signal and unit boxes must hold selections before the condition
            // methods unbox cbStartSignal, cbStoppSignal and cbEinheit. MessartenBelegen precedes
            // MessBereichBelegen, which checks cbMessArt's selection.
            this.StartSignalBelegen();

            this.StoppSignalBelegen();
          
            this.MessartenBelegen();

            this.EinheitenBelegen();

            this.StartBedingungBelegen();

            this.StoppBedingungBelegen();

            this.MessBereichBelegen();

            this.HöhenKorrekturBelegen();

            ÜberschriftFürErweiterteExpanderBoxSetzen();
        }

        /// <summary>
        /// Alle Textfelder und ComboBoxen wenn der Emfang eines Wertes ansteht auf nichts eingelesen setzen
        /// </summary>
        private void AlleEinstellungenAufNichtEingelesenSetzen()
        {
            // Hidden, not Collapsed, keeps the layout in place while values are missing; each
            // setter makes its control visible again when its value arrives.
            this.tbOffset.Visibility = Visibility.Hidden;
            this.tbScale.Visibility = Visibility.Hidden;
            this.tbTiefPassFilterWert.Visibility = Visibility.Hidden;

            this.cbEinheit.Visibility = Visibility.Hidden;
            this.cbHöhenkorrektur.Visibility = Visibility.Hidden;
            this.tbHöhenKorrektur.Visibility = Visibility.Hidden;
            this.cbMessArt.Visibility = Visibility.Hidden;

            this.lEinheitSchwellWert1.Visibility = Visibility.Hidden;
            this.lEinheitSchwellWert2.Visibility = Visibility.Hidden;
            this.lEinheitSchwellWert3.Visibility = Visibility.Hidden;
            this.lEinheitSchwellWert4.Visibility = Visibility.Hidden;
            this.lsOffsetEinheit.Visibility = Visibility.Hidden;
            this.lsScaleEinheit.Visibility = Visibility.Hidden;


            // Variabeln des Bereiches auf Default setzen
            privGDUSB1000Eigenschaften.BereicheInitialisieren();

            // Relabels after the ranges are reset, so the threshold fields and headers show the
            // default range.
            this.SpracheÄndern();

            this.expGDUSB1000.IsExpanded = false;

            // Stays disabled until SetzeAnzeigeWert receives a value while the sensor is plugged
            // in.
            this.expGDUSB1000.IsEnabled = false;
        }

        /// <summary>
        /// Prüft ob die Zykluszeit der Aufzeichnung zu klein ist, um die
        /// beiden Signale voneinander zu unterscheiden. Wenn ja, wird das Stoppsignal
        /// auf das Startsignal gesetzt und gesperrt.
        /// </summary>
        private void ZyklusZeitPrüfen()
        {
            //Geprüft ob der Wert überhaupt umwandelbar ist
                Double dblTmp = 1;

                // "4" or "4.9" copies the start signal index to the stop box and disables it, "5"
                // re-enables the stop box, and non-numeric text changes nothing.
                if (Double.TryParse(this.tbZyklusZeitInMilliSekunden.Text, out dblTmp))
                {
                    if ((5) > dblTmp)
                    {
                        this.cbStoppSignal.SelectedIndex = this.cbStartSignal.SelectedIndex;

                        this.cbStoppSignal.IsEnabled = false;
                    }
                    else
                    {
                        this.cbStoppSignal.IsEnabled = true;
                    }
                }

        }
    }
}
