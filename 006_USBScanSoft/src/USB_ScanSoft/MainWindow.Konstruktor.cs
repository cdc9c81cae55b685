/*
 * Builds the main window in its constructor. It reads manufacturer, product name and version from
 * the executing assembly, reads a start-time option from the registry, writes a start entry to the
 * Windows event log and makes sure the save-directory setting points to an existing folder. It
 * then loads the XAML, sets up the ZedGraph chart with hidden crosshair lines and a date-based X
 * axis, and fills the toolbar with a language selector built from satellite resource folders and a
 * row of command buttons. Handlers for the chart, the device-search BackgroundWorker, the window's
 * preview mouse events and a post-zoom timer are attached next, and the chart is then placed in
 * one of two hosts depending on privbTracheostomaGUI. The order matters: assembly data must be
 * read before the registry key, icon and title are formed, and the language box gets its selection
 * before its SelectionChanged handler is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using ManagedEASYBus;
using EASYBusBefehle = ManagedEASYBus.EASYBusBefehle;
using EASYBusPegelWandler = ManagedEASYBus.EASYBusPegelWandler;
using EASYBusMessArten = ManagedEASYBus.EASYBusMessArten;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Initial display options for the chart: the cursor display and curve highlighting both
        /// start switched on.
        /// </summary>
        private bool privbCursorAnzeigen = true;
        private bool privbKurveHervorheben = true;

        /// <summary>
        /// Starts as true when the window is created; this constructor does not read or change it.
        /// </summary>
        private bool thShowActivityRun = true;

        // gibt das GDI-Bitmap aus Bitmap.GetHbitmap wieder frei
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Runs in a fixed order. Assembly metadata and settings come first, then
        /// InitializeComponent, which creates the named XAML controls used afterwards (toolBar1,
        /// lsVersion, tcGDUSB1000 and others), then the chart and toolbar construction, and finally
        /// the event wiring and the choice of chart host.
        /// </summary>
        public MainWindow()
        {
            // The two pages are created before anything else because privPageDiagramm is used
            // later as the chart host when privbTracheostomaGUI is true.
            privPageDatenEingabe = new pDatenEingabe();
            privPageDiagramm = new pDiagramm();

            // These two flags are fixed here. Every later branch on privbTracheostomaGUI or
            // privbVerwendeCPULastÜberwachung in this constructor reads these values.
            privbTracheostomaGUI = false;
            privbVerwendeCPULastÜberwachung = false;

            clEASYBusDatenPaket bd = new clEASYBusDatenPaket();
            Byte[] bT = new Byte[] { 0xFE, 0x05, (Byte)'&', (Byte)'q', 0x00, (Byte)'H', 0xF6, (Byte)'n', 0x98 };
            bd.BytesHinzufuegen(bT, 9);
            bd.AntwortErmitteln();
            {
                Byte bI;
                for (bI = 1; bI < 11; bI++)
                {
                    bd.EASYBusDatenPaket(bI, EASYBusBefehle.eEASYBusBefehl.ZMSendeMesswertGGT40Remote, EASYBusPegelWandler.ePegelWandler.GGT40);
                    bd.DatenBytes();
                }
            }


            try
            {
                // The assembly name is stored in privstrDateiName because the language scan below
                // looks for "<name>.resources.dll" in each culture folder.
                System.Reflection.Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                privstrDateiName = thisExe.GetName().Name;

                object[] attributes;
                attributes = thisExe.GetCustomAttributes(false);

                // If the assembly has no AssemblyCompany attribute, attributes[0] throws. The
                // outer catch then reports the error, and every field assigned after this point in
                // the try block stays unset.
                attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                var company = attributes[0] as System.Reflection.AssemblyCompanyAttribute;
                privstrManufacturer = company.Company;


                // The product name read here is used later as the event log source, as the name of
                // the default save folder, in the registry key and in the window title.
                attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                var product = attributes[0] as System.Reflection.AssemblyProductAttribute;
                privstrProduktName = product.Product;

                // The same assembly version is also stored in privDateiVersion below. That second
                // field is the one that drives the title and version label.
                privVDateiVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                if(privbTracheostomaGUI)
                {
                    privstrProduktName = "Tracheostoma Druckmessung";
                }
                
                // This is the folder that holds the running assembly file, taken from
                // Assembly.Location.
                var runningFile = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                this.privstrTargetDir = runningFile.DirectoryName;
                


                // The default is set before the registry read, so the flag has a defined value
                // even if the lookup below fails.
                privbVerwendeSoftwareStartZeit = false;

                // One of two fixed registry subkey GUIDs is chosen according to whether the
                // manufacturer string contains a particular name.
                String subkeyGUID = "2d763c22-50f9-486d-8a3b-2f173e36c142";
                if (!privstrManufacturer.Contains("DORTAREN"))
                {
                    subkeyGUID = "2d763c22-50f9-486d-8a3b-2f173e36c141";
                }

                // The key is formed as HKLM\SOFTWARE\<manufacturer>\{<GUID>}\<product name without
                // its last word>. The doubled braces in the format string produce literal braces
                // around the GUID. Remove(LastIndexOf(" ")) cuts the name at its last space, so
                // "Abc Def 2" becomes "Abc Def". A product name with no space gives an index of
                // -1, Remove throws, and the outer catch handles the error.
                String strKey = String.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\{0}\{{{1}}}\{2}",
                                    privstrManufacturer,
                                    subkeyGUID,
                                    privstrProduktName.Remove(privstrProduktName.LastIndexOf(" ", privstrProduktName.Length)));

                try
                {
                    // Registry.GetValue returns the default "false" when the value is missing and
                    // returns null when the key is missing. In the null case ToString throws and
                    // the catch falls back to false. A stored value that is not "true" or "false"
                    // also fails bool.Parse and ends up false.
                    privbVerwendeSoftwareStartZeit = bool.Parse(Microsoft.Win32.Registry.GetValue(strKey, "bUseSoftwareStartTime", "false").ToString());
                }
                catch
                {
                    privbVerwendeSoftwareStartZeit = false;
                }

                try
                {
                    // The product name serves as the event source. The message is the localized
                    // "Uhrzeit" resource followed by the local time in yyyy-MM-dd HH:mm:ss format.
                    System.Diagnostics.EventLog.WriteEntry(
                    privstrProduktName,
                    String.Format("{0}: {1:yyyy-MM-dd HH:mm:ss}",
                                    USBMehrfachAusleseSoftware.Properties.Resources.Uhrzeit,
                    DateTime.Now), EventLogEntryType.Information);
                }
                catch (Exception ex)
                {
                    // fehlt die Ereignisquelle (der Installer legt sie an), will WriteEntry sie anlegen, was nur ein Administrator darf;
                    // der Eintrag ist entbehrlich, das Speicherverzeichnis unten nicht: daher nur ins Logfile und weiter
                    StackTrace stEx = new StackTrace(true);
                    this.ExceptionInfo(stEx, ex, false);
                }


                // The save directory setting is reset when it is empty or names a folder that no
                // longer exists. The new value is "<Documents>\<product name>".
                if ("" == USBMehrfachAusleseSoftware.Properties.Settings.Default.settingLetztesSpeicherVerzeichnis
                    || 
                    !System.IO.Directory.Exists(USBMehrfachAusleseSoftware.Properties.Settings.Default.settingLetztesSpeicherVerzeichnis))
                {
                    USBMehrfachAusleseSoftware.Properties.Settings.Default.settingLetztesSpeicherVerzeichnis
                        = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), privstrProduktName);
                    // Save writes the new path to the user settings, and Reload reads the stored
                    // values back before the rest of the constructor uses them.
                    USBMehrfachAusleseSoftware.Properties.Settings.Default.Save();
                    USBMehrfachAusleseSoftware.Properties.Settings.Default.Reload();
                }
            }
            catch (Exception ex)
            {
                StackTrace stEx = new StackTrace(true);
                // The true argument differs from the event-log catch above, which passes false for
                // an error it treats as minor.
                this.ExceptionInfo(stEx, ex, true);
            }

            // The splash screen shows the assembly name and full four-part version while the
            // window is still being built.
            wpfStatusSpashScreen.Loading(String.Format("Starte {0} Version {1}...", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version));
            
            // MainWindow_Loaded runs only after the window has been laid out, so any work that
            // needs the rendered controls belongs there and not in this constructor.
            Loaded += new RoutedEventHandler(MainWindow_Loaded);
            privDateiVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // AppDomain.BaseDirectory ends with a path separator. That is why the icon paths below
            // append "Icons\..." directly, with no separator of their own.
            privstrApplikationsVerzeichnis = System.AppDomain.CurrentDomain.BaseDirectory;

            try
            {
                Uri wpfIcon = new Uri(privstrApplikationsVerzeichnis + @"Icons\Empty.ico");
                // The icon depends on whether the manufacturer string contains a particular
                // company name; every other manufacturer gets Empty.ico. If the icon file cannot
                // be loaded, the empty catch leaves the window with its default icon.
                if (privstrManufacturer.Contains("DORTAREN electronic GmbH"))
                {
                    wpfIcon = new Uri(privstrApplikationsVerzeichnis + @"Icons\FastView.ico");
                    
                }
                else
                {
                    wpfIcon = new Uri(privstrApplikationsVerzeichnis + @"Icons\Empty.ico");
                }
                
                if (null != wpfIcon)
                {
                    this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(wpfIcon);
                }
            }
            catch
            {
            }

            // The handler for unhandled dispatcher exceptions is registered for the whole
            // application, before the XAML is loaded.
            Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            InitializeComponent();

            // The rich text box and the status label start hidden; this constructor does not show
            // them again.
            richTextBox1.Visibility = System.Windows.Visibility.Hidden;
            lStatus.Visibility = System.Windows.Visibility.Hidden;
            // CPU load monitoring and its label and progress bar are set up only in the normal GUI
            // and only when the monitoring flag is set.
            if (!privbTracheostomaGUI && privbVerwendeCPULastÜberwachung)
            {
                InitialisiereCPULastÜberwachung();
                lsCPULast.Visibility = System.Windows.Visibility.Visible;
                pbCPULast.Visibility = System.Windows.Visibility.Visible;
            }

            // Legend settings and the zoom state start fresh, with no zoom active and no data
            // series selected (empty name).
            priv_LegendenEinstellungen = new cl_LegendenEinstellungen();

            priv_b_ZoomAktiv = false;
            priv_str_NameDerGewähltenDatenSerie = "";

            // ZedGraph's built-in wheel zoom, drag zoom, context menu and point editing are
            // switched off, so chart interaction goes only through the mouse and zoom handlers
            // attached further down.
            zcChart = new ZedGraph.ZedGraphControl();
            zcChart.IsEnableWheelZoom = false;
            zcChart.IsEnableZoom = false;
            zcChart.IsShowContextMenu = false;
            zcChart.IsShowHScrollBar = true;
            zcChart.IsShowVScrollBar = false;

            zcChart.IsEnableVEdit = false;
            zcChart.IsEnableHEdit = false;

            // The two crosshair lines are added to the pane's object list once, drawn behind the
            // axes and hidden at first. Mouse handlers can then move and show them later without
            // creating new objects.
            privloXCross = new ZedGraph.LineObj();
            privloYCross = new ZedGraph.LineObj();

            privloXCross.ZOrder = ZedGraph.ZOrder.D_BehindAxis;
            privloYCross.ZOrder = ZedGraph.ZOrder.D_BehindAxis;


            privloXCross.IsVisible = false;
            privloYCross.IsVisible = false;

            ZedGraph.GraphPane myGPane = zcChart.GraphPane;
            myGPane.GraphObjList.Add(privloXCross);
            myGPane.GraphObjList.Add(privloYCross);

            myGPane.Title.IsVisible = false;
            myGPane.Title.FontSpec.Size = 8;
            myGPane.Title.FontSpec.IsAntiAlias = true;

            // The X axis Tag stores the measurement kind so that code reading the axis can
            // recognize it as the time-point scale. The axis title text is the localized name of
            // that kind.
            myGPane.XAxis.Tag = EASYBusMessArten.eEASYBusMessArten.ZeitPunktSkale;
            myGPane.XAxis.Title.Text = EASYBusMessArten.SprachAusgabe.Texte(EASYBusMessArten.eEASYBusMessArten.ZeitPunktSkale);
            myGPane.XAxis.IsVisible = true;
            myGPane.XAxis.Title.FontSpec.Size = 11;
            myGPane.XAxis.Scale.FontSpec.Size = 11;

            myGPane.YAxis.Title.Text = "";
            myGPane.YAxis.IsVisible = true;
            myGPane.YAxis.Title.FontSpec.Size = 11;
            myGPane.YAxis.Scale.FontSpec.Size = 11;

            // The secondary Y axis is configured with the same font sizes but stays invisible
            // here.
            myGPane.Y2Axis.Title.Text = "";
            myGPane.Y2Axis.IsVisible = false;
            myGPane.Y2Axis.Title.FontSpec.Size = 11;
            myGPane.Y2Axis.Scale.FontSpec.Size = 11;


            // With a Date axis and a millisecond major unit, X values are handled as date-time
            // values. The format puts the date on one line and the time with hundredths of a
            // second on a second line. XAxis_ScaleFormatEvent is attached so it can take over the
            // label text.
            myGPane.XAxis.Type = ZedGraph.AxisType.Date;
            myGPane.XAxis.Scale.MajorUnit = ZedGraph.DateUnit.Millisecond;
            myGPane.XAxis.ScaleFormatEvent += new ZedGraph.Axis.ScaleFormatHandler(XAxis_ScaleFormatEvent);

            myGPane.XAxis.Scale.Format = "yyyy-MM-dd\r\nHH:mm:ss.ff";

            // With IsFontsScaled false, fonts keep their set point sizes when the chart is
            // resized, so the 8 and 11 point sizes above stay fixed.
            zcChart.MasterPane[0].IsFontsScaled = false;
            zcChart.GraphPane.IsFontsScaled = false;
            zcChart.Dock = System.Windows.Forms.DockStyle.Fill;
            zcChart.BringToFront();

            // The axis segment lines are hidden on all four axes, while the axis titles and scales
            // set up above remain visible.
            zcChart.GraphPane.XAxis.IsAxisSegmentVisible = false;
            zcChart.GraphPane.YAxis.IsAxisSegmentVisible = false;
            zcChart.GraphPane.X2Axis.IsAxisSegmentVisible = false;
            zcChart.GraphPane.Y2Axis.IsAxisSegmentVisible = false;

            // The one-second WinForms timer is only created and given its interval here; it is
            // neither started nor given a Tick handler in this constructor.
            tmrZähler = new System.Windows.Forms.Timer();
            tmrZähler.Interval = 1000;

            // Office Look
            if (null != FindResource("ButtonlessComboBoxStyle") && FindResource("ButtonlessComboBoxStyle") is Style)
            {
                // The language combo box takes the borderless style from the window resources and
                // is placed first in the toolbar, before the command buttons added later.
                Style s = FindResource("ButtonlessComboBoxStyle") as Style;
                privcbSprachAuswahlBox = new ComboBox();
                privcbSprachAuswahlBox.Name = "privcbSprachAuswahlBox";
                privcbSprachAuswahlBox.Style = s;

                
                toolBar1.Items.Add(privcbSprachAuswahlBox);

                // This is the folder of the process executable, whose subfolders are scanned for
                // satellite resource assemblies.
                String appPath = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

                if (null != appPath)
                {
                    System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();

                    foreach (String s1 in Directory.GetDirectories(appPath))
                    {

                        DirectoryInfo di1 = new DirectoryInfo(s1);
                        // Only five-character folder names are considered, which fits culture
                        // names such as "de-DE". Icons has five characters too, so it is excluded
                        // by name. The non-short-circuit & still evaluates all three conditions,
                        // which is harmless here.
                        if (di1.Name != "PlugIns"
                            & di1.Name.Length == 5
                            & di1.Name != "Icons"
                            )
                        {
                            String strRessourceDLLPath = String.Format(@"{0}\{1}.resources.dll", s1, privstrDateiName);
                            if (System.IO.File.Exists(strRessourceDLLPath))
                            {
                                // Stripping "appPath\" leaves the bare folder name, so
                                // "C:\App\de-DE" becomes "de-DE". That name is then turned into a
                                // CultureInfo; if it is not a valid culture, the constructor
                                // throws and the catch below handles it.
                                String deKey = s1.Replace(appPath + @"\", "");
                                try
                                {
                                    System.Globalization.CultureInfo tmpcInfo = new System.Globalization.CultureInfo(deKey);

                                    // The resource base name is taken from the satellite's first
                                    // manifest resource name with ".resources" removed, so the
                                    // ResourceManager reads the SprachIcon and Sprache entries
                                    // from that satellite assembly.
                                    System.Reflection.Assembly satAssembly = ass.GetSatelliteAssembly(tmpcInfo);
                                    if (null != satAssembly)
                                    {
                                        String satDLLName = satAssembly.GetManifestResourceNames()[0];
                                        satDLLName = satDLLName.Replace(".resources", "");
                                        System.Resources.ResourceManager rmanager = new System.Resources.ResourceManager(satDLLName, satAssembly);

                                        System.Drawing.Bitmap b = rmanager.GetObject("SprachIcon") as System.Drawing.Bitmap;
                                        // The GDI bitmap handle is turned into a WPF BitmapSource
                                        // and released right away with DeleteObject. The
                                        // BitmapSource copies the pixels, so it stays valid after
                                        // the handle is gone.
                                        IntPtr bmpHandle = b.GetHbitmap();
                                        System.Windows.Media.Imaging.BitmapSource bitmapsource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bmpHandle, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                                        DeleteObject(bmpHandle);

                                        System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                                        img.Source = bitmapsource;
                                        // Remove(2) keeps only the first two characters of the
                                        // "Sprache" string as the image name.
                                        img.Name = rmanager.GetString("Sprache").Remove(2);

                                        System.Windows.Controls.TextBlock text = new System.Windows.Controls.TextBlock();
                                        text.Foreground = System.Windows.Media.Brushes.Blue;
                                        text.Background = System.Windows.Media.Brushes.Transparent;
                                        text.TextAlignment = TextAlignment.Center;

                                        text.Padding = new Thickness(4, 4, 0, 0);

                                        // The display label is the culture's native name in
                                        // lowercase with any parenthesized region cut off and the
                                        // first letter capitalized. For example, "Deutsch
                                        // (Deutschland)" becomes "deutsch (deutschland)", then
                                        // "deutsch", then "Deutsch".
                                        String strBezeichnung
                                            = tmpcInfo.NativeName.ToLower();

                                        if (strBezeichnung.Contains(" ("))
                                        {
                                            strBezeichnung = strBezeichnung.Remove(strBezeichnung.IndexOf(" ("));
                                        }
                                        strBezeichnung = strBezeichnung[0].ToString().ToUpper() + strBezeichnung.Remove(0, 1);

                                        text.Text = String.Format("{0}\r\n", strBezeichnung);

                                        System.Windows.Controls.StackPanel spSprachInfo = new StackPanel();
                                        spSprachInfo.Orientation = Orientation.Horizontal;
                                        // The flag icon is shown only when symbols are enabled in
                                        // the settings; the text label is always added.
                                        if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
                                        {
                                            spSprachInfo.Children.Add(img);
                                        }
                                        spSprachInfo.Children.Add(text);

                                        ComboBoxItem item = new ComboBoxItem();
                                        item.Content = spSprachInfo;
                                        // The item's Tag holds the satellite's "Sprache" string.
                                        // The fallback below builds a CultureInfo from that Tag,
                                        // so the string has to be a valid culture name.
                                        item.Tag = rmanager.GetString("Sprache");

                                        privcbSprachAuswahlBox.Items.Add(item);
                                        // The item whose culture name equals the saved language
                                        // setting is selected, and that culture becomes the UI
                                        // culture. If several folders match, the last one wins.
                                        if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingProgrammSprache == tmpcInfo.Name)
                                        {
                                            privcbSprachAuswahlBox.SelectedItem = item;
                                            System.Threading.Thread.CurrentThread.CurrentUICulture = tmpcInfo;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Stack details are gathered and the error is passed to
                                    // ExceptionInfo. The foreach then continues with the next
                                    // folder, so one broken satellite does not stop the other
                                    // languages from being listed.
                                    StackTrace st;
                                    StackFrame sf;
                                    st = new StackTrace(true);
                                    sf = st.GetFrame(0);
                                    String deError = String.Format("\"{0}\" in {1}", sf.GetMethod().Name, sf.GetMethod().Module.ScopeName);
                                    String sfstr = sf.GetType().FullName;
                                    try
                                    {
                                        sf.GetMethod().GetGenericArguments().ToString();
                                    }
                                    catch
                                    {
                                    }
                                    String tmpDeStr1 = ex.StackTrace;
                                    Int32 iPos = tmpDeStr1.IndexOf("line");
                                    if (iPos > 0)
                                    {
                                        String strZeilenNummer = tmpDeStr1.Substring(iPos, 7);
                                    }
                                    String strFrameZeilenNummer = st.GetFrame(0).GetFileLineNumber().ToString();

                                    StackTrace stEx = new StackTrace(true);
                                    this.ExceptionInfo(stEx, ex, true);
                                }
                            }
                        }
                    }

                    // When languages were found but none matched the saved setting, the first
                    // entry is selected. Its Tag then sets both the UI culture and the formatting
                    // culture, whereas a saved match sets only the UI culture.
                    if (0 < privcbSprachAuswahlBox.Items.Count)
                    {
                        if (null == privcbSprachAuswahlBox.SelectedItem)
                        {
                            privcbSprachAuswahlBox.SelectedIndex = 0;

                            ComboBoxItem deTempItem = privcbSprachAuswahlBox.SelectedItem as ComboBoxItem;
                            if (null != deTempItem)
                            {
                                if (null != ((string)deTempItem.Tag))
                                {
                                    String deTempStr = (string)deTempItem.Tag;

                                    System.Globalization.CultureInfo tempcInfo = new System.Globalization.CultureInfo(deTempStr);
                                    System.Threading.Thread.CurrentThread.CurrentUICulture = tempcInfo;
                                    System.Threading.Thread.CurrentThread.CurrentCulture = tempcInfo;
                                }
                            }
                        }
                    }
                }
                // SpracheÄndern runs with the culture chosen above. The resulting UI culture name
                // is then saved, so the next start selects the same language. Both steps happen
                // only when the combo box style was found.
                SpracheÄndern();
                USBMehrfachAusleseSoftware.Properties.Settings.Default.settingProgrammSprache = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
                USBMehrfachAusleseSoftware.Properties.Settings.Default.Save();
            }

            
            // Each toolbar button below is built the same way: a horizontal StackPanel with an
            // optional 32-pixel icon from the Icons folder and a TextBlock label. Spaces in the
            // label are replaced by line breaks, so "Start search" appears as "Start" above
            // "search".
            privbtnSucheVorhandeneGDUSB = new System.Windows.Controls.Button();
            privbtnSucheVorhandeneGDUSB.Name = "btnVorhandeneGDUSB1000Suchen";
            StackPanel spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                img.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg = new System.Windows.Media.Imaging.BitmapImage();
                bimg.BeginInit();
                bimg.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Scannen.png");
                bimg.EndInit();
                img.Source = bimg;
                spSuche.Children.Add(img);
            }

            System.Windows.Controls.TextBlock bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.SucheStarten.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnSucheVorhandeneGDUSB.Content = spSuche;

                // The style has one IsMouseOver trigger that sets the label's background to
                // transparent while the pointer is over it. An identical trigger style is built
                // for every button below.
                Trigger deTrigger1 = new Trigger();
                Style dedelisteStyle1 = new Style();
                dedelisteStyle1.TargetType = bsearch.GetType();
                deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
                deTrigger1.Value = true;
        
                Setter dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
                dedelisteStyle1.Triggers.Add(deTrigger1);
        
            bsearch.Style = dedelisteStyle1;

            // The device search button is added and wired only in the normal GUI. Besides Click,
            // it reacts to a right mouse button release through a separate handler.
            if (!privbTracheostomaGUI)
            {
                toolBar1.Items.Add(privbtnSucheVorhandeneGDUSB);
                privbtnSucheVorhandeneGDUSB.Click += new RoutedEventHandler(privbtnSucheVorhandeneGDUSB_Click);
                privbtnSucheVorhandeneGDUSB.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(privbtnSucheVorhandeneGDUSB_MouseRightButtonUp);

                // In the normal GUI the tab for the other layout is collapsed and the settings tab
                // is focused and selected.
                this.tITracheostomaGUI.Visibility = System.Windows.Visibility.Collapsed;
                this.tIGDUSB1000Einstellungen.Focus();
                this.tcGDUSB1000.SelectedItem = this.tIGDUSB1000Einstellungen;
            }
            

            privbtnStarteGDUSBAufzeichnung = new System.Windows.Controls.Button();
            privbtnStarteGDUSBAufzeichnung.Name = "btnGDUSB1000AufzeichnungStarten";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Aufnahme.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

                bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.AufzeichungStarten.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnStarteGDUSBAufzeichnung.Content = spSuche;

            deTrigger1 = new Trigger();
            dedelisteStyle1 = new Style();
            dedelisteStyle1.TargetType = bsearch.GetType();
            deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
            deTrigger1.Value = true;
                dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
            dedelisteStyle1.Triggers.Add(deTrigger1);
                bsearch.Style = dedelisteStyle1;

            if (!privbTracheostomaGUI)
            {
                // The record-start button is also added only in the normal GUI.
                toolBar1.Items.Add(privbtnStarteGDUSBAufzeichnung);
                privbtnStarteGDUSBAufzeichnung.Click += new RoutedEventHandler(privbtnStarteGDUSBAufzeichnung_Clicked);
            }

            privbtnAufzeichnungBeenden = new System.Windows.Controls.Button();
            privbtnAufzeichnungBeenden.Name = "privbtnAufzeichnungBeenden";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Stopp.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

                bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungBeenden.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnAufzeichnungBeenden.Content = spSuche;

            deTrigger1 = new Trigger();
            dedelisteStyle1 = new Style();
            dedelisteStyle1.TargetType = bsearch.GetType();
            deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
            deTrigger1.Value = true;
                dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
            dedelisteStyle1.Triggers.Add(deTrigger1);
                bsearch.Style = dedelisteStyle1;

            if (!privbTracheostomaGUI)
            {
                toolBar1.Items.Add(privbtnAufzeichnungBeenden);
                // The stop button starts disabled.
                privbtnAufzeichnungBeenden.IsEnabled = false;
                privbtnAufzeichnungBeenden.Click += new RoutedEventHandler(privbtnAufzeichnungBeenden_Click);
            }


            privbtnLadeVergangeneGDUSBAufzeichnung = new System.Windows.Controls.Button();
            privbtnLadeVergangeneGDUSBAufzeichnung.Name = "btnLadeVergangeneGDUSBAufzeichnung";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Datenbank_Laden.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

                bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.DatenLaden.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnLadeVergangeneGDUSBAufzeichnung.Content = spSuche;

                deTrigger1 = new Trigger();
                dedelisteStyle1 = new Style();
                dedelisteStyle1.TargetType = bsearch.GetType();
                deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
                deTrigger1.Value = true;
        
                dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
                dedelisteStyle1.Triggers.Add(deTrigger1);
        
                bsearch.Style = dedelisteStyle1;

            // The load button is added in both layouts, unlike the search, record and stop buttons
            // above.
            toolBar1.Items.Add(privbtnLadeVergangeneGDUSBAufzeichnung);
            privbtnLadeVergangeneGDUSBAufzeichnung.Click += new RoutedEventHandler(privbtnLadeVergangeneGDUSBAufzeichnung_Click);





            privbtnAnsichtExportieren = new System.Windows.Controls.Button();
            privbtnAnsichtExportieren.Name = "privbtnAnsichtExportieren";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Diagramm_CSVExport.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

                bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.AnsichtExport.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnAnsichtExportieren.Content = spSuche;

            deTrigger1 = new Trigger();
            dedelisteStyle1 = new Style();
            dedelisteStyle1.TargetType = bsearch.GetType();
            deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
            deTrigger1.Value = true;
                dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
            dedelisteStyle1.Triggers.Add(deTrigger1);
                bsearch.Style = dedelisteStyle1;

            if (!privbTracheostomaGUI)
            {
                toolBar1.Items.Add(privbtnAnsichtExportieren);
                // The export button starts disabled and is added only in the normal GUI. It also
                // has a right mouse button handler.
                privbtnAnsichtExportieren.IsEnabled = false;
                privbtnAnsichtExportieren.Click += new RoutedEventHandler(privbtnAnsichtExportieren_Click);
                privbtnAnsichtExportieren.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(privbtnAnsichtExportieren_MouseRightButtonUp);
            }

            
            privbtnZoomRückgängig = new System.Windows.Controls.Button();
            privbtnZoomRückgängig.Name = "privbtnZoomRückgängig";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\ZoomUndo.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

            bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.ZoomRückgängig.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnZoomRückgängig.Content = spSuche;

            deTrigger1 = new Trigger();
            dedelisteStyle1 = new Style();
            dedelisteStyle1.TargetType = bsearch.GetType();
            deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
            deTrigger1.Value = true;
            dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
            dedelisteStyle1.Triggers.Add(deTrigger1);
            bsearch.Style = dedelisteStyle1;

            // The two zoom buttons are added in both layouts and start disabled.
            toolBar1.Items.Add(privbtnZoomRückgängig);
            privbtnZoomRückgängig.IsEnabled = false;
            privbtnZoomRückgängig.Click += new RoutedEventHandler(privbtnZoomRückgängig_Click);


            privbtnZoomZurück = new System.Windows.Controls.Button();
            privbtnZoomZurück.Name = "privbtnZoomZurück";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\ZoomRückgängig.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

            bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.ZoomZurück.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnZoomZurück.Content = spSuche;

            deTrigger1 = new Trigger();
            dedelisteStyle1 = new Style();
            dedelisteStyle1.TargetType = bsearch.GetType();
            deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
            deTrigger1.Value = true;
            dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
            dedelisteStyle1.Triggers.Add(deTrigger1);
            bsearch.Style = dedelisteStyle1;

            toolBar1.Items.Add(privbtnZoomZurück);
            privbtnZoomZurück.IsEnabled = false;
            privbtnZoomZurück.Click += new RoutedEventHandler(privbtnZoomZurück_Click);


            privbtnInfo = new System.Windows.Controls.Button();
            privbtnInfo.Name = "privbtnInfo";
            spSuche = new StackPanel();
            spSuche.Orientation = Orientation.Horizontal;
            if (USBMehrfachAusleseSoftware.Properties.Settings.Default.settingsZeigeSymbolik)
            {
                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Info.png");
                bimg1.EndInit();
                img1.Source = bimg1;
                spSuche.Children.Add(img1);
            }

                bsearch = new System.Windows.Controls.TextBlock(new System.Windows.Documents.Run(USBMehrfachAusleseSoftware.Properties.Resources.SystemInfo.Replace(" ", "\r\n")));
            spSuche.Children.Add(bsearch);
            privbtnInfo.Content = spSuche;
        
                deTrigger1 = new Trigger();
                dedelisteStyle1 = new Style();
                dedelisteStyle1.TargetType = bsearch.GetType();
                deTrigger1.Property = System.Windows.Controls.TextBlock.IsMouseOverProperty;
                deTrigger1.Value = true;
        
                dedelisteSetter1 = new Setter(System.Windows.Controls.TextBlock.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
            deTrigger1.Setters.Add(dedelisteSetter1);
                dedelisteStyle1.Triggers.Add(deTrigger1);
        
                bsearch.Style = dedelisteStyle1;
        
            toolBar1.Items.Add(privbtnInfo);
            // The info button is the only command button that starts enabled.
            privbtnInfo.IsEnabled = true;
            privbtnInfo.Click += new RoutedEventHandler(privbtnInfo_Click);


            if (privDateiVersion.Build != 0)
            {
                Title = String.Format("{4} Beta Version", privDateiVersion.Major, privDateiVersion.Minor, privDateiVersion.Build, privDateiVersion.Revision, privstrProduktName);
                lsVersion.Content = String.Format("Beta V{0}.{1:00}.{2:0000}.{3:00000}", privDateiVersion.Major, privDateiVersion.Minor, privDateiVersion.Build, privDateiVersion.Revision);
                lsVersion.Foreground = System.Windows.Media.Brushes.Red;
            }
            else
            {
                Title = String.Format("{2}", privDateiVersion.Major, privDateiVersion.Minor, privstrProduktName);
                lsVersion.Content = String.Format("V{0}.{1:00}", privDateiVersion.Major, privDateiVersion.Minor);
            }

            // The crosshair calculation flag starts cleared, and the visible time window starts at
            // 120 seconds.
            privbMausCrossHairWirdBerechnet = false;
            privi32ZeitFensterInSekunden = 120;
            

            // The device search runs on a BackgroundWorker that supports progress reports and
            // cancellation. ProgressChanged and RunWorkerCompleted are raised on the thread that
            // started the worker, which is where UI updates from the search belong.
            bgwGDUSBSuchenUndAuflisten = new BackgroundWorker();
            bgwGDUSBSuchenUndAuflisten.DoWork += new System.ComponentModel.DoWorkEventHandler(bgwGDUSBSuchenUndAuflisten_DoWork);
            bgwGDUSBSuchenUndAuflisten.WorkerReportsProgress = true;
            bgwGDUSBSuchenUndAuflisten.WorkerSupportsCancellation = true;
            bgwGDUSBSuchenUndAuflisten.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bgwGDUSBSuchenUndAuflisten_ProgressChanged);
            bgwGDUSBSuchenUndAuflisten.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgwGDUSBSuchenUndAuflisten_RunWorkerCompleted);

            // Chart mouse, zoom and scroll events are attached only after the chart is fully
            // configured.
            zcChart.MouseDownEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(zcChart_MouseDownEvent);
            zcChart.ZoomEvent += new ZedGraph.ZedGraphControl.ZoomEventHandler(zcChart_ZoomEvent);
            zcChart.ScrollDoneEvent += new ZedGraph.ZedGraphControl.ScrollDoneHandler(zcChart_ScrollDoneEvent);
            zcChart.MouseMoveEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(zcChart_MouseMoveEvent);
            zcChart.MouseUpEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(zcChart_MouseUpEvent);
            zcChart.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(zcChart_MouseDoubleClick);

            // The SelectionChanged handler is attached only after the initial language selection
            // has been made, so setting that selection above does not trigger cbSpracheGeändert.
            privcbSprachAuswahlBox.SelectionChanged += new SelectionChangedEventHandler(cbSpracheGeändert);
            ScrollViewer.SetCanContentScroll(tvVerfuegbareGDUSBs, false);

            this.PreviewQueryContinueDrag += new QueryContinueDragEventHandler(MainWindow_PreviewQueryContinueDrag);
            this.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(MainWindow_PreviewMouseDown);
            // Mouse button release goes to the same handler as mouse button press.
            this.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(MainWindow_PreviewMouseDown);
            this.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(MainWindow_PreviewMouseMove);

            // The 750 ms System.Timers.Timer is created but not started here. Its Elapsed event
            // fires on a thread-pool thread, so the handler has to marshal any UI access to the
            // dispatcher.
            privtmrNachZoomAktion = new System.Timers.Timer();
            privtmrNachZoomAktion.Interval = 750;
            privtmrNachZoomAktion.Elapsed += new System.Timers.ElapsedEventHandler(privtmrNachZoomAktion_Elapsed);
            

            // The alternative layout sets the cycle time to 10 ms and saves it. It also hides all
            // tab headers by giving every tab container a collapsed style and sets the date picker
            // to the current UTC date.
            if (privbTracheostomaGUI)
            {
                USBMehrfachAusleseSoftware.Properties.Settings.Default.settingZyklusZeitInMilliSekunden = 10;
                USBMehrfachAusleseSoftware.Properties.Settings.Default.Save();

                Style style1 = new Style();
                style1.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
                this.tcGDUSB1000.ItemContainerStyle = style1;
                dpGeburtsDatum.SelectedDate = DateTime.UtcNow;

                // In this layout the next button starts hidden and disabled, the state starts as
                // NotInitialized and the chart is placed inside the diagram page. ChangeState runs
                // last, once the images and margins are set, to apply the start state.
                this.imgNextButton.IsEnabled = false;
                this.imgNextButton.Visibility = System.Windows.Visibility.Hidden;
                privTracheostomaState = TracheostomaStates.eStates.NotInitialized;
                this.lTopContent.Visibility = Visibility.Visible;
                privPageDiagramm.WindowsFormsHost.Child = zcChart;
                fActiveContent.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;

                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Width = 32;
                System.Windows.Media.Imaging.BitmapImage bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\next.png");
                bimg1.EndInit();
                this.imgNextButton.Source = bimg1;

                bimg1 = new System.Windows.Media.Imaging.BitmapImage();
                bimg1.BeginInit();
                bimg1.UriSource = new Uri(privstrApplikationsVerzeichnis + @"Icons\Markieren.png");
                bimg1.EndInit();
                this.imgRepeatButton.Source = bimg1;

                tcGDUSB1000.Margin = new Thickness(-1, 64, -1, -1);
                
                lsCPULast.Visibility = System.Windows.Visibility.Collapsed;
                lStatus.Visibility = System.Windows.Visibility.Collapsed;
                lsVersion.Visibility = System.Windows.Visibility.Collapsed;
                ChangeState();
            }
            else
            {
                // A WinForms control can have only one parent, so the chart goes into exactly one
                // host. In the normal GUI that host is the main window's windowsFormsHost1.
                windowsFormsHost1.Child = zcChart;
            }
        }
    }
}
