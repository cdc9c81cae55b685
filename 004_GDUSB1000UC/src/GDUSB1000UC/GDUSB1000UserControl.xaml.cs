/*
 * Builds the device control. It stores the initialisation values and applies the initial
 * selections and texts, then builds a header holding the adapter text and an indeterminate
 * progress bar. It then creates the properties object for the interface and resets all settings to
 * not read. Finally it loads the device icon, wires events and relabels. Pressing Enter in a text
 * box moves focus to the next control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusMessArten;
using GDUSB1000;
using GDUSB1000.StartBedingungen;
using GDUSB1000.StoppBedingungen;
using GDUSB1000.Signale;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {
        /// <summary>
        /// Konstruktor für das UserControl.
        /// Die Schnittstelle wird ab hier eingelesen und angezeigt.
        /// </summary>
        /// <param name="inInitialisation">Anfangsbedingungen des Gerätes.</param>
        /// <param name="instrUSBAdapterKennung">USB-Adapterkennung, die bis zum Einlesen der Seriennummer im Header angezeigt wird.</param>
        public GDUSB1000UserControl(InitGDUSB1000UserControl inInitialisation, String instrUSBAdapterKennung)
        {
            this.privstrUSBAdapterKennung = instrUSBAdapterKennung;

            privbSensorIstAbgesteckt = false;

            this.privInitialisation = inInitialisation;

            this.privstrApplikationsVerzeichnis = AppDomain.CurrentDomain.BaseDirectory;

            //
            // Required to initialize variables
            //
            InitializeComponent();

            this.TabIndex = 0;
            this.Focusable = false;
            this.FocusVisualStyle = null;


            this.expGDUSB1000.Focusable = false;
            this.expEinstellungen.Focusable = false;
            this.expErweitert.Focusable = false;
            this.expStartBedingung.Focusable = false;
            this.expStoppBedingung.Focusable = false;


            // Disabled until the first value arrives in SetzeAnzeigeWert.
            expGDUSB1000.IsEnabled = false;


            // Selecting by index assumes each enum value equals its entry's position in the box.
            cbStoppSignal.SelectedIndex = (int)this.privInitialisation.StoppSignal;
            cbStartSignal.SelectedIndex = (int)this.privInitialisation.StartSignal;
            cbStartBedingung.SelectedIndex = (int)this.privInitialisation.StartBedingung;
            cbStoppBedingung.SelectedIndex = (int)this.privInitialisation.StoppBedingung;

            cbVerwendeKanalInAufzeichnung.IsChecked = this.privInitialisation.VerwendeKanalInAufzeichnung;
                                                 
            this.tbZyklusZeitInMilliSekunden.Text = String.Format("{0}",this.privInitialisation.ZyklusZeit);

            this.tbSchwellWert5.Text = String.Format("{0}", this.privInitialisation.TriggerSchwelle5OderStoppZeitInSekunden);

            // Checked again at the end, after SpracheÄndern has filled the signal boxes, so the
            // stop box ends up synced with the filled start box.
            this.ZyklusZeitPrüfen();


            expGDUSB1000.Height = Double.NaN;
            expEinstellungen.Margin = new Thickness(25, 0, 6, 0);
            expEinstellungen.Height = Double.NaN;
            expErweitert.Margin = new Thickness(25, 22, 6, 0);
            expErweitert.Height = Double.NaN;
            // Top margins of 0, 22, 44 and 66 stack the four expanders in 22-unit steps.
            expStartBedingung.Margin = new Thickness(25, 44, 6, 0);
            expStartBedingung.Height = Double.NaN;
            expStoppBedingung.Margin = new Thickness(25, 66, 6, 0);
            expStoppBedingung.Height = Double.NaN;

            expGDUSB1000.VerticalContentAlignment = VerticalAlignment.Stretch;



            StackPanel stpTmp = new StackPanel();

            stpTmp.Height = Double.NaN;
            stpTmp.Width = Double.NaN;
            stpTmp.VerticalAlignment = VerticalAlignment.Stretch;
            stpTmp.Orientation = Orientation.Vertical;


            #region == Kopfzeile ==

            // Until SetzeAnzeigeWert knows a serial number, the header shows the adapter
            // identifier above the running progress bar.
            TextBlock tbGeräteInfo = new TextBlock(new Run(privstrUSBAdapterKennung));

            tbGeräteInfo.Width = Double.NaN;
            tbGeräteInfo.Height = Double.NaN;
            tbGeräteInfo.VerticalAlignment = VerticalAlignment.Stretch;


            ProgressBar pbGeräteStatus = new ProgressBar();

            pbGeräteStatus.VerticalContentAlignment = VerticalAlignment.Stretch;

            pbGeräteStatus.Height = 18;
            pbGeräteStatus.Width = Double.NaN;

            pbGeräteStatus.IsIndeterminate = true;


            stpTmp.Children.Add(tbGeräteInfo);
            stpTmp.Children.Add(pbGeräteStatus);


            this.expGDUSB1000.Header = stpTmp;



            #endregion

            this.privstrSchnittstelle = privInitialisation.Schnittstelle;


            // Must exist before AlleEinstellungenAufNichtEingelesenSetzen, which resets its ranges
            // and relabels from it through SpracheÄndern.
            this.privGDUSB1000Eigenschaften = new GDUSB1000Eigenschaften(privstrSchnittstelle);

            this.AlleEinstellungenAufNichtEingelesenSetzen();

        

            BitmapImage biTmp = new BitmapImage();
            biTmp.BeginInit();
            // The icon path is built from the application base directory.
            biTmp.UriSource = new Uri(privstrApplikationsVerzeichnis + "Icons\\D.png");
            biTmp.EndInit();

            imgGeräteSymbol.Source = biTmp;


            this.EventsBelegen();

            this.SpracheÄndern();

            this.ZyklusZeitPrüfen();
        }

        
        private void TextBoxPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking the key handled keeps Return out of the text box. Focus moves to the
                // next control instead, which lets the box's LostFocus handlers run.
                e.Handled = true;

                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);

                UIElement tFocusedElement = Keyboard.FocusedElement as UIElement;
                
                if (tFocusedElement != null)
                {
                    tFocusedElement.MoveFocus(tRequest);
                }

            }
        }
    }
}
