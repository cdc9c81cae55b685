/*
 * Part of a WPF control for one GDUSB1000 that turns user input into device settings.
 * EventsBelegen attaches the handlers. Edits to text boxes, the height-correction checkbox and the
 * unit become EASYBus data packets, raised through the onWertÄndern delegate together with the
 * control's COM port number. Start and stop condition choices go straight to the shared
 * privGDUSB1000Eigenschaften object and relabel their expander headers. Other members stack the
 * expanders, write the serial number into the header and show or hide expanders when the sensor is
 * unplugged or user interaction is locked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusPegelWandler;
using ManagedEASYBus.EASYBusSerienNummern;
using GDUSB1000;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusMessArten;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {
        #region Variabeln
        /// <summary>
        /// Mit der COM-Port-Nummer anzusprechendes GDUSB1000.
        /// </summary>
        private GDUSB1000.GDUSB1000Eigenschaften privGDUSB1000Eigenschaften;

        /// <summary>
        /// Interface name. SetzeSerienNummer shows it in the header when it contains "USB" or
        /// "COM", and an unplugged sensor rebuilds privGDUSB1000Eigenschaften from it, so it must
        /// be set before either runs.
        /// </summary>
        private String privstrSchnittstelle;

        /// <summary>
        /// Verzeichniss, vom Exe-File-Pfad des Hosters
        /// </summary>
        private String privstrApplikationsVerzeichnis;

        /// <summary>
        /// Struktur mit den Anfangsbejngungen
        /// </summary>
        private InitGDUSB1000UserControl privInitialisation;

        /// <summary>
        /// USB-Kennung, die als Gerätebezeichnung auftaucht
        /// </summary>
        private String privstrUSBAdapterKennung;

        /// <summary>
        /// ID Struktur, für die SerienNummer
        /// </summary>
        private ManagedEASYBus.EASYBusSerienNummern.clGeräteIdentifikation privIdentifikation;

        /// <summary>
        /// Backing field of SensorIstAbgesteckt; it starts false, so setting false first changes
        /// nothing.
        /// </summary>
        private bool privbSensorIstAbgesteckt;

        #endregion

        #region Controls
        /// <summary>
        /// Subscribes the handlers once; running it a second time would add each handler again, so
        /// every event would then run its handler twice.
        /// </summary>
        private void EventsBelegen()
        { 
            // Einstellungen
            cbEinheit . SelectionChanged 	+= new SelectionChangedEventHandler(cbEinheit_SelectionChanged);

            // These boxes send their value on focus loss; TextFeldVerlassenUndWertSenden tells
            // them apart by their Name.
            tbScale			. LostFocus 	+= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
            tbOffset		. LostFocus 	+= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);
            tbTiefPassFilterWert.LostFocus 	+= new RoutedEventHandler(TextFeldVerlassenUndWertSenden);

            cbHöhenkorrektur.Checked 		+= new RoutedEventHandler(cbHöhenkorrektur_Changed);
            cbHöhenkorrektur.Unchecked	 	+= new RoutedEventHandler(cbHöhenkorrektur_Changed);
            tbHöhenKorrektur.LostFocus      += new RoutedEventHandler(TextFeldVerlassenUndWertSenden);

            // All four expanders share one handler, so resizing, expanding or collapsing any of
            // them restacks the ones below.
            expEinstellungen.SizeChanged 	+= new SizeChangedEventHandler(expStartBedingung_SizeChanged);
            expErweitert.SizeChanged		+= new SizeChangedEventHandler(expStartBedingung_SizeChanged);
            expStartBedingung.SizeChanged 	+= new SizeChangedEventHandler(expStartBedingung_SizeChanged);
            expStoppBedingung.SizeChanged	+= new SizeChangedEventHandler(expStartBedingung_SizeChanged);

            // The threshold and cycle-time boxes report each text change to TextFeldWertGeändert
            // instead of sending on focus loss.
            tbSchwellWert1 . TextChanged	+= new TextChangedEventHandler(TextFeldWertGeändert);
            tbSchwellWert2 . TextChanged	+= new TextChangedEventHandler(TextFeldWertGeändert);
            tbSchwellWert3 . TextChanged	+= new TextChangedEventHandler(TextFeldWertGeändert);
            tbSchwellWert4 . TextChanged	+= new TextChangedEventHandler(TextFeldWertGeändert);

            tbZyklusZeitInMilliSekunden . TextChanged += new TextChangedEventHandler(TextFeldWertGeändert);

            // zur Signalisierung, das eine Eingabe fertig erst wenn auch Entertaste gedrückt wurde

            tbHöhenKorrektur . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbOffset         . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbScale          . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);

            tbSchwellWert1   . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbSchwellWert2   . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbSchwellWert3   . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbSchwellWert4   . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbSchwellWert5   . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);

            tbTiefPassFilterWert        . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);
            tbZyklusZeitInMilliSekunden . PreviewKeyDown += new System.Windows.Input.KeyEventHandler(TextBoxPreviewKeyDown);



        }
        #endregion
        #region Events
        /// <summary>
        /// Emulates a vertical stack: each expander's top margin becomes the top margin plus
        /// ActualHeight of the one above. For example, Einstellungen at top 10 with height 120 puts
        /// Erweitert at 130, and Erweitert with height 80 then puts StartBedingung at 210. The
        /// three assignments must stay in this order because each reads the margin just written;
        /// left, right and bottom margins are kept.
        /// </summary>
        private void expStartBedingung_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.expErweitert.Margin =
                new Thickness(this.expErweitert.Margin.Left,
                              this.expEinstellungen.Margin.Top + this.expEinstellungen.ActualHeight,
                              this.expErweitert.Margin.Right,
                              this.expErweitert.Margin.Bottom);

            this.expStartBedingung.Margin =
                new Thickness(this.expStartBedingung.Margin.Left,
                              this.expErweitert.Margin.Top + expErweitert.ActualHeight,
                              this.expStartBedingung.Margin.Right,
                              this.expStartBedingung.Margin.Bottom);

            this.expStoppBedingung.Margin =
                new Thickness(this.expStoppBedingung.Margin.Left,
                              this.expStartBedingung.Margin.Top + this.expStartBedingung.ActualHeight,
                              this.expStoppBedingung.Margin.Right,
                              this.expStoppBedingung.Margin.Bottom);
        }

        /// <summary>
        /// Selection-Event der Startbedingung auslösen und die neu ermittelte Bedingung aufs GDUSB1000 senden. Manuelle Eingaben sind ebenfalls aktiv.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbStartBedingung_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // All three selections must exist, because a SelectedValue can be null while the lists
            // are being filled, and unboxing null in the casts below would throw.
            if (cbStartBedingung.SelectedValue != null && this.cbEinheit.SelectedValue != null && this.cbStartSignal.SelectedValue != null)

            {
                Double dblSchwellWert1 = 0.0;
                Double dblSchwellWert2 = 0.0;

                // A failed parse leaves 0, so empty or non-numeric text shows as 0 in the header;
                // parsing follows the current culture.
                Double.TryParse(tbSchwellWert1.Text, out dblSchwellWert1);
                Double.TryParse(tbSchwellWert2.Text, out dblSchwellWert2);

                // Expander Header beschriften
                String strTmp = String.Format("{0}: {1}",
                                              GDUSB1000.Properties.Resources.StartBedingung,
                                              GDUSB1000.StartBedingungen.SprachAusgabe.Texte(
                                                        (GDUSB1000.StartBedingungen.eStartBedingungen)cbStartBedingung.SelectedValue,
                                                        (GDUSB1000.Signale.eGDUSBSignale)cbStartSignal.SelectedValue,
                                                        dblSchwellWert1,
                                                        dblSchwellWert2,
                                                        (EASYBusEinheiten.eEASYBusEinheiten)cbEinheit.SelectedValue));

                expStartBedingung.Header = strTmp;


                // Einstellung an den GDUSB1000 schicken
                privGDUSB1000Eigenschaften.StartBedingungSetzen(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK,
                                                                (Int32)cbStartBedingung.SelectedValue);


                // Enables exactly the thresholds the condition reads: GößerAls only 1, KleinerAls
                // only 2, Zwischen and Außerhalb both, NichtStarten neither. kein has no case and
                // leaves both boxes as they were.
                switch ((GDUSB1000.StartBedingungen.eStartBedingungen)cbStartBedingung.SelectedValue)
                {
                    case (GDUSB1000.StartBedingungen.eStartBedingungen.NichtStarten):
                        this.tbSchwellWert1.IsEnabled = false;
                        this.tbSchwellWert2.IsEnabled = false;
                        break;

                    case (GDUSB1000.StartBedingungen.eStartBedingungen.GößerAls):
                        this.tbSchwellWert1.IsEnabled = true;
                        this.tbSchwellWert2.IsEnabled = false;
                        break;

                    case (GDUSB1000.StartBedingungen.eStartBedingungen.KleinerAls):
                        this.tbSchwellWert1.IsEnabled = false;
                        this.tbSchwellWert2.IsEnabled = true;
                        break;

                    case (GDUSB1000.StartBedingungen.eStartBedingungen.Zwischen):
                        this.tbSchwellWert1.IsEnabled = true;
                        this.tbSchwellWert2.IsEnabled = true;
                        break;

                    case (GDUSB1000.StartBedingungen.eStartBedingungen.Außerhalb):
                        this.tbSchwellWert1.IsEnabled = true;
                        this.tbSchwellWert2.IsEnabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Selection-Event der Stoppbedingung auslösen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbStoppBedingung_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same guard as for the start condition: all three selections must be non-null before
            // the unboxing casts below.
            if (cbStoppBedingung.SelectedValue != null && this.cbEinheit.SelectedValue != null && this.cbStoppSignal.SelectedValue != null)
            {
                Double dblSchwellWert3 = 0.0;
                Double dblSchwellWert4 = 0.0;

                Double.TryParse(tbSchwellWert3.Text, out dblSchwellWert3);
                Double.TryParse(tbSchwellWert4.Text, out dblSchwellWert4);

                // Expander Header beschriften
                String strTmp = String.Format("{0}: {1}",
                                              GDUSB1000.Properties.Resources.StoppBedingung,
                                              GDUSB1000.StoppBedingungen.SprachAusgabe.Texte(
                                                        (GDUSB1000.StoppBedingungen.eStoppBedingung)cbStoppBedingung.SelectedValue,
                                                        (GDUSB1000.Signale.eGDUSBSignale)cbStoppSignal.SelectedValue,
                                                        dblSchwellWert3,
                                                        dblSchwellWert4,
                                                        (EASYBusEinheiten.eEASYBusEinheiten)cbEinheit.SelectedValue));

                // The header is set first, then the condition alone is sent as its enum integer,
                // e.g. Außerhalb as 5.
                expStoppBedingung.Header = strTmp;


                // Einstellung an den GDUSB1000 schicken
                privGDUSB1000Eigenschaften.StoppBedingungSetzen(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK,
                                                                (int)cbStoppBedingung.SelectedValue);


                // Boxes 3 and 4 follow the start-condition pattern. The two time-based conditions
                // enable only box 5, NichtStoppen disables all three, and kein leaves them
                // unchanged.
                switch ((GDUSB1000.StoppBedingungen.eStoppBedingung)cbStoppBedingung.SelectedValue)
                {
                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.NichtStoppen):
                        this.tbSchwellWert3.IsEnabled = false;
                        this.tbSchwellWert4.IsEnabled = false;
                        this.tbSchwellWert5.IsEnabled = false;
                        break;

                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.LaengeNach5Sekunden):
                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.NichtStoppen_manuellerStopp):
                        this.tbSchwellWert3.IsEnabled = false;
                        this.tbSchwellWert4.IsEnabled = false;
                        this.tbSchwellWert5.IsEnabled = true;
                        break;

                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.GößerAls):
                        this.tbSchwellWert3.IsEnabled = true;
                        this.tbSchwellWert4.IsEnabled = false;
                        this.tbSchwellWert5.IsEnabled = false;
                        break;

                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.KleinerAls):
                        this.tbSchwellWert3.IsEnabled = false;
                        this.tbSchwellWert4.IsEnabled = true;
                        this.tbSchwellWert5.IsEnabled = false;
                        break;

                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.Zwischen):
                        this.tbSchwellWert3.IsEnabled = true;
                        this.tbSchwellWert4.IsEnabled = true;
                        this.tbSchwellWert5.IsEnabled = false;
                        break;

                    case (GDUSB1000.StoppBedingungen.eStoppBedingung.Außerhalb):
                        this.tbSchwellWert3.IsEnabled = true;
                        this.tbSchwellWert4.IsEnabled = true;
                        this.tbSchwellWert5.IsEnabled = false;
                        break;
                }
            }

        }

        /// <summary>
        /// senden des Events wenn der Wert geändert wurde
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextFeldVerlassenUndWertSenden(object sender, RoutedEventArgs e)
        {
            // Runs only with a subscriber. The sender must be a TextBox, since the cast result's
            // Name is read directly. The matching branch fills EASYBusDatenPaket, and only a built
            // packet is raised.
            if ((null != this.onWertÄndern) && (null != sender))
            {
                TextBox txbTmp = sender as TextBox;

                clEASYBusDatenPaket EASYBusDatenPaket = null;

                evtargWertGeändert evtWertGeändert = null;

                // Defaults for the unused numeric argument of each packet: the double stays 0 for
                // integer settings and the integer stays 0 for double settings.
                Double dblTmp = 0;

                Int32 i32Hilfsvariable = 0;

                #region == Höhenkorrektur geändert ==
                if (tbHöhenKorrektur.Name == txbTmp.Name)
                {
                    // Height correction must parse as Int32 and travels in the integer argument;
                    // "12.5" or empty text fails and nothing is sent.
                    if (Int32.TryParse(tbHöhenKorrektur.Text, out i32Hilfsvariable))
                    {
                        EASYBusDatenPaket = new clEASYBusDatenPaket();

                        EASYBusDatenPaket.EASYBusDatenPaket(1, eEASYBusBefehl.MeterÜberNormalHöhenNull, dblTmp, i32Hilfsvariable, ePegelWandler.Nicht_Vorhanden);
                    }
                }
                #endregion
                #region == Offset geändert ==
                else if (tbOffset.Name == txbTmp.Name)
                {
                    // Offset and scale parse as Double in the current culture and travel in the
                    // double argument; invalid text sends nothing.
                    if (Double.TryParse(tbOffset.Text, out dblTmp))
                    {
                        EASYBusDatenPaket = new clEASYBusDatenPaket();

                        EASYBusDatenPaket.EASYBusDatenPaket(1, eEASYBusBefehl.AnzeigeWertOffset, dblTmp, i32Hilfsvariable, ePegelWandler.Nicht_Vorhanden);
                    }
                }
                #endregion
                #region == Scale geändert ==
                else if (tbScale.Name == txbTmp.Name)
                {
                    if (Double.TryParse(tbScale.Text, out dblTmp))
                    {
                        EASYBusDatenPaket = new clEASYBusDatenPaket();

                        EASYBusDatenPaket.EASYBusDatenPaket(1, eEASYBusBefehl.AnzeigeWertScale, dblTmp, i32Hilfsvariable, ePegelWandler.Nicht_Vorhanden);
                    }
                }
                #endregion
                #region == ZyklusZeit geändert ==
                else if (tbZyklusZeitInMilliSekunden.Name == txbTmp.Name)
                {
                    // Cycle time builds no packet. Below 5 ms, e.g. 3, the stop signal is forced
                    // to the start signal's index and locked; 5 or more unlocks it. An unparsable
                    // value leaves the lock state unchanged.
                    if (Double.TryParse(tbZyklusZeitInMilliSekunden.Text, out dblTmp))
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
                #endregion
                #region == Tiefpassfilterwert geändert ==
                else if (tbTiefPassFilterWert.Name == txbTmp.Name)
                {
                    if (Double.TryParse(tbTiefPassFilterWert.Text, out dblTmp))
                    {
                        EASYBusDatenPaket = new clEASYBusDatenPaket();

                        // The filter value is sent in hundredths via the integer argument: 0.25
                        // becomes 25. Math.Round rounds halves to even, so 0.125 gives 12.5 and
                        // then 12.
                        i32Hilfsvariable = (int)Math.Round(dblTmp * 100);

                        // The double argument is overwritten with this fixed constant only after
                        // the scaling above has consumed the typed value.
                        dblTmp = 346.0;

                        EASYBusDatenPaket.EASYBusDatenPaket(1, 
                                                            eEASYBusBefehl.TiefPassfilterWert, 
                                                            dblTmp, 
                                                            i32Hilfsvariable, 
                                                            ePegelWandler.Nicht_Vorhanden);
                    }
                }
                #endregion
               

                // Delegate BeginInvoke runs the handler on a thread-pool thread with a null sender
                // and requires exactly one subscriber. With no EndInvoke here, the caller does not
                // wait for the handler to finish.
                if (null != EASYBusDatenPaket)
                {
                    // Pairs the packet with ComPortNummer so the receiver gets the port together
                    // with the setting.
                    evtWertGeändert = new evtargWertGeändert(this.ComPortNummer,EASYBusDatenPaket);

                    this.onWertÄndern.BeginInvoke(null, evtWertGeändert, null, null);
                }
            }
        }

        /// <summary>
        /// Korrekturwert Höhenmeter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbHöhenkorrektur_Changed(object sender, RoutedEventArgs e)
        {
            // Handles both Checked and Unchecked.
            if (null != this.onWertÄndern)
            {
                clEASYBusDatenPaket EASYBusDatenPaket = new clEASYBusDatenPaket();

                Int32 i32Hilfsvariable = 0;

                // IsChecked is a nullable bool, so only true sends 1, while false and
                // indeterminate both send 0.
                if (true == this.cbHöhenkorrektur.IsChecked)
                {
                    i32Hilfsvariable = 1;
                }


                // The on/off flag travels in the integer argument; the double argument is a fixed
                // constant.
                EASYBusDatenPaket.EASYBusDatenPaket(1,
                                                    eEASYBusBefehl.MeterÜberNormalHöhenNullKorrekturAktiv,
                                                    32.0,
                                                    i32Hilfsvariable,
                                                    ePegelWandler.Nicht_Vorhanden);

                evtargWertGeändert evtWertGeändert = new evtargWertGeändert(this.ComPortNummer,EASYBusDatenPaket);

                this.onWertÄndern.BeginInvoke(null, evtWertGeändert, null, null);
            }
        }

        /// <summary>
        /// Anzeigeeinheit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEinheit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Eventhandler ausloggen
            cbEinheit.SelectionChanged   -= new SelectionChangedEventHandler(cbEinheit_SelectionChanged);
    
            // The handler is detached around this block and reattached at the end. Removing it via
            // a new delegate instance works because delegates compare by target and method.
            if ((null != this.onWertÄndern) && (null != cbEinheit) && (null != cbEinheit.Items) &&
                (cbEinheit.Items.Count > 0) && (null != cbEinheit.SelectedValue))
            {
                clEASYBusDatenPaket EASYBusDatenPaket = new clEASYBusDatenPaket();

                // The selected unit's enum value is sent as an integer in the integer argument.
                Int32 i32Hilfsvariable = (Int32)((EASYBusEinheiten.eEASYBusEinheiten)cbEinheit.SelectedValue);

                EASYBusDatenPaket.EASYBusDatenPaket(1,eEASYBusBefehl.AnzeigeEinheit, 0.0, i32Hilfsvariable, ePegelWandler.Nicht_Vorhanden);
    
                evtargWertGeändert evtWertGeändert = new evtargWertGeändert(this.ComPortNummer, EASYBusDatenPaket);
                
                IAsyncResult Async = this.onWertÄndern.BeginInvoke(null, evtWertGeändert, null, null);
                
                // Unlike the other senders, this one waits: after a 10 ms pause, EndInvoke blocks
                // the UI thread until the subscriber returns and rethrows any exception the
                // subscriber threw.
                Thread.Sleep(10);
                
                this.onWertÄndern.EndInvoke(Async);
            }
            // EventHandler Einloggen
            cbEinheit.SelectionChanged   += new SelectionChangedEventHandler(cbEinheit_SelectionChanged);
        }
        #endregion
        #region SetFunctions


        /// <summary>
        /// Setzt die SerienNummer
        /// </summary>
        /// <param name="inEASYBusFehlerMeldungen"></param>
        /// <param name="inui32SerienNummer"></param>
        public void SetzeSerienNummer(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, UInt32 inui32SerienNummer)
        {
            // Seriennummer in den Eigenschaften ablegen
            privGDUSB1000Eigenschaften.SerienNummerSetzen(inEASYBusFehlerMeldungen, (Int32)inui32SerienNummer);

            // The serial number is stored, then read back, and the header changes only when the
            // read reports OK. In the default unchecked context, values above Int32.MaxValue
            // survive the UInt32/Int32 round trip, e.g. 3000000000 becomes -1294967296 and back.
            Int32 i32SerienNummer = 0;

            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK ==
                privGDUSB1000Eigenschaften.SerienNummerLesen(out i32SerienNummer))
            {
                // Geräteidentifizieren
                this.privIdentifikation = new clGeräteIdentifikation((UInt32)i32SerienNummer);

                // Contains is case-sensitive, so "USB1" or "COM3" adds the "connected to" part
                // while "com3" does not.
                if ((true == this.privstrSchnittstelle.Contains("USB")) || (true == this.privstrSchnittstelle.Contains("COM")))
                {
                    #region == Kopfzeile-GerätesStatus ändern ==
                    // The header must be exactly a StackPanel, not a subclass, and must not be
                    // null, since GetType is called on it.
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
                                    String.Format("{0} ({1}: {2}) {3} {4}",
                                                    this.privIdentifikation.GeräteBezeichnung,
                                                    ManagedEASYBus.Properties.Resources.SerienNummer,
                                                    this.privIdentifikation.SerienNummerText,
                                                    GDUSB1000UC.Properties.Resources.VerbundenAn,
                                                    this.privstrSchnittstelle));

                                // Stops at the first TextBlock, so any later TextBlocks in the
                                // header keep their text.
                                break;
                            }
                        }

                    }
                    #endregion
                }
                else
                {
                    #region == Kopfzeile-GerätesStatus ändern ==
                    // Same search as above, but the text omits the interface part.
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

                                break;
                            }
                        }

                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// prüft den zustand
        /// </summary>
        public bool SensorIstAbgesteckt
        {
            get { return privbSensorIstAbgesteckt; }
            // Acts only on a change. Unplugging unchecks recording use, collapses the four setting
            // expanders, replaces privGDUSB1000Eigenschaften with a fresh object for the same
            // interface and resets the settings display. Plugging back in shows the expanders and
            // the header's progress bar.
            set
            {
                if (value != privbSensorIstAbgesteckt)
                {
                    // PrivateVariabeln setzen
                    this.privbSensorIstAbgesteckt = value;

                    if (this.privbSensorIstAbgesteckt)
                    {
                        // IsChecked is nullable; an indeterminate state is left untouched.
                        if (null != this.cbVerwendeKanalInAufzeichnung.IsChecked && 
                            this.cbVerwendeKanalInAufzeichnung.IsChecked.Value)
                        {
                            this.cbVerwendeKanalInAufzeichnung.IsChecked = false;
                        }
                        
                        this.expEinstellungen.Visibility = Visibility.Collapsed;
                        this.expErweitert.Visibility = Visibility.Collapsed;
                        this.expStartBedingung.Visibility = Visibility.Collapsed;
                        this.expStoppBedingung.Visibility = Visibility.Collapsed;



                        // Neuen Datenbereich einlesen
                        this.privGDUSB1000Eigenschaften = new GDUSB1000Eigenschaften(this.privstrSchnittstelle);

                        // Alles aus Bereichorientierten Controls rausnehmen
                        this.AlleEinstellungenAufNichtEingelesenSetzen();
                    }
                    else
                    {
                        this.expEinstellungen.Visibility = Visibility.Visible;
                        this.expErweitert.Visibility = Visibility.Visible;
                        this.expStartBedingung.Visibility = Visibility.Visible;
                        this.expStoppBedingung.Visibility = Visibility.Visible;

                        #region Kopfzeile-GerätesStatus ändern
                        // Unlike SetzeSerienNummer, this casts without a type check, so the header
                        // must be a StackPanel here or the loop fails on null.
                        StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;

                        foreach (UIElement UIE in stpTmp.Children)
                        {
                            if (typeof(ProgressBar) == UIE.GetType())
                            {
                                ProgressBar pbTmp = UIE as ProgressBar;

                                // Visibility is written only when it differs, and the loop stops
                                // at the first ProgressBar.
                                if (Visibility.Visible != pbTmp.Visibility)
                                {
                                    pbTmp.Visibility = Visibility.Visible;
                                }

                                break;
                            }
                        }
                        #endregion
                    }
                }
            }
            
        }
        #endregion
        /// <summary>
        /// Locking expands the device, settings and advanced expanders, collapses and hides the
        /// start and stop expanders, and hides the header's progress bar. Unlocking only makes
        /// start and stop visible again. Either way the four inner expanders are disabled or
        /// enabled, while expGDUSB1000 keeps its state.
        /// </summary>
        public void BenutzerInteraktionVerbieten(Boolean inbBenutzerInteraktionVerbieten)
        {
            if(true == inbBenutzerInteraktionVerbieten)
            {
                this.expGDUSB1000.IsExpanded = true;
                this.expEinstellungen.IsExpanded = true;
                this.expErweitert.IsExpanded = true;

                this.expStartBedingung.IsExpanded = false;
                this.expStoppBedingung.IsExpanded = false;

                this.expStartBedingung.Visibility = Visibility.Collapsed;
                this.expStoppBedingung.Visibility = Visibility.Collapsed;

                #region == Kopfzeile-GerätesStatus ändern ==
                // Same exact-type header search as in SetzeSerienNummer, here for the first
                // ProgressBar.
                if (typeof(StackPanel) == this.expGDUSB1000.Header.GetType())
                {
                    StackPanel stpTmp = this.expGDUSB1000.Header as StackPanel;

                    foreach (UIElement UIE in stpTmp.Children)
                    {
                        if (typeof(ProgressBar) == UIE.GetType())
                        {
                            ProgressBar pbTmp = UIE as ProgressBar;

                            if (Visibility.Collapsed != pbTmp.Visibility)
                            {
                                pbTmp.Visibility = Visibility.Collapsed;
                            }

                            break;
                        }
                    }


                }
                #endregion


            }
            else
            {
                // This shows start and stop even after SensorIstAbgesteckt has collapsed them, so
                // the order of calls between the two decides the final visibility.
                this.expStartBedingung.Visibility =  Visibility.Visible;
                this.expStoppBedingung.Visibility =  Visibility.Visible;

            }


            this.expEinstellungen.IsEnabled = !inbBenutzerInteraktionVerbieten;
            this.expErweitert.IsEnabled = !inbBenutzerInteraktionVerbieten;


            this.expStartBedingung.IsEnabled = !inbBenutzerInteraktionVerbieten;
            this.expStoppBedingung.IsEnabled = !inbBenutzerInteraktionVerbieten;
        }
    }



}
