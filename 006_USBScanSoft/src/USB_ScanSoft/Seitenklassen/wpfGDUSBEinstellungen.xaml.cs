/*
 * Settings dialog for a GDUSB1000 device. The constructor copies an InitGDUSB1000UserControl
 * settings object into localized labels, four enum combo boxes, two check boxes and two text
 * boxes, and OK reads them back into a new settings object. The four Belegen methods must run
 * before anything reads a combo selection, because StoppBedingungPrüfen casts SelectedValue and
 * ZyklusZeitPrüfen copies the start-signal index. While the dialog is open, the cycle-time box
 * enables or disables the stop-signal combo, and the stop-condition combo enables or disables the
 * stop-time box. Einstellungen returns the object given to the constructor until OK succeeds, then
 * the new one.
 */
using System;

using GDUSB1000;
using static GDUSB1000UC.GDUSB1000UserControl;
using ManagedEASYBus.EASYBusMessArten;
using Signale = GDUSB1000.Signale;
using StartBedingungen = GDUSB1000.StartBedingungen;
using StoppBedingungen = GDUSB1000.StoppBedingungen;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für wpfGDUSBEinstellungen.xaml
    /// </summary>
    public partial class wpfGDUSBEinstellungen : System.Windows.Window
    {
        /// <summary>
        /// Settings the dialog works on. It starts as the constructor argument and is replaced only
        /// when OK builds a new object without an exception.
        /// </summary>
        private InitGDUSB1000UserControl privInitialisation;

        /// <summary>
        /// Fills the combo with one entry per eStartBedingungen value. On the first call the combo
        /// is empty, so the stored StartBedingung is selected. On a later call the user's current
        /// choice is read before clearing and is selected again, so rebuilding the list keeps the
        /// selection.
        /// </summary>
        public void StartBedingungBelegen()
        {
            cbStartBedingung.DisplayMemberPath = StartBedingungen.SprachAusgabe.DisplayMemberPath;
            cbStartBedingung.SelectedValuePath = StartBedingungen.SprachAusgabe.SelectedValuePath;

            StartBedingungen.eStartBedingungen eStartBed = privInitialisation.StartBedingung;

            if (0 < cbStartBedingung.Items.Count)
            {
                eStartBed = (StartBedingungen.eStartBedingungen)cbStartBedingung.SelectedValue;
                cbStartBedingung.Items.Clear();
            }

            // Enum.GetValues yields every declared value, each wrapped in a combo entry whose
            // display and value members are named by the paths set above.
            foreach (int z in Enum.GetValues(typeof(StartBedingungen.eStartBedingungen)))
                cbStartBedingung.Items.Add(new StartBedingungen.SprachAusgabe.clComboBoxEintrag((StartBedingungen.eStartBedingungen)z));

            cbStartBedingung.SelectedValue = eStartBed;
        }

        /// <summary>
        /// Same pattern as StartBedingungBelegen for the stop condition: the stored value on the
        /// first fill, the current selection on a refill.
        /// </summary>
        public void StoppBedingungBelegen()
        {
            cbStoppBedingung.DisplayMemberPath = StoppBedingungen.SprachAusgabe.DisplayMemberPath;
            cbStoppBedingung.SelectedValuePath = StoppBedingungen.SprachAusgabe.SelectedValuePath;

            StoppBedingungen.eStoppBedingung eStoppBed = privInitialisation.StoppBedingung;

            if (0 < cbStoppBedingung.Items.Count)
            {
                eStoppBed = (StoppBedingungen.eStoppBedingung)cbStoppBedingung.SelectedValue;
                cbStoppBedingung.Items.Clear();
            }

            foreach(int z in Enum.GetValues(typeof(StoppBedingungen.eStoppBedingung)))
                cbStoppBedingung.Items.Add(new StoppBedingungen.SprachAusgabe.clComboBoxEintrag((StoppBedingungen.eStoppBedingung)z));

            cbStoppBedingung.SelectedValue = eStoppBed;
        }

        /// <summary>
        /// Same fill-and-keep-selection pattern for the start signal, using the eGDUSBSignale
        /// values.
        /// </summary>
        private void StartSignalBelegen()
        {
            Signale.eGDUSBSignale eStartSignal = privInitialisation.StartSignal;

            cbStartSignal.DisplayMemberPath = Signale.SprachAusgabe.DisplayMemberPath;
            cbStartSignal.SelectedValuePath = Signale.SprachAusgabe.SelectedValuePath;

            if(0 < cbStartSignal.Items.Count)
            {
                eStartSignal = (Signale.eGDUSBSignale)cbStartSignal.SelectedValue;
                cbStartSignal.Items.Clear();
            }
            foreach(int z in Enum.GetValues(typeof(Signale.eGDUSBSignale)))
                cbStartSignal.Items.Add(new Signale.SprachAusgabe.clComboBoxEintrag((Signale.eGDUSBSignale)z));

            cbStartSignal.SelectedValue = eStartSignal;
        }

        /// <summary>
        /// Lists the same eGDUSBSignale values in the same order as the start-signal combo, so
        /// equal indexes mean equal signals, which ZyklusZeitPrüfen relies on.
        /// </summary>
        private void StoppSignalBelegen()
        {
            Signale.eGDUSBSignale eStoppSignal = privInitialisation.StoppSignal;

            cbStoppSignal.DisplayMemberPath = Signale.SprachAusgabe.DisplayMemberPath;
            cbStoppSignal.SelectedValuePath = Signale.SprachAusgabe.SelectedValuePath;

            if(0 < cbStoppSignal.Items.Count)
            {
                eStoppSignal = (Signale.eGDUSBSignale)cbStoppSignal.SelectedValue;
                cbStoppSignal.Items.Clear();
            }
            foreach(int z in Enum.GetValues(typeof(Signale.eGDUSBSignale)))
                cbStoppSignal.Items.Add(new Signale.SprachAusgabe.clComboBoxEintrag((Signale.eGDUSBSignale)z));
            cbStoppSignal.SelectedValue = eStoppSignal;
        }

        /// <summary>
        /// After Cancel or a failed OK this is still the constructor's object.
        /// </summary>
        public InitGDUSB1000UserControl Einstellungen
        {
            get
            {
                return privInitialisation;
            }
        }

        /// <summary>
        /// The combos are filled before their SelectedValue is set and before the two check methods
        /// run, since both checks read combo selections.
        /// </summary>
        public wpfGDUSBEinstellungen(InitGDUSB1000UserControl inInitialisation)
        {
            privInitialisation = inInitialisation;
            InitializeComponent();

            this.Title = ManagedEASYBus.Properties.Resources.Einstellungen;

            // Labeltexte
            lsGDUSBEinstellungen.Content = ManagedEASYBus.Properties.Resources.Einstellungen;
            lsMilliSekunden.Content = ManagedEASYBus.Properties.Resources.MilliSekunde;
            lsStartSignal.Content = GDUSB1000.Properties.Resources.StartSignal;
            lsStoppSignal.Content = GDUSB1000.Properties.Resources.StoppSignal;
            lsSekunden.Content = ManagedEASYBus.Properties.Resources.Sekunde;
            lsStoppNachNSekunden.Content = GDUSB1000.Properties.Resources.SchwellWert5OderStoppZeit;
            lsZyklusZeit.Content = ManagedEASYBus.Properties.Resources.ZyklusZeit;

            // Checkboxentext
            cbVerwendeKanalInAufzeichnung.Content = GDUSB1000UC.Properties.Resources.VerwendeKanalInAufzeichnung;
            cbGrossAnzeige.Content = ManagedEASYBus.Properties.Resources.AnzeigenDarstellungWährendAufzeichnungAktivieren;

            // Buttontexte
            btnAbbrechen.Content = USBMehrfachAusleseSoftware.Properties.Resources.btnAbbrechen;
            btnOK.Content = USBMehrfachAusleseSoftware.Properties.Resources.btnOK;


            StartBedingungBelegen();
            StartSignalBelegen();
            StoppBedingungBelegen();
            StoppSignalBelegen();

            cbStartBedingung.SelectedValue = privInitialisation.StartBedingung;
            cbStartSignal.SelectedValue = privInitialisation.StartSignal;
            cbStoppBedingung.SelectedValue = privInitialisation.StoppBedingung;
            cbStoppSignal.SelectedValue = privInitialisation.StoppSignal;

            cbVerwendeKanalInAufzeichnung.IsChecked = privInitialisation.VerwendeKanalInAufzeichnung;

            textBox1.Text = privInitialisation.ZyklusZeit.ToString();
            tbStoppZeit.Text = privInitialisation.TriggerSchwelle5OderStoppZeitInSekunden.ToString();
            cbGrossAnzeige.IsChecked = privInitialisation.GrossAnzeigeAktivieren;
            // Applies the enable rules once for the loaded values, because the handlers below are
            // attached afterwards and do not fire for this initial state.
            ZyklusZeitPrüfen();
            StoppBedingungPrüfen();

            this.TabIndex = 0;
            // Both focus events run ZyklusZeitPrüfen, so leaving the cycle-time box by mouse, Tab
            // or Enter re-checks the value.
            textBox1.LostFocus += new RoutedEventHandler(textBox1_LostFocus);


            textBox1.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(textBox1_LostKeyboardFocus);
            textBox1.PreviewKeyUp += new KeyEventHandler(textBox1_PreviewKeyUp);
            cbStoppBedingung.SelectionChanged +=new SelectionChangedEventHandler(cbStoppBedingung_SelectionChanged);
        }

        private void cbStoppBedingung_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            StoppBedingungPrüfen();
        }

        /// <summary>
        /// Enter is marked handled and moves focus to the next element in tab order, which fires
        /// the lost-focus handlers and so the cycle-time check.
        /// </summary>
        private void textBox1_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (Key.Return == e.Key)
            {

                e.Handled = true;
                TraversalRequest tReq = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement currentElement = Keyboard.FocusedElement as UIElement;
                if (currentElement != null)
                {
                    currentElement.MoveFocus(tReq);
                }
            }
        }

        private void textBox1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ZyklusZeitPrüfen();
        }

        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            ZyklusZeitPrüfen();
        }

        /// <summary>
        /// A cycle time below 5 forces the stop signal to the start signal's entry and locks the
        /// combo; 5 or more unlocks it. Example: "2" copies the start index into cbStoppSignal and
        /// disables it, while "10" enables it. Text that does not parse as a double leaves the
        /// combo as it was.
        /// </summary>
        private void ZyklusZeitPrüfen()
        {
            double dblZeit = 1;
            if (double.TryParse(textBox1.Text, out dblZeit))
            {
                if (5 > dblZeit)
                {
                    cbStoppSignal.SelectedIndex = cbStartSignal.SelectedIndex;
                    cbStoppSignal.IsEnabled = false;
                }
                else
                    cbStoppSignal.IsEnabled = true;
            }
        }

        /// <summary>
        /// The stop-time box is editable only for LaengeNach5Sekunden and
        /// NichtStoppen_manuellerStopp and disabled for every other stop condition; its text is
        /// still parsed and passed on OK either way.
        /// </summary>
        private void StoppBedingungPrüfen()
        {
            StoppBedingungen.eStoppBedingung eStoppBedingung = (StoppBedingungen.eStoppBedingung)cbStoppBedingung.SelectedValue;
            
            if (StoppBedingungen.eStoppBedingung.LaengeNach5Sekunden == eStoppBedingung || StoppBedingungen.eStoppBedingung.NichtStoppen_manuellerStopp == eStoppBedingung)
            {
                tbStoppZeit.IsEnabled = true;
            }
            else
            {
                tbStoppZeit.IsEnabled = false;
            }
        }


        /// <summary>
        /// Setting DialogResult closes the dialog with false, and Einstellungen keeps the object
        /// passed in.
        /// </summary>
        private void btnAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Builds a complete new settings object from the current controls. privInitialisation is
        /// assigned only after the constructor call and both Int32.Parse calls succeed, so a parse
        /// exception leaves the old settings in place.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                privInitialisation = new InitGDUSB1000UserControl
                    (
                    (StartBedingungen.eStartBedingungen)cbStartBedingung.SelectedValue,
                    (Signale.eGDUSBSignale)cbStartSignal.SelectedValue,
                    (StoppBedingungen.eStoppBedingung)cbStoppBedingung.SelectedValue,
                    (Signale.eGDUSBSignale)cbStoppSignal.SelectedValue,
                    0,
                    Int32.Parse(textBox1.Text), 0,
                    cbVerwendeKanalInAufzeichnung.IsChecked.Value,
                    "",
                    Int32.Parse(tbStoppZeit.Text),
                    cbGrossAnzeige.IsChecked.Value
                    );
                // Reached only after the assignment, so a true result always comes with the new
                // settings.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // ungültige Eingabe (z. B. Zeit mit Nachkommastellen) melden, der Dialog bleibt zum Korrigieren offen
                MessageBox.Show(ex.Message, USBMehrfachAusleseSoftware.Properties.Resources.UngültigeEingabe);
            }
        }
    }
}
