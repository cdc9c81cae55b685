/*
 * Receives values read from the device and stores each one in privGDUSB1000Eigenschaften together
 * with its status, then mirrors it in the controls; settings are also copied to and from
 * clEinstellungen. Most setters follow one order. They make their control visible, since
 * AlleEinstellungenAufNichtEingelesenSetzen hides them until a value arrives. They store the
 * value, show it or a fallback, and then refresh the derived texts through MessBereichBelegen and
 * ÜberschriftFürErweiterteExpanderBoxSetzen, which read back from the properties object. A status
 * of OK or Wert_nicht_eingelesen generally counts as usable. Text fields with a value-sending
 * LostFocus handler have it detached while their text is written.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusSerienNummern;
using GDUSB1000;
using ManagedEASYBus.EASYBusPegelWandler;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusMessArten;
using ManagedEASYBus.EASYBusEinheiten;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;
using EASYBusMessArten = ManagedEASYBus.EASYBusMessArten;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {
        #region Set Funktionen

        /// <summary>
        /// Setzt den anzuzeigenden Messbereichsstart
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="indblAnzeigeMinWert"></param>
        /// <param name="ini32DezimalPunktPosition"></param>
        public void SetzeAnzeigeWertMin(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Double indblAnzeigeMinWert, Int32 ini32DezimalPunktPosition)
        {
            // Stored before the redraw, because MessBereichBelegen reads the minimum back from the
            // properties object, not from these parameters.
            privGDUSB1000Eigenschaften.AnzeigeWertMinSetzen(inEASYBusFehlerMeldungen, indblAnzeigeMinWert, ini32DezimalPunktPosition);

            MessBereichBelegen();
        }

        /// <summary>
        /// Setzt den anzuzeigenden Messbereichsende
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="indblAnzeigeMaxWert"></param>
        /// <param name="ini32DezimalPunktPosition"></param>
        public void SetzeAnzeigeWertMax(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Double indblAnzeigeMaxWert, Int32 ini32DezimalPunktPosition)
        {
            // Same order as the minimum: store first, then redraw the thresholds and headers from
            // the stored value.
            privGDUSB1000Eigenschaften.AnzeigeWertMaxSetzen(inEASYBusFehlerMeldungen, indblAnzeigeMaxWert, ini32DezimalPunktPosition);

            MessBereichBelegen();
        }
        
        /// <summary>
        /// Setzt den anzuzeigenden Messwert, aktualisiert den Geräte-Header
        /// und blendet die Progressbar im Header aus, sobald eine Seriennummer vorliegt.
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="indblAnzeigeWert">Aktueller Wert</param>
        /// <param name="ini32DezimalPunktPosition"></param>
        public void SetzeAnzeigeWert(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen,Double indblAnzeigeWert,Int32 ini32DezimalPunktPosition)
        {
            // Without both objects the call does nothing, since the header text needs the device
            // identification.
            if ((null != this.privGDUSB1000Eigenschaften) && ( null != this.privIdentifikation))
            {
                //Statusdaten erzeugen
                if (!this.privbSensorIstAbgesteckt && (false == this.expGDUSB1000.IsEnabled))
                {
                    // The first value while the sensor is plugged in enables the device expander
                    // that the constructor and AlleEinstellungenAufNichtEingelesenSetzen disabled.
                    this.expGDUSB1000.IsEnabled = true;

                    EASYBusFehlerMeldungen.SprachAusgabe.Text(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden, (Double)EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.KeinSensor);
                }

                // Messwert setzen
                privGDUSB1000Eigenschaften.AnzeigeWertSetzen(inEASYBusFehlerMeldungen, indblAnzeigeWert, ini32DezimalPunktPosition);

                Int32 i32Tmp = 0;

                privGDUSB1000Eigenschaften.SerienNummerLesen(out i32Tmp);

                // The header is only rewritten once a serial number above 0 is stored; until then
                // the adapter text and the running progress bar from the constructor stay visible.
                if(0 < i32Tmp)
                {
                    #region == Kopfzeile-GerätesStatus ändern ==
                    // Interface names containing USB or COM get the "connected to" text and the
                    // interface name appended; any other interface shows only the device name and
                    // serial number.
                    if (true == this.privstrSchnittstelle.Contains("USB") || (true == this.privstrSchnittstelle.Contains("COM")))
                    {
                        // The header is the StackPanel built in the constructor, holding one
                        // TextBlock and one ProgressBar; the exact type checks skip any other
                        // header content.
                        if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                        {
                            StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;

                            foreach (UIElement UIE in stpTmp.Children)
                            {
                                if (typeof(TextBlock) == UIE.GetType())
                                {
                                    TextBlock tbGeräteInfo = UIE as TextBlock;

                                    // Clearing makes the device line the first line again, so the
                                    // lines appended below are rebuilt on every call instead of
                                    // piling up.
                                    tbGeräteInfo.Inlines.Clear();

                                    tbGeräteInfo.Inlines.Add(
                                        String.Format("{0} ({1}: {2}) {3} {4}",
                                                        this.privIdentifikation.GeräteBezeichnung,
                                                        ManagedEASYBus.Properties.Resources.SerienNummer,
                                                        this.privIdentifikation.SerienNummerText,
                                                        GDUSB1000UC.Properties.Resources.VerbundenAn,
                                                        this.privstrSchnittstelle));
                                }
                                else if (typeof(ProgressBar) == UIE.GetType())
                                {
                                    // Once a serial number is known the busy indicator is no
                                    // longer needed and is collapsed.
                                    ProgressBar pbTmp = UIE as ProgressBar;

                                    if (Visibility.Collapsed != pbTmp.Visibility)
                                    {
                                        pbTmp.Visibility = Visibility.Collapsed;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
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
                                        String.Format("{0} ({1}: {2})",
                                                        this.privIdentifikation.GeräteBezeichnung,
                                                        ManagedEASYBus.Properties.Resources.SerienNummer,
                                                        this.privIdentifikation.SerienNummerText));
                                }
                                else if (typeof(ProgressBar) == UIE.GetType())
                                {
                                    ProgressBar pbTmp = UIE as ProgressBar;

                                    if (Visibility.Collapsed != pbTmp.Visibility)
                                    {
                                        pbTmp.Visibility = Visibility.Collapsed;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region == Fehlermeldung ==
                    // Second header line: the error text for any status other than OK, otherwise
                    // the current value with its unit. Unlike the other setters, this includes
                    // Wert_nicht_eingelesen, which is treated as an error here.
                    if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK != inEASYBusFehlerMeldungen)
                    {
                        String strFehler = EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerMeldungen, indblAnzeigeWert);

                        if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                        {
                            StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;

                            foreach (UIElement UIE in stpTmp.Children)
                            {
                                if (typeof(TextBlock) == UIE.GetType())
                                {
                                    TextBlock tbGeräteInfo = UIE as TextBlock;

                                    // Text flattens the current content, so the error becomes a
                                    // new line under the device line; break stops after the first
                                    // TextBlock.
                                    String strTmp = tbGeräteInfo.Text;
                                    tbGeräteInfo.Inlines.Clear();
                                    tbGeräteInfo.Inlines.Add(String.Format("{0}\r\n{1}", strTmp, strFehler));

                                    break;
                                }
                            }
                        }

                        // Only Sensor_nicht_vorhanden together with the KeinSensor value unticks
                        // the recording checkbox and disables it; other errors leave the checkbox
                        // as it is.
                        if (inEASYBusFehlerMeldungen == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden
                            &&
                            indblAnzeigeWert == (Double)EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.KeinSensor)
                        {
                            //Wenn der Sensor nicht vorhanden ist muss die Aufzeichnung angehalten werden.

                            if (null != this.cbVerwendeKanalInAufzeichnung.IsChecked &&
                                this.cbVerwendeKanalInAufzeichnung.IsChecked.Value)
                            {
                                this.cbVerwendeKanalInAufzeichnung.IsChecked = false;
                            }


                            if (true == this.cbVerwendeKanalInAufzeichnung.IsEnabled)
                            {
                                this.cbVerwendeKanalInAufzeichnung.IsEnabled = false;
                            }
                        }
                    }
                    else
                    {
                        // An OK value re-enables the recording checkbox, so a re-plugged sensor
                        // can be selected again; the checkbox stays unticked until the user ticks
                        // it.
                        if (false == this.cbVerwendeKanalInAufzeichnung.IsEnabled)
                        {
                            this.cbVerwendeKanalInAufzeichnung.IsEnabled = true;
                        }

                        
                        // Default shown when the unit read does not assign another value.
                        EASYBusEinheiten.eEASYBusEinheiten eAnzeigeEinheit = EASYBusEinheiten.eEASYBusEinheiten.Ohne_Einheit;


                        this.privGDUSB1000Eigenschaften.AnzeigeEinheitLesen(out eAnzeigeEinheit);

                        if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                        {
                            StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;

                            foreach (UIElement UIE in stpTmp.Children)
                            {
                                if (typeof(TextBlock) == UIE.GetType())
                                {
                                    TextBlock tbGeräteInfo = UIE as TextBlock;

                                    String strTmp = tbGeräteInfo.Text;
                                    tbGeräteInfo.Inlines.Clear();
                                    // The value is formatted with the decimal point position
                                    // passed in and followed by the unit text read just above.
                                    tbGeräteInfo.Inlines.Add(
                                        String.Format("{0}\r\n{1}: {2} {3}",
                                                        strTmp,
                                                        GDUSB1000UC.Properties.Resources.AktuellerMessWert,
                                                        EASYBusHilfsFunktionen.FloatAlsTextGenerieren(indblAnzeigeWert,ini32DezimalPunktPosition),
                                                        EASYBusEinheiten.SprachAusgabe.Texte(eAnzeigeEinheit))
                                                        );

                                    break;
                                }
                            }
                        }
                    }
                    #endregion
                    #region neu aufgesetztes Feature in der Aufzeichnungs (TabItems ...) kenntlich machen
                    // The third line is added only while the channel is ticked for the next
                    // recording. It comes after the error or value line because each step reads
                    // back the current Text before appending.
                    if (null != this.cbVerwendeKanalInAufzeichnung.IsChecked && 
                        this.cbVerwendeKanalInAufzeichnung.IsChecked.Value) 
                    {
                        if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                        {
                            StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;
                            
                            foreach (UIElement UIE in stpTmp.Children)
                            {
                                if (typeof(TextBlock) == UIE.GetType())
                                {
                                    TextBlock tbGeräteInfo = UIE as TextBlock;

                                    String strTmp = tbGeräteInfo.Text;
                                    tbGeräteInfo.Inlines.Clear();
                                    tbGeräteInfo.Inlines.Add(String.Format("{0}\r\n{1}",
                                        strTmp,GDUSB1000UC.Properties.Resources.KanalWirdInNächsterAufzeichnungVerwendet));

                                    break;
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
        }


        /// <summary>
        /// Setzt die anzuzeigende Messart
        /// </summary>
        public void SetzeAnzeigeMessArt(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Int32 ini32AnzeigeMessArt)
        {
            // The measuring type is stored whatever its status, and the status is not checked
            // here.
            privGDUSB1000Eigenschaften.AnzeigeMessArtSetzen(inEASYBusFehlerMeldungen, ini32AnzeigeMessArt);
            // The box stays hidden until the first measuring type arrives.
            if (System.Windows.Visibility.Visible != cbMessArt.Visibility)
            {
                cbMessArt.Visibility = System.Windows.Visibility.Visible;
            }
            // The int is cast directly to the enum and selected by value; a number with no
            // matching entry leaves the box without a selection.
            this.cbMessArt.SelectedValue = (EASYBusMessArten.eEASYBusMessArten)ini32AnzeigeMessArt;

            // MessBereichBelegen adds the measuring type to the header only while this selection
            // exists.
            MessBereichBelegen();
        }

        /// <summary>
        /// Setzt die anzuzeigende Einheit
        /// </summary>
        public void SetzeAnzeigeEinheit(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Int32 ini32AnzeigeEinheit)
        {
            // The first unit message reveals the unit box and all unit labels together, regardless
            // of its status.
            if (System.Windows.Visibility.Visible != cbEinheit.Visibility)
            {
                cbEinheit.Visibility = System.Windows.Visibility.Visible;

                this.lsScaleEinheit.Visibility = System.Windows.Visibility.Visible;
                this.lsOffsetEinheit.Visibility = System.Windows.Visibility.Visible;

                this.lEinheitSchwellWert1.Visibility = System.Windows.Visibility.Visible;
                this.lEinheitSchwellWert2.Visibility = System.Windows.Visibility.Visible;
                this.lEinheitSchwellWert3.Visibility = System.Windows.Visibility.Visible;
                this.lEinheitSchwellWert4.Visibility = System.Windows.Visibility.Visible;
                this.lsEinheitSchwellWert5.Visibility = System.Windows.Visibility.Visible;
            }

            // Only a usable status stores the unit and updates the selection, range and header; on
            // error the previous unit stays.
            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == inEASYBusFehlerMeldungen ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == inEASYBusFehlerMeldungen))
            {
                privGDUSB1000Eigenschaften.AnzeigeEinheitSetzen(inEASYBusFehlerMeldungen, ini32AnzeigeEinheit);

                // Only units that EinheitenBelegen added can be selected: PPM units, Bit and
                // Ohne_Einheit. Any other value leaves no selection, and reading cbEinheit's
                // SelectedValue later then fails on unboxing.
                this.cbEinheit.SelectedValue = (EASYBusEinheiten.eEASYBusEinheiten)ini32AnzeigeEinheit;

                MessBereichBelegen();

                // Must follow MessBereichBelegen, because the extended header quotes
                // lEinheitSchwellWert1, which MessBereichBelegen has just relabelled with the new
                // unit.
                this.ÜberschriftFürErweiterteExpanderBoxSetzen();
            }

        }


        /// <summary>
        /// Setzt benutzerdefinierten Scale
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="indblScale"></param>
        public void SetzeScale(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Double indblScale)
        {
            //Eventhandler ausmelden
            this.tbScale.LostFocus -= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);

            if (System.Windows.Visibility.Visible != this.tbScale.Visibility)
            {
                this.tbScale.Visibility = System.Windows.Visibility.Visible;
            }

            // The value is stored together with its status even when the status is an error.
            privGDUSB1000Eigenschaften.ScaleSetzen(inEASYBusFehlerMeldungen, indblScale);

            if ((EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == inEASYBusFehlerMeldungen) ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == inEASYBusFehlerMeldungen))
            {
                // ToString and the Parse and TryParse calls that read the field back all use the
                // current culture, so the round trip is consistent.
                tbScale.Text = indblScale.ToString();

                tbScale.ToolTip = null;

                lsScale.ToolTip = null;
            }
            else
            {
                // On error the field shows 0, and the error text becomes the tooltip of both the
                // field and its label.
                tbScale.Text = "0";

                tbScale.ToolTip = EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerMeldungen, indblScale);

                lsScale.ToolTip = EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerMeldungen, indblScale);
            }

            // Both header refreshes read the stored scale, not the field text.
            MessBereichBelegen();

            ÜberschriftFürErweiterteExpanderBoxSetzen();

            //Eventhandler einloggen
            this.tbScale.LostFocus += new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
        }

        /// <summary>
        /// Setzt benutzerdefinierten Offset
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="indblOffset"></param>
        public void SetzeOffset(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Double indblOffset)
        {
            //Eventhandler ausmelden
            this.tbOffset.LostFocus -= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);

            if (System.Windows.Visibility.Visible != this.tbOffset.Visibility)
            {
                this.tbOffset.Visibility = System.Windows.Visibility.Visible;
            }


            // Same flow as SetzeScale: store, then show the value or 0 with the error tooltip,
            // then refresh both headers.
            privGDUSB1000Eigenschaften.OffsetSetzen(inEASYBusFehlerMeldungen, indblOffset);


            if ((EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == inEASYBusFehlerMeldungen) ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == inEASYBusFehlerMeldungen))
            {
                tbOffset.Text = indblOffset.ToString();

                tbOffset.ToolTip = null;

                lsOffset.ToolTip = null;
            }
            else
            {
                tbOffset.Text = "0";

                tbOffset.ToolTip = EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerMeldungen, indblOffset);

                lsOffset.ToolTip = EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerMeldungen, indblOffset);
            }


            MessBereichBelegen();

            ÜberschriftFürErweiterteExpanderBoxSetzen();

            //Eventhandler einloggen
            this.tbOffset.LostFocus += new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
        }

        /// <summary>
        /// Setzt die Startbedingung
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="ini32StartBedingung"></param>
        public void SetzeStartBedingung(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Int32 ini32StartBedingung)
        {
            // Only stores the condition; the start condition box selection is not changed here.
            privGDUSB1000Eigenschaften.StartBedingungSetzen(inEASYBusFehlerMeldungen, ini32StartBedingung);

            MessBereichBelegen();
        }

        /// <summary>
        /// setzt benutzerdiniertten TiefpassFilerWert
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="indblTiefPassFilter"></param>
        public void SetzeTiefPassFilter(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Double indblTiefPassFilter)
        {
            // Eventhandler ausloggen
            this.tbTiefPassFilterWert.LostFocus -= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);


            if (System.Windows.Visibility.Visible != tbTiefPassFilterWert.Visibility)
            {
                tbTiefPassFilterWert.Visibility = System.Windows.Visibility.Visible;
            }

            privGDUSB1000Eigenschaften.TiefPassFilterWertSetzen(inEASYBusFehlerMeldungen, indblTiefPassFilter);

            // Unlike scale and offset, the text is written regardless of status, with no 0
            // fallback or tooltip.
            this.tbTiefPassFilterWert.Text = indblTiefPassFilter.ToString();

            ÜberschriftFürErweiterteExpanderBoxSetzen();

            // Eventhandler einloggen
            this.tbTiefPassFilterWert.LostFocus += new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
        }

        /// <summary>
        /// Setzt Meter über normal Null Korektur Aktiv
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="ini32Aktiv"></param>
        public void SetzeMeterÜberNormalHöhenNullKorrekturAktiv(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Int32 ini32Aktiv)
        {
            // Eventhandler ausloggen
            this.cbHöhenkorrektur.Checked -= new RoutedEventHandler(cbHöhenkorrektur_Changed);
            // Both Checked and Unchecked are detached, so setting IsChecked below does not call
            // cbHöhenkorrektur_Changed.
            this.cbHöhenkorrektur.Unchecked -= new RoutedEventHandler(cbHöhenkorrektur_Changed);

            if (System.Windows.Visibility.Visible != cbHöhenkorrektur.Visibility)
            {
                cbHöhenkorrektur.Visibility = System.Windows.Visibility.Visible;
            }

            privGDUSB1000Eigenschaften.MeterÜberNormalHöhenNullKorrekturAktivSetzen(inEASYBusFehlerMeldungen, ini32Aktiv);


            if ((EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == inEASYBusFehlerMeldungen) ||
                (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.Wert_nicht_eingelesen == inEASYBusFehlerMeldungen))
            {
                // 0 means off: the checkbox is unticked and the height field is hidden but keeps
                // its space. Any non-zero value means on.
                if (0 == ini32Aktiv)
                {
                    this.cbHöhenkorrektur.IsChecked = false;

                    this.tbHöhenKorrektur.Visibility = System.Windows.Visibility.Hidden;

                    this.lsMeterÜberDemMeeresspiegel.Visibility = System.Windows.Visibility.Hidden;

                }
                else
                {
                    this.cbHöhenkorrektur.IsChecked = true;

                    // textbox, einsch
                    this.tbHöhenKorrektur.Visibility = System.Windows.Visibility.Visible;

                    this.lsMeterÜberDemMeeresspiegel.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                // On error the whole height correction group collapses.
                // SetzeMeterÜberNormalHöhenNull then ignores incoming heights, because it requires
                // the checkbox to be visible.
                this.cbHöhenkorrektur.IsChecked = false;

                this.tbHöhenKorrektur.Text = "0";

                this.cbHöhenkorrektur.Visibility = System.Windows.Visibility.Collapsed;

                this.tbHöhenKorrektur.Visibility = System.Windows.Visibility.Collapsed;

                this.lsMeterÜberDemMeeresspiegel.Visibility = System.Windows.Visibility.Collapsed;
            }


            ÜberschriftFürErweiterteExpanderBoxSetzen();

            // Eventhandler einloggen
            this.cbHöhenkorrektur.Checked   += new RoutedEventHandler(cbHöhenkorrektur_Changed);
            this.cbHöhenkorrektur.Unchecked += new RoutedEventHandler(cbHöhenkorrektur_Changed);
        }

        /// <summary>
        /// Setzt Meter über normal Null
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="ini32MeterÜberNormalHöhenNull"></param>
        public void SetzeMeterÜberNormalHöhenNull(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, Int32 ini32MeterÜberNormalHöhenNull)
        {
            // Eventhandler ausloggen
            this.tbHöhenKorrektur.LostFocus -= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);

            // Heights are accepted only while the checkbox is visible, that is after a usable
            // activation status has arrived.
            if (System.Windows.Visibility.Visible == cbHöhenkorrektur.Visibility)
            {
                if (System.Windows.Visibility.Visible != tbHöhenKorrektur.Visibility)
                {
                    tbHöhenKorrektur.Visibility = System.Windows.Visibility.Visible;
                }

                // The Int32 is narrowed to Int16 for storing and display; in an unchecked context
                // 70000 becomes 4464.
                privGDUSB1000Eigenschaften.MeterÜberNormalHöhenNullSetzen(inEASYBusFehlerMeldungen, (Int16)ini32MeterÜberNormalHöhenNull);

                tbHöhenKorrektur.Text = ((Int16)ini32MeterÜberNormalHöhenNull).ToString();

                ÜberschriftFürErweiterteExpanderBoxSetzen();
            }

            // Eventhandler einloggen
            this.tbHöhenKorrektur.LostFocus += new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
        }

        /// <summary>
        /// Setzt die vom Aufrufer übergebenen benutzerletzten Einstellungen auf die Controls
        /// </summary>
        /// <param name="inEinstellungen"></param>
        public void EinstellungenVonExternVornehmen(clEinstellungen inEinstellungen)
        {
            // Only cycle time, signals and conditions are applied. Unit, offset and scale from the
            // settings object are not written to the controls.
            this.tbZyklusZeitInMilliSekunden.Text = inEinstellungen.ZyklusZeit.ToString();
            // No handler is detached here, so these selections raise the boxes' SelectionChanged
            // handlers, including the stop-signal sync in cbStartSignal_SelectionChanged.
            this.cbStartSignal.SelectedValue = inEinstellungen.StartSignal;
            this.cbStoppSignal.SelectedValue = inEinstellungen.StoppSignal;
            this.cbStartBedingung.SelectedValue = inEinstellungen.StartBedingung;
            this.cbStoppBedingung.SelectedValue = inEinstellungen.StoppBedingung;
        }

        /// <summary>
        /// Eigenschaften an externe übergeben
        /// </summary>
        public clEinstellungen EinstellungenNachExternÜbergeben()
        {
            // Reads the controls directly. Parse throws when offset, scale or cycle time is not a
            // number, or when the cycle time does not fit UInt32. Every combo box needs a
            // selection for its cast.
            return new clEinstellungen((EASYBusEinheiten.eEASYBusEinheiten)cbEinheit.SelectedValue,
                                       Double.Parse(this.tbOffset.Text),
                                       Double.Parse(this.tbScale.Text),
                                       (GDUSB1000.Signale.eGDUSBSignale)this.cbStoppSignal.SelectedValue,
                                       (GDUSB1000.Signale.eGDUSBSignale)this.cbStartSignal.SelectedValue,
                                       (GDUSB1000.StartBedingungen.eStartBedingungen)this.cbStartBedingung.SelectedValue,
                                       (GDUSB1000.StoppBedingungen.eStoppBedingung)this.cbStoppBedingung.SelectedValue,
                                       UInt32.Parse(this.tbZyklusZeitInMilliSekunden.Text));
        }

        #endregion
    }
}
