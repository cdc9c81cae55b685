/*
 * Shows a WPF dialog for renaming a measurement curve and picking its colour, and, when curve data
 * is passed in, the curve's minimum and maximum values with timestamps and the recording duration.
 * The constructor fills the statistics labels, applies optional styles, sets the localized texts,
 * fills the colour combo box and then wires the selection and drag handlers. KurvenBezeichnung and
 * KurvenFarbe read and write the text box and the selected combo item directly. OK and Cancel only
 * set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using MessageBox = System.Windows.MessageBox;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaction logic for wpfKurvenEinstellungÄndern.xaml
    /// </summary>
    public partial class wpfKurvenEinstellungÄndern : Window
    {
        // Bezeichnung ür die Messkurve
        public string KurvenBezeichnung
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
                // Title and header both become "resource text - name", replacing the plain text
                // that SprachEinstellungenUpdaten wrote in the constructor.
                this.Title = String.Format("{0} - {1}", Properties.Resources.KurvenBezeichnungÄndern, value);
                lsKurvenBezeichungSerienNummerUndSpeicherOrt.Content = String.Format("{0} - {1}", Properties.Resources.KurvenBezeichnungÄndern, value);
            }
        }
        private void ComboBoxMitFarbenFüllen()
        {
            try
            {
                // The enum range from Transparent up to but not including ButtonFace excludes the
                // system colours on both sides of the named web colours. Greys have hue 0, so they
                // sort in among the reds.
                IEnumerable<System.Drawing.Color> colors = System.Enum.GetValues(typeof(System.Drawing.KnownColor)) // Get all the named color values
                                .Cast<System.Drawing.KnownColor>()
                                .Where(k => (k >= System.Drawing.KnownColor.Transparent) && (k < System.Drawing.KnownColor.ButtonFace)) // Filter out the system colors
                                .Select(k => System.Drawing.Color.FromKnownColor(k)) // Convert them to Color obects
                                .OrderBy(c => c.GetHue()) // Sort by hue then saturation then brightness
                                .ThenBy(c => c.GetSaturation())
                                .ThenBy(c => c.GetBrightness());

                foreach (System.Drawing.Color c in colors)
                {
                    // Each GDI colour is turned into a WPF brush so the item shows its own colour
                    // as background.
                    SolidColorBrush Farbe = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
                    ComboBoxItem cbiX = new ComboBoxItem();
                    cbiX.Name = String.Format("cbi{0}_{1}", comboBox1.Name, c.Name);
                    cbiX.Background = Farbe;
                    cbiX.Content = c.Name;
                    // The Tag holds the System.Drawing.Color that the selection handler and
                    // KurvenFarbe cast back, so every item added here must carry one.
                    cbiX.Tag = c;
                    comboBox1.Items.Add(cbiX);
                }
            }
            catch { }
        }

        public wpfKurvenEinstellungÄndern(MainWindow.clKurvenWerte inKurvenWerte)
        {
            InitializeComponent();

            // A null argument is allowed and only hides the statistics labels below.
            this.privKurvenWerte = inKurvenWerte;

            if (this.privKurvenWerte != null)
            {
                // Konvertiere den korrekten min. Wert
                // Konvertiere den korrekten max. Wert
                // Korierte die Anzeige der gültigen Kommastelle
                lsMinWert.Content = String.Format("{3}: {0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}]", 
                    privKurvenWerte.MinWertZeitPunkt.ToLocalTime(),
                    ManagedEASYBus.EASYBusHilfsFunktionen.FloatAlsTextGenerieren(privKurvenWerte.MinWert, privKurvenWerte.DezimalPunktPosition),
                    ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.Texte(privKurvenWerte.EASYBusEinheit),
                    Properties.Resources.KurvenMinWert
                    );
                // Uses the same layout as the minimum: argument {3}, the label, comes first, then
                // the local timestamp to milliseconds, the value formatted with
                // DezimalPunktPosition decimals, and the unit in brackets.
                lsMaxWert.Content = String.Format("{3}: {0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}]",
                    privKurvenWerte.MaxWertZeitPunkt.ToLocalTime(),
                    ManagedEASYBus.EASYBusHilfsFunktionen.FloatAlsTextGenerieren(privKurvenWerte.MaxWert, privKurvenWerte.DezimalPunktPosition),
                    ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.Texte(privKurvenWerte.EASYBusEinheit),
                    Properties.Resources.KurvenMaxWert
                    );
                // Stunden als Gesamtzahl, sonst fiele der Tagesanteil einer Aufzeichnung über 24 Stunden weg
                lsMessDauer.Content = String.Format("{1}: {2:00}:{0:mm\\:ss\\.fff}", privKurvenWerte.StoppZeit - privKurvenWerte.StartZeit, Properties.Resources.KurvenZeit, (int)(privKurvenWerte.StoppZeit - privKurvenWerte.StartZeit).TotalHours);
            }
            else
            {
                // Collapsed rather than Hidden, so the empty labels take no space.
                lsMaxWert.Visibility = Visibility.Collapsed;
                lsMinWert.Visibility = Visibility.Collapsed;
                lsMessDauer.Visibility = Visibility.Collapsed;
            }

            // A style is applied only when the resource found under the key is a Style.
            if (this.FindResource("MenuStyle") is Style)
            {
                Style style = this.FindResource("MenuStyle") as Style;
                menu1.Style = style;
            }
            if (this.FindResource("StatusBarStyle") is Style)
            {
                Style style = this.FindResource("StatusBarStyle") as Style;
                statusBar1.Style = style;
            }
            // Runs before the caller can set KurvenBezeichnung, whose setter later overwrites the
            // title and header text set here.
            SprachEinstellungenUpdaten();

            // The selection handler is attached after the fill, so it reacts only to later
            // selections, by the user or by the KurvenFarbe setter.
            ComboBoxMitFarbenFüllen();
            //Events an die Controls befestigen
            comboBox1.SelectionChanged += new SelectionChangedEventHandler(comboBox1_SelectionChanged);

            // Falls der Rahmen eingeblendet ist, dann auch den Kopfbereich einblenden, ansonsten wegblenden.
            if (this.WindowStyle == WindowStyle.None)
            {
                // With no window frame this header stands in for the title bar, and with the
                // handlers below it lets the window be dragged.
                lsKurvenBezeichungSerienNummerUndSpeicherOrt.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lsKurvenBezeichungSerienNummerUndSpeicherOrt.Visibility = System.Windows.Visibility.Hidden;
            }
            // Both the menu and the header start a window drag on a left click.
            menu1.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);
            lsKurvenBezeichungSerienNummerUndSpeicherOrt.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);
        }
        private void SprachEinstellungenUpdaten()
        {
            lsColor.Content = Properties.Resources.Farbe;
            lsKurvenBezeichungSerienNummerUndSpeicherOrt.Content =Properties.Resources.KurvenBezeichnungÄndern;
            this.Title = Properties.Resources.KurvenBezeichnungÄndern;
            lsKurvenBezeichnung.Content = Properties.Resources.Bezeichnung;
            btnOK.Content = Properties.Resources.btnOK;
            btnAbbrechen.Content = Properties.Resources.btnAbbrechen;
        }
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem cbi = (ComboBoxItem)comboBox1.SelectedItem;
            System.Drawing.Color clrKurvenFarbe = (System.Drawing.Color)cbi.Tag;
            SolidColorBrush Farbe = new SolidColorBrush(System.Windows.Media.Color.FromArgb(clrKurvenFarbe.A, clrKurvenFarbe.R, clrKurvenFarbe.G, clrKurvenFarbe.B));
            // The closed combo box shows the chosen colour, and focus moves to the OK button.
            comboBox1.Background = Farbe;
            btnOK.Focus();
        }
        void LeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Send auf dem eigenen Thread läuft sofort, also solange das Ereignis noch geroutet wird (e.Handled wirkt)
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    (Action)(() =>
                    {
                        try
                        {
                            // DragMove works only while the left button is held, so a release
                            // re-raises the event as MouseLeftButtonUp instead.
                            if (e.LeftButton == MouseButtonState.Pressed)
                            {
                                DragMove();
                                // Marking the event handled after the drag stops it from routing
                                // on to other elements.
                                e.Handled = true;
                            }
                            else
                            {
                                e.Handled = false;
                                RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left) { RoutedEvent = MouseLeftButtonUpEvent });
                            }
                        }
                        catch { }
                    }));
            }
            catch { }
        }

        // KurvenFarbe zum einlesen/schreiben unseres privaten Klassenparameters über die ComboBox auslesen/setzen
        public System.Drawing.Color KurvenFarbe
        {
            get
            {
                // Blue is returned when nothing is selected yet, for example before KurvenFarbe
                // has been set.
                System.Drawing.Color Farbe = System.Drawing.Color.Blue;

                // Auslesen der Farben basierend auf der ausgewählten Farbe
                if ((comboBox1 != null) && (comboBox1.SelectedItem != null))
                {
                    ComboBoxItem cbi = (ComboBoxItem)comboBox1.SelectedItem;
                    Farbe = (System.Drawing.Color)cbi.Tag;
                }

                return Farbe;
            }
            set
            {
                System.Drawing.Color c = value;
                // Color equality also compares how the colour was created, so Color.FromArgb(255,
                // 0, 0, 255) does not match the known colour Blue. Without a match the selection
                // stays unchanged.
                foreach (ComboBoxItem cbiX in comboBox1.Items)
                {
                    if ((System.Drawing.Color)cbiX.Tag == c)
                    {
                        comboBox1.SelectedItem = cbiX;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Used only in the constructor to fill the statistics labels.
        /// </summary>
        private MainWindow.clKurvenWerte privKurvenWerte;
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog also closes it.
            this.DialogResult = true;
        }
        private void btnAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
