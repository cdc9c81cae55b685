/*
 * Shows a single topmost splash window held in a static field. ShowSplashScreen builds it and
 * shows the product name and version. Loading updates its status text from any thread while the
 * window is active, and EndDisplay closes it. Loading and EndDisplay do nothing until
 * ShowSplashScreen has run.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ManagedEASYBus.EASYBusMessArten;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;

namespace USBMehrfachAusleseSoftware
{
    public partial class wpfStatusSpashScreen : Window
    {
        /// <summary>
        /// Shared by all static methods; it stays set after EndDisplay closes the window.
        /// </summary>
        static wpfStatusSpashScreen splash;

        public wpfStatusSpashScreen()
        {
            InitializeComponent();
        }

        static void ShowForm()
        {
            // es wird die Version des aktuell ausgeführten Programms herausgesucht und angezeigt
            object[] firmenname = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
            System.Reflection.AssemblyCompanyAttribute company = (System.Reflection.AssemblyCompanyAttribute)firmenname[0];
            string strfirmenname = company.Company;
            object[] produktname = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
            System.Reflection.AssemblyProductAttribute pr = (System.Reflection.AssemblyProductAttribute)produktname[0];
            string strprodukt = pr.Product;
            string betaversion = "";
            string strversion = "";
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            if (version.Build != 0)
            {
                betaversion = string.Format("{0} BETA Version!", strprodukt);
                strversion = string.Format("{0} V{1}.{2:00}.{3:0000}.{4:00000}", strprodukt, version.Major, version.Minor
                    , version.Build, version.Revision);
            }
            else
            {
                strversion = string.Format("{0} V{1}.{2:00}", strprodukt, version.Major, version.Minor);
            }

            string spath = AppDomain.CurrentDomain.BaseDirectory;

            splash = new wpfStatusSpashScreen();

            // The logo is optional: it is loaded from Logo.png in the application base directory
            // only when that file exists.
            if (File.Exists(string.Format(@"{0}Logo.png", spath)))
            {
                BitmapImage src = new BitmapImage();
                src.BeginInit();
                src.UriSource = new Uri(spath + "Logo.png");// Bitmap von der Festplatte laden
                src.EndInit();
                splash.image1.Source = src;
            }
            splash.lsProgrammName.Content = strversion;
            if (version.Build != 0)
            {
                splash.lsProgrammVersion.Content = betaversion;
                splash.lsProgrammVersion.Foreground = Brushes.Red;
            }
            else
            {
                splash.lsProgrammVersion.Visibility = Visibility.Hidden;
            }
            splash.Topmost = true;
            splash.Show();
        }

        public static void ShowSplashScreen()
        {
            ShowForm();
        }

        public static void EndDisplay()
        {
            if (null != splash)
            {
                splash.Close();
            }
        }

        static public void Loading(string instrStatusText)
        {
            try
            {
                // The update is skipped, not queued, when the splash was never shown or is not the
                // active window.
                if (null != splash && splash.IsActive)
                {
                    DispatcherOperation dispatcherOp = splash.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        splash.lsStatusLabel.Content = instrStatusText;
                    }), System.Windows.Threading.DispatcherPriority.Render, null);

                    // Blocks the caller until the label has been set at Render priority.
                    // Exceptions are ignored, so a failed update just leaves the old text.
                    dispatcherOp.Wait();
                }
            }
            catch(Exception )
            {
            }

        }
    }
}
