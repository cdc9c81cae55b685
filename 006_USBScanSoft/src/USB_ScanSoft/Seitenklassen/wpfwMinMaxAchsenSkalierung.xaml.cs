/*
 * Dialog for a Y-axis range. It shows the given minimum, maximum and auto-scale flag, keeps the
 * two value boxes disabled while auto-scale is checked, and on OK reports success only for
 * auto-scale or for two parseable numbers with max above min. YMinWert, YMaxWert and AutoScaleY
 * read the controls directly, so they return the values as entered, with NaN for text that does
 * not parse. Pressing the left button on the menu or the heading label drags the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusMessArten;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für wpfwMinMaxAchsenSkalierung.xaml
    /// </summary>
    public partial class wpfwMinMaxAchsenSkalierung : System.Windows.Window
    {
        private eEASYBusEinheiten privEinheit;

        private eEASYBusMessArten privMessart;

        public wpfwMinMaxAchsenSkalierung(double indblMinWert, double indblMaxWert, bool inbAutoScale, eEASYBusEinheiten inEinheit, eEASYBusMessArten inMessart)
        {
            privEinheit = inEinheit;
            privMessart = inMessart;

            this.InitializeComponent();

            // The menu and status bar take these styles only when the resource found under the key
            // is a Style.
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

            tbYMin.Text = indblMinWert.ToString();
            tbYMax.Text = indblMaxWert.ToString();
            cbAutoScale.IsChecked = inbAutoScale;
            // The value boxes start disabled when auto-scale is on. IsChecked is set before the
            // Checked and Unchecked handlers are attached, so they do not fire here and only keep
            // the boxes in sync afterwards.
            if (true == cbAutoScale.IsChecked)
            {
                tbYMax.IsEnabled = false;
                tbYMin.IsEnabled = false;
            }

            btnAbbrechen.Content = Properties.Resources.btnAbbrechen;
            btnOK.Content = Properties.Resources.btnOK;

            cbAutoScale.Checked += cbAutoScale_Changed;
            cbAutoScale.Unchecked += cbAutoScale_Changed;

            lsYMax.Content = Properties.Resources.KurvenMaxWert;
            lsYMin.Content = Properties.Resources.KurvenMinWert;
            lsMinMaxAchsenSkalierung.Content = Properties.Resources.AchsenSkalierung;
            this.Title = Properties.Resources.AchsenSkalierung;
            cbAutoScale.Content = Properties.Resources.AutoScale;

            menu1.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);
            lsMinMaxAchsenSkalierung.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);
        }

        private void cbAutoScale_Changed(object sender, RoutedEventArgs e)
        {
            tbYMax.IsEnabled = !cbAutoScale.IsChecked.Value;
            tbYMin.IsEnabled = !cbAutoScale.IsChecked.Value;
        }

        private void btnAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Auto-scale is accepted without looking at the boxes. Otherwise text that does not parse
        /// becomes NaN, and a greater-than comparison with NaN is false, so dblMax &gt; dblMin
        /// fails for it as well as for max not above min. Example: 0 and 100 give true; 50 and 10
        /// give false, which closes the dialog just as Cancel does.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            bool bEingabeGültig = false;

            if (true == cbAutoScale.IsChecked)
            {
                bEingabeGültig = true;
            }
            else
            {
                double dblMin = double.NaN;
                double dblMax = double.NaN;
                
                if (!double.TryParse(tbYMin.Text, out dblMin))
                    dblMin = double.NaN;

                if (!double.TryParse(tbYMax.Text, out dblMax))
                    dblMax = double.NaN;

                if (double.NaN != dblMax && double.NaN != dblMin
                    && dblMax > dblMin)
                {
                    bEingabeGültig = true;
                }
            }
            DialogResult = bEingabeGültig;
        }

        /// <summary>
        /// Parses the box on every read, so the value follows the current text; NaN when it does
        /// not parse.
        /// </summary>
        public double YMinWert
        {
            get
            {
                double tmp = double.NaN;
                if (!double.TryParse(tbYMin.Text, out tmp))
                    tmp = double.NaN;

                return tmp;
            }
        }

        public double YMaxWert
        {
            get
            {
                double tmp = double.NaN;
                if (!double.TryParse(tbYMax.Text, out tmp))
                    tmp = double.NaN;

                return tmp;
            }
        }

        public bool AutoScaleY
        {
            get { return cbAutoScale.IsChecked.Value; }
        }

        /// <summary>
        /// With the left button down, DragMove runs and the event is marked handled. Otherwise a
        /// MouseLeftButtonUp is raised on the window. Send priority on the window's own thread runs
        /// the delegate at once, and exceptions from either path are swallowed.
        /// </summary>
        private void LeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Send auf dem eigenen Thread läuft sofort, also solange das Ereignis noch geroutet wird (e.Handled wirkt)
                this.Dispatcher.Invoke(DispatcherPriority.Send, (Action)(() =>
                {
                    try
                    {
                        if (MouseButtonState.Pressed == e.LeftButton)
                        {
                            this.DragMove();
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = false;
                            this.RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left) { RoutedEvent = MouseLeftButtonUpEvent });
                        }
                    }
                    catch
                    { }

                }));
            }
            catch
            { }

        }
    }
}
