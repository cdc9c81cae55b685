/*
 * Shows a modal dialog that takes a licence key in four five-character boxes, checks it against a
 * digit-sum rule, and tracks a 150-day validity window. At the same time it installs a USB virtual
 * COM port driver on a background thread through the Windows DIFx API. The constructor defers all
 * setup to the dispatcher and starts the driver thread. The Activated handler reads a stored key
 * and a start timestamp from HKLM and pre-fills the boxes. Typing in the boxes moves focus between
 * them and re-runs the three static key checks, which set the flags the public properties expose.
 * The OK button waits for the driver thread, then returns validity as DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

using System.Reflection;
using System.Windows.Threading;
using Microsoft.Win32;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für wpfLizenzSchlüssel.xaml
    /// </summary>
    public partial class wpfLizenzSchlüssel : Window
    {

        #region Import von Driverpackage.dll 

        /// <summary>
        /// Bit flags for the DIFx calls, meant to be combined with OR; every call in this class
        /// passes 0, so none of them is applied.
        /// </summary>
        const int DRIVER_PACKAGE_REPAIR =               0x00000001;
        const int DRIVER_PACKAGE_SILENT =               0x00000002;
        const int DRIVER_PACKAGE_FORCE  =               0x00000004;
        const int DRIVER_PACKAGE_ONLY_IF_DEVICE_PRESENT=0x00000008;
        const int DRIVER_PACKAGE_LEGACY_MODE=           0x00000010;
        const int DRIVER_PACKAGE_DELETE_FILES  =        0x00000020;


        // Return codes used by DIFxApp
        public const int ERROR_SUCCESS      =   0;
        public const int ERROR_INVALID_FUNCTION  =   1;
        public const int ERROR_FILE_NOT_FOUND     =  2;
        public const int ERROR_CANNOT_MAKE       =  82;
        /// <summary>
        /// Preinstall returning this code is handled as a driver that is already in place, not as a
        /// failure.
        /// </summary>
        public const int ERROR_ALREADY_EXISTS =    183;


        /// <summary>
        /// Sequential, Unicode layout so the strings marshal as wide-character pointers; Install
        /// and Uninstall take a pointer to such a block, and the call here passes IntPtr.Zero
        /// instead.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct INSTALLERINFO
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pApplicationId;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDisplayName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pProductName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pMfgName;
            
        }

        /// <summary>
        /// The INF path marshals as a wide string; pNeedReboot reports whether a restart is
        /// required after uninstalling.
        /// </summary>
        [DllImport("DIFxAPI.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern int DriverPackageUninstall(string DriverPackageInfPath, Int32 Flags, IntPtr pInstallerInfo, out bool pNeedReboot);

        /// <summary>
        /// Stages the driver package in the driver store; returns 0 on success or a Win32 error
        /// code, checked in InstallUSBDriver.
        /// </summary>
        [DllImport("DIFxAPI.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern int DriverPackagePreinstall(string DriverPackageInfPath, int Flags);

        /// <summary>
        /// Installs the staged package on matching devices; the result is 0 or a Win32 error code,
        /// and neededReboot is filled but not read by the caller.
        /// </summary>
        [DllImport("DIFxAPI.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern int DriverPackageInstall(string DriverPackageInfPath, int Flags, IntPtr pInstallerInfo, out bool pNeedReboot);

        /// <summary>
        /// CharSet.Auto with LPTStr resolves to the wide-character entry on NT-based Windows;
        /// pNumOfChars is the buffer size on input and the needed size when the buffer is too
        /// small.
        /// </summary>
        [DllImport("DIFxAPI.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern Int32 DriverPackageGetPath([MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath, 
            [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder pDestInfPath, ref Int32 pNumOfChars);

        #endregion

        /// <summary>
        /// Set by the constructor and joined in btnOK_Click, so the dialog cannot return while the
        /// driver install is still running.
        /// </summary>
        private Thread thUSBTreiberInstallation = null;

        /// <summary>
        /// Full path of the INF file in the driver folder beside the executable, built on the
        /// worker thread and reused for every DIFx call.
        /// </summary>
        private string privstrTreiberPfadUndDateiName;

        /// <summary>
        /// Runs on its own STA thread, so every change to a control is posted to the UI dispatcher
        /// rather than made directly. First shows the progress bar and a checking message, then
        /// installs the driver if the INF exists, then records the installed INF path in the
        /// registry. It ends by hiding the progress bar whether or not an exception occurred.
        /// </summary>
        private void InstallUSBDriver()
        {

            try
            {
                // Send is the highest dispatcher priority, so this runs before other queued UI
                // work; BeginInvoke still returns at once and does not wait for it.
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        pbUSBTreiberStatus.Visibility = System.Windows.Visibility.Visible;
                        lsUSBTreiberStatus.Visibility = System.Windows.Visibility.Visible;
                        lsUSBTreiberStatus.Content = Properties.Resources.PrüfeUSBTreiberInstallation;
                    }), System.Windows.Threading.DispatcherPriority.Send);

                FileInfo fiVCPTreiber;

                fiVCPTreiber = new FileInfo(
                    System.Reflection.Assembly.GetExecutingAssembly().Location);

                // The INF is looked up relative to the folder of the running assembly, not the
                // working directory, so the driver folder must be shipped next to the executable.
                privstrTreiberPfadUndDateiName = string.Format( "{0}\\SiLabs CP210x VCP Driver V6.5\\slabvcp.inf", fiVCPTreiber.DirectoryName);
                if (File.Exists(privstrTreiberPfadUndDateiName))
                {
                    {
                        // Preinstall runs first; only when it returns 0 does the full Install
                        // follow, so the device install is skipped whenever staging failed or the
                        // package was already present.
                        int x = DriverPackagePreinstall(privstrTreiberPfadUndDateiName, 0);
                        if (x != 0)
                        {
                            // Any nonzero code other than ERROR_ALREADY_EXISTS shows the error
                            // text with the code; ERROR_ALREADY_EXISTS shows the success text
                            // instead.
                            if (x != ERROR_ALREADY_EXISTS)
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    lsUSBTreiberStatus.Content = string.Format(Properties.Resources.USBTreiberWurdenNichtInstalliertFehlerCode, x);
                                }), System.Windows.Threading.DispatcherPriority.Send);
                            else
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    lsUSBTreiberStatus.Content = Properties.Resources.USBTreiberWurdenKorrektInstalliert;
                                }), System.Windows.Threading.DispatcherPriority.Send);
                        }
                        else
                        {
                            // x is captured by the lambdas below, so the message shows the Install
                            // result and not the earlier Preinstall result.
                            bool neededReboot = false;
                            x = DriverPackageInstall(privstrTreiberPfadUndDateiName, 0, IntPtr.Zero, out neededReboot);
                            if (x != 0)
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    lsUSBTreiberStatus.Content = string.Format(Properties.Resources.USBTreiberWurdenNichtInstalliertFehlerCode, x);
                                }), System.Windows.Threading.DispatcherPriority.Send);
                            else
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    lsUSBTreiberStatus.Content = Properties.Resources.USBTreiberWurdenKorrektInstalliert;
                                }), System.Windows.Threading.DispatcherPriority.Send);
                        }
                    }

                    // Starts with a 256-character buffer; DIFx updates nPathLength with the needed
                    // size if that is too short.
                    Int32 nPathLength = 256;
                    // der Puffer, in den DIFxAPI den Pfad schreibt (ein string wäre nur eine Kopie)
                    System.Text.StringBuilder strInfPath = new System.Text.StringBuilder(nPathLength);
             
                    // Looks up where the driver store keeps the package; this runs even when
                    // Preinstall or Install failed above, and the result code is not inspected
                    // after a possible retry.
                    Int32 iRetVal = DriverPackageGetPath(privstrTreiberPfadUndDateiName, strInfPath, ref nPathLength);

                    // 122 is the Win32 insufficient-buffer code; the capacity is raised to the
                    // size DIFx reported and the call is repeated once.
                    if (iRetVal == 122) // insufficient buffer size
                    {
                        strInfPath.Capacity = nPathLength;
                        iRetVal = DriverPackageGetPath(privstrTreiberPfadUndDateiName, strInfPath, ref nPathLength);
                    }


                    object[] objCustomerNameAttribute = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(false);

                    // The company name from AssemblyCompanyAttribute names the registry key, so
                    // changing that attribute moves where the driver path is stored.
                    object[] attribs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                    System.Reflection.AssemblyCompanyAttribute comapnyAttribute = attribs[0] as System.Reflection.AssemblyCompanyAttribute;
                    string strNameFirma = comapnyAttribute.Company;


                    // Opens HKLM\SOFTWARE\<company> writable, which normally needs administrative
                    // rights; if the key does not exist, nothing is written, because OpenSubKey
                    // does not create it.
                    RegistryKey rkLizenzUndTestlaufzeitKey
                        = Registry.LocalMachine.OpenSubKey(string.Format(
                                                "SOFTWARE\\{0}",
                                                strNameFirma), true);
                    if (rkLizenzUndTestlaufzeitKey != null)
                    {

                        // Removes NUL, LF and CR so padding from the native buffer does not end up
                        // in the stored string value.
                        rkLizenzUndTestlaufzeitKey.SetValue("Silabs USB Driver Version", strInfPath.ToString().Replace("\0","").Replace("\n","").Replace("\r",""), RegistryValueKind.String);

                        rkLizenzUndTestlaufzeitKey.Close();
                    }
                }
                else
                {
                    // Missing INF: the status label shows the full path that was searched, and no
                    // DIFx call or registry write happens.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        lsUSBTreiberStatus.Content = string.Format(Properties.Resources.USBTreiberWurdenNichtGefunden, privstrTreiberPfadUndDateiName);
                    }), System.Windows.Threading.DispatcherPriority.Send);

                }
            }
            catch (Exception exUSBTreiberInstallation)
            {
                // The title uses the source of the outermost exception; the loop below then walks
                // the InnerException chain.
                String strTitel = String.Format("Unhandled Exception in {0}", exUSBTreiberInstallation.Source);
                String msg = "Exception" + "\r\n";

                // Adds one block per exception in the chain, separated by a dashed line, and ends
                // with a starred line after the innermost one.
                while (exUSBTreiberInstallation != null)
                {
                    try
                    {
                        StackTrace trace = new StackTrace(true);
                        // Uses the top frame of the exception's own stack trace, or the current
                        // frame when the exception has none.
                        StackFrame thisFrame = new StackTrace(exUSBTreiberInstallation, true).GetFrame(0) ?? trace.GetFrame(0);
                        string curMethodName = String.Format("\"{0}\" in {1}", thisFrame.GetMethod().Name, thisFrame.GetMethod().Module.ScopeName);
                        string nameSpaceName = thisFrame.GetMethod().DeclaringType.Namespace;
                        thisFrame.GetMethod().GetGenericArguments().ToString();
                        string strLineFinder = exUSBTreiberInstallation.StackTrace ?? "";
                        int intIndex = strLineFinder.IndexOf("line");
                        // GetFileLineNumber gives 0 when no debug symbols are available, so the
                        // reported line can be 0.
                        string s = thisFrame.GetFileLineNumber().ToString();

                        msg += String.Format("{0:yyyy-MM-dd HH:mm:ss}\r\n", DateTime.Now);
                        msg += String.Format("Message: {0}\r\n", exUSBTreiberInstallation.Message);
                        msg += String.Format("StackTrace: {0}\r\n", exUSBTreiberInstallation.StackTrace);
                        msg += String.Format("Source: {0}\r\n", exUSBTreiberInstallation.Source);
                        msg += String.Format("Function Name: \"{0}\"\r\n", curMethodName);
                        msg += String.Format("Namespace Name: \"{0}\"\r\n", nameSpaceName);
                        msg += String.Format("Exception in Line {0}\r\n", s);

                        // Advancing to InnerException here is what ends the loop once the chain is
                        // exhausted.
                        exUSBTreiberInstallation = exUSBTreiberInstallation.InnerException;
                        if (exUSBTreiberInstallation == null)
                            msg += "*********************************************************\r\n";
                        else
                            msg += "---------------------------------------------------------\r\n" + "Inner Exception" + "\r\n";
                    }
                    catch
                    {
                        // If building a block throws, still step to the inner exception so the
                        // while loop cannot repeat the same exception forever.
                        if (exUSBTreiberInstallation != null)
                            exUSBTreiberInstallation = exUSBTreiberInstallation.InnerException;
                    }
                }

                MessageBox.Show(msg, strTitel);
            }

            // Runs after the try/catch, so the progress bar is hidden after both success and
            // failure; the status label stays visible with its last message.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                pbUSBTreiberStatus.Visibility = System.Windows.Visibility.Hidden;
            }), System.Windows.Threading.DispatcherPriority.Send);

        }

        /// <summary>
        /// Set in the Activated handler when the stored KeyHash timestamp lies outside its 150-day
        /// window; read by pvPrüfeLizenzSchlüsselEingabe and exposed through TestPhaseAbgelaufen.
        /// </summary>
        private bool privbTestPhaseAbgelaufen = false;
        public bool TestPhaseAbgelaufen
        {
            get { return privbTestPhaseAbgelaufen; }
        }

        /// <summary>
        /// These three flags are recomputed together in pvPrüfeLizenzSchlüsselEingabe from the
        /// current text of boxes 1–4.
        /// </summary>
        private bool privbLizenzSchlüsselIstGültig = false;
        private bool privbIstBetaVersion = false;
        private bool privbIstTestVersion = false;

        /// <summary>
        /// The constructor itself only queues work; InitializeComponent and all control setup run
        /// later, when the dispatcher processes the posted action.
        /// </summary>
        public wpfLizenzSchlüssel()
        {
            // Because this runs deferred, the tb and label fields are still null until
            // InitializeComponent inside this action has run; the Activated handler guards against
            // that with its null check.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                privbTestPhaseAbgelaufen = false;

                privbIstBetaVersion = false;
                privbLizenzSchlüsselIstGültig = false;
                InitializeComponent();

                Activated += new EventHandler(wpfLizenzSchlüssel_Activated);
                this.LostFocus += new RoutedEventHandler(wpfLizenzSchlüssel_LostFocus);
                this.GotFocus += new RoutedEventHandler(wpfLizenzSchlüssel_GotFocus);

                // Handlers are attached after focusing, so the focus change itself cannot trigger
                // tBTextChanged.
                tbTextBox1.Focus();

                // All five boxes share one handler, which tells them apart by the digit at the end
                // of the control name.
                tbTextBox1.TextChanged += new TextChangedEventHandler(tBTextChanged);
                tbTextBox2.TextChanged += new TextChangedEventHandler(tBTextChanged);
                tbTextBox3.TextChanged += new TextChangedEventHandler(tBTextChanged);
                tbTextBox4.TextChanged += new TextChangedEventHandler(tBTextChanged);
                tbTextBox5.TextChanged += new TextChangedEventHandler(tBTextChanged);

                // Only four key parts are used; box 5 and its label are hidden, and tBTextChanged
                // has no case for part 5.
                tbTextBox5.Visibility = System.Windows.Visibility.Hidden;
                label4.Visibility = System.Windows.Visibility.Hidden;

                lsUSBTreiberStatus.Visibility = System.Windows.Visibility.Hidden;
                pbUSBTreiberStatus.Visibility = System.Windows.Visibility.Hidden;

                lsBitteGebenSieIhrenLizenzSchlüsselHierEin.Content = Properties.Resources.LizenzSchlüsselEingeben;
                lsFehlerMeldung.Content = Properties.Resources.LizenzSchlüsselWurdeNochNichtÜberprüft;
                lsFehlerMeldung.Visibility = System.Windows.Visibility.Visible;


                // STA apartment is set before Start, as required; the thread is later joined in
                // btnOK_Click.
                thUSBTreiberInstallation = new Thread(InstallUSBDriver);
                thUSBTreiberInstallation.SetApartmentState(ApartmentState.STA);
                thUSBTreiberInstallation.Start();

                // Called directly so the stored key is loaded even if the window was already
                // activated before this deferred action attached the handler.
                wpfLizenzSchlüssel_Activated(this, null);
            }), System.Windows.Threading.DispatcherPriority.Send); 
        }

        /// <summary>
        /// Keeps the window above others while it has focus; LostFocus undoes this.
        /// </summary>
        private void wpfLizenzSchlüssel_GotFocus(object sender, RoutedEventArgs e)
        {
            if ( this.Topmost == false)
                this.Topmost = true;
        }

        private void wpfLizenzSchlüssel_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.Topmost == true)
                this.Topmost = false;
        }

        /// <summary>
        /// Re-runs on every activation: reads HKLM\SOFTWARE\&lt;company&gt;\&lt;product&gt;, checks
        /// the KeyHash timestamp against a 150-day window, and restores a stored Key into the four
        /// boxes before validating it. Focus is then put back on the first box.
        /// </summary>
        private void wpfLizenzSchlüssel_Activated(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // tbTextBox1 is null until InitializeComponent has run in the constructor's
                // deferred action, so an early activation does nothing.
                if (tbTextBox1 != null)
                {
                    this.Topmost = true;

                    this.Focus();

                    // Lizenz-Status wird aus Registry gelesen

                    object[] objCustomerNameAttribute = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(false);

                    // Company and product names come from assembly attributes and form the
                    // registry path, so both attributes must be set.
                    object[] attribs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                    System.Reflection.AssemblyCompanyAttribute comapnyAttribute = attribs[0] as System.Reflection.AssemblyCompanyAttribute;
                    string strNameFirma = comapnyAttribute.Company;

                    object[] attribs1 = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                    System.Reflection.AssemblyProductAttribute productAttribute = attribs1[0] as System.Reflection.AssemblyProductAttribute;
                    string strProduktName = productAttribute.Product;

                    FileInfo fiAssembly = new FileInfo(
                        System.Reflection.Assembly.GetExecutingAssembly().Location);

                    string strLogPfad = fiAssembly.DirectoryName;

                    // Opened writable although only GetValue is used here; if the key is missing,
                    // the expiry flag and the boxes keep their current values.
                    RegistryKey rkLizenzUndTestlaufzeitKey
                        = Registry.LocalMachine.OpenSubKey(string.Format(
                                                "SOFTWARE\\{0}\\{1}",
                                                strNameFirma,
                                                strProduktName),  true);
                    if (rkLizenzUndTestlaufzeitKey != null)
                    {
                        // KeyHash holds a tick count as text; empty or non-numeric values leave
                        // privbTestPhaseAbgelaufen unchanged.
                        object objREG_SZTestgültigkeit = rkLizenzUndTestlaufzeitKey.GetValue("KeyHash", null);
                        if (objREG_SZTestgültigkeit != null)
                        {
                            string strTestgültigkeit = objREG_SZTestgültigkeit.ToString();

                            if (strTestgültigkeit != "")
                            {
                                long Binary;
                                if (long.TryParse(strTestgültigkeit, out Binary))
                                {
                                    // The parsed number is read as DateTime ticks, i.e.
                                    // 100-nanosecond units since 0001-01-01.
                                    DateTime dtKeyDate = new DateTime(Binary);
                                    // Days, hours, minutes, seconds, milliseconds: a window of 150
                                    // days.
                                    TimeSpan tsDauer = new TimeSpan(150, 0, 0, 0, 00);
                                    // Valid only while now is between the key date and key date +
                                    // 150 days inclusive; a key date in the future also counts as
                                    // expired.
                                    if (DateTime.UtcNow >= dtKeyDate && DateTime.UtcNow <= (dtKeyDate.Add(tsDauer)))
                                        privbTestPhaseAbgelaufen = false;
                                    else
                                    {
                                        privbTestPhaseAbgelaufen = true;
                                        lsFehlerMeldung.Content = Properties.Resources.LizenzSchlüsselIstAbgelaufen;
                                    }
                                }
                            }
                        }

                        // Key is stored as four parts joined by '-', in the same shape
                        // LizenzSchlüssel returns.
                        objREG_SZTestgültigkeit = rkLizenzUndTestlaufzeitKey.GetValue("Key", null);
                        if (objREG_SZTestgültigkeit != null)
                        {

                            string[] strLizenzKey = objREG_SZTestgültigkeit.ToString().Split(new Char[] {'-'});
                            // Handlers are detached while the boxes are filled, so the assignments
                            // do not trigger focus jumps or a validation per box; they are
                            // reattached afterwards, including on box 5.
                            tbTextBox1.TextChanged -= new TextChangedEventHandler(tBTextChanged);
                            tbTextBox2.TextChanged -= new TextChangedEventHandler(tBTextChanged);
                            tbTextBox3.TextChanged -= new TextChangedEventHandler(tBTextChanged);
                            tbTextBox4.TextChanged -= new TextChangedEventHandler(tBTextChanged);
                            tbTextBox5.TextChanged -= new TextChangedEventHandler(tBTextChanged);
                            tbTextBox1.Text= strLizenzKey[0];
                            tbTextBox2.Text= strLizenzKey[1];
                            tbTextBox3.Text= strLizenzKey[2];
                            tbTextBox4.Text= strLizenzKey[3];
                            tbTextBox1.TextChanged += new TextChangedEventHandler(tBTextChanged);
                            tbTextBox2.TextChanged += new TextChangedEventHandler(tBTextChanged);
                            tbTextBox3.TextChanged += new TextChangedEventHandler(tBTextChanged);
                            tbTextBox4.TextChanged += new TextChangedEventHandler(tBTextChanged);
                            tbTextBox5.TextChanged += new TextChangedEventHandler(tBTextChanged);

                            // One explicit check after all four parts are set, since the detached
                            // handlers did not run it.
                            pvPrüfeLizenzSchlüsselEingabe();

                        }

                        rkLizenzUndTestlaufzeitKey.Close();
                    }

                    // Keyboard.Focus also moves keyboard focus into the box, which Focus alone may
                    // not do when the window is not yet active.
                    tbTextBox1.Focus();
                    Keyboard.Focus(tbTextBox1);
                }
            }), System.Windows.Threading.DispatcherPriority.Send);
        }

        

        /// <summary>
        /// Keeps each part at most five characters and moves focus forward when a part is full, or
        /// back when it is emptied. A full part 4 triggers validation and moves focus to OK.
        /// </summary>
        private void tBTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            int nTeil = -1;
            // The part number comes from the control name, e.g. "tbTextBox3" gives 3; a name
            // without a trailing number leaves 0, which matches no case.
            int.TryParse(tb.Name.Replace("tbTextBox", ""), out nTeil);
        

            // Cutting to five characters changes Text again, so this handler re-enters with a
            // five-character text and the focus move happens in that nested call.
            if (tb.Text.Length > 5)
            {
                tb.Text = tb.Text.Remove(5);
            }

            // Example: typing the fifth character into box 2 moves focus to box 3 and puts the
            // caret after its existing text.
            if (tb.Text.Length == 5)
                switch (nTeil)
                {
                    case 1: 
                        tbTextBox2.Focus();
                        tbTextBox2.CaretIndex = tbTextBox2.Text.Length;
                        break;
                    case 2: 
                        tbTextBox3.Focus();
                        tbTextBox3.CaretIndex = tbTextBox3.Text.Length;
                        break;
                    case 3:
                        tbTextBox4.Focus();
                        tbTextBox4.CaretIndex = tbTextBox4.Text.Length;
                        break;
                    case 4: 
                        pvPrüfeLizenzSchlüsselEingabe();
                        btnOK.Focus();
                        break;
                    
                }
            else if (tb.Text.Length == 0)
                switch (nTeil)
                {
                    // Emptying part 2, 3 or 4 steps back to the previous box; part 1 has nowhere
                    // to go back to.
                    case 2:
                        tbTextBox1.Focus();
                        tbTextBox1.CaretIndex = tbTextBox1.Text.Length;
                        break;
                    case 3: 
                        tbTextBox2.Focus();
                        tbTextBox2.CaretIndex = tbTextBox2.Text.Length;
                        break;
                    case 4: 
                        tbTextBox3.Focus();
                        tbTextBox3.CaretIndex = tbTextBox3.Text.Length;
                        break;
                }

        }

        public bool LizenzSchlüsselIstGültig
        {
            get { return privbLizenzSchlüsselIstGültig; }
        }

        /// <summary>
        /// Returns the four boxes joined by '-' only while the key is valid; otherwise it returns a
        /// zero-filled placeholder with the same 5-5-5-5 shape.
        /// </summary>
        public string LizenzSchlüssel
        {
            get { string strLizID = "00000-00000-00000-00000";
                if (privbLizenzSchlüsselIstGültig)
                    strLizID = string.Format("{0}-{1}-{2}-{3}", tbTextBox1.Text, tbTextBox2.Text, tbTextBox3.Text, tbTextBox4.Text);
                return strLizID;
            }
        }

        public bool BetaVersion
        {
            get { return privbIstBetaVersion; }
        }

        public bool TestVersion
        {
            get { return privbIstTestVersion; }
        }

        /// <summary>
        /// Accepts only four parts of five characters each. Part 1 with N, W and G removed must
        /// read USCS. Part 2 with V and T removed must be four digits. Part 3 must parse as a
        /// non-negative int. Part 4 with its middle three characters removed must equal a digit
        /// sum. Any exception, e.g. a null argument, yields false.
        /// </summary>
        public static bool LizenzSchlüsselAufGültigkeitPrüfen(string instrLizenzSchlüssel)
        {
            bool bLizenzSchlüsselIstGültig = false;
            try
            {
                // Split on '-' with no empty-entry removal, so "a--b" yields an empty part that
                // fails the length check.
                string[] strLizenzSchlüssel = instrLizenzSchlüssel.Split(new char[] { '-' });
                if (strLizenzSchlüssel.Length == 4)
                {
                    bool bLizenzPartMitFalscherLänge = false;

                    for (short s = 0; s < strLizenzSchlüssel.Length; s++)
                    {
                        // Length is checked before any parsing, so each part is exactly five
                        // characters at this point.
                        if (strLizenzSchlüssel[s].Length != 5)
                        {
                            bLizenzPartMitFalscherLänge = true; break;
                        }
                    }

                    if (!bLizenzPartMitFalscherLänge)
                    {
                        // Removing V and T leaves four characters only if exactly one of them was
                        // present, and the Length == 4 test below requires that.
                        var strSpielAdditivverwürfelt = strLizenzSchlüssel[1].Replace("V", "").Replace("T", "");
                        // Remove(1, 3) keeps the first and last character, e.g. "1abc7" becomes
                        // "17".
                        var strMfgCodeverwürfelt = strLizenzSchlüssel[3].Remove(1, 3);


                        // Wir müssen schon alles in int wandeln können: siehe Gültigkeitsprüfungen
                        int nLizenzSchlüsselTeil3 = -1;
                        int nLizenzSchlüsselTeil2 = -1;
                        int nLizenzSchlüsselTeil1 = -1;
                        if (!int.TryParse(strSpielAdditivverwürfelt, out nLizenzSchlüsselTeil1)) nLizenzSchlüsselTeil1 = -1;
                        if (!int.TryParse(strLizenzSchlüssel[2], out nLizenzSchlüsselTeil2)) nLizenzSchlüsselTeil2 = -1;
                        if (!int.TryParse(strMfgCodeverwürfelt, out nLizenzSchlüsselTeil3)) nLizenzSchlüsselTeil3 = -1;

                        // TryParse gives 0 on failure, so each failed parse is reset to -1 and
                        // rejected by these >= 0 tests.
                        if (nLizenzSchlüsselTeil2 >= 0)
                        {
                            // Example: a first part of USCS with one N, W or G inserted anywhere
                            // reduces to USCS and passes.
                            if ("USCS" == strLizenzSchlüssel[0].Replace("N","").Replace("W", "").Replace("G", ""))
                            {
                                if (strSpielAdditivverwürfelt.Length == 4 && nLizenzSchlüsselTeil1 >= 0 && nLizenzSchlüsselTeil3 >= 0)
                                {
                                    // Sum of part 2 digits and part 3, plus 101 when part 2
                                    // contains T or 123 otherwise; e.g. "T0012" and "00345": 12 +
                                    // 345 + 101 = 458.
                                    int nMfgCodeString = nLizenzSchlüsselTeil1 + nLizenzSchlüsselTeil2;
                                    if (strLizenzSchlüssel[1].Contains("T"))
                                        nMfgCodeString += 101;
                                    else
                                        nMfgCodeString += 123;

                                    // Adds the decimal digits of the sum, up to five digits: 458
                                    // gives 0 + 0 + 4 + 5 + 8 = 17; sums of 100000 or more put
                                    // their leading digits into the first term.
                                    Int32 nMfgCodeHashwert = 0;
                                    nMfgCodeHashwert += nMfgCodeString / 10000; nMfgCodeString = nMfgCodeString % 10000;
                                    nMfgCodeHashwert += nMfgCodeString / 1000; nMfgCodeString = nMfgCodeString % 1000;
                                    nMfgCodeHashwert += nMfgCodeString / 100; nMfgCodeString = nMfgCodeString % 100;
                                    nMfgCodeHashwert += nMfgCodeString / 10; nMfgCodeString = nMfgCodeString % 10;
                                    nMfgCodeHashwert += nMfgCodeString;


                                    // The outer characters of part 4 must form this digit sum,
                                    // e.g. 17 needs a part like "1xxx7".
                                    if (nMfgCodeHashwert == nLizenzSchlüsselTeil3)
                                        bLizenzSchlüsselIstGültig = true;
                                }
                             }
                         }
                    }
                }
            }
            catch { ; }

            return bLizenzSchlüsselIstGültig;
        }

        /// <summary>
        /// True when part 2, with V and T removed, parses to 0, e.g. "V0000" or "00000". It does
        /// not check the other parts beyond the 4×5 shape, so it can be true for an otherwise
        /// invalid key.
        /// </summary>
        public static bool LizenzSchlüsselAufBetaVersionPrüfen(string instrLizenzSchlüssel)
        {
            bool bLizenzSchlüsselIstGültig = false;
            try
            {
                string[] strLizenzSchlüssel = instrLizenzSchlüssel.Split(new char[] { '-' });
                if (strLizenzSchlüssel.Length == 4)
                {
                    bool bLizenzPartMitFalscherLänge = false;

                    for (short s = 0; s < strLizenzSchlüssel.Length; s++)
                    {
                        if (strLizenzSchlüssel[s].Length != 5)
                        {
                            bLizenzPartMitFalscherLänge = true; break;
                        }
                    }

                    if (!bLizenzPartMitFalscherLänge)
                    {
                        var strSpielAdditivverwürfelt = strLizenzSchlüssel[1].Replace("V", "").Replace("T", "");

                        // Wir müssen schon alles in int wandeln können: siehe Gültigkeitsprüfungen
                        int nLizenzSchlüsselTeil1 = -1;
                        if (!int.TryParse(strSpielAdditivverwürfelt, out nLizenzSchlüsselTeil1)) nLizenzSchlüsselTeil1 = -1;

                        // "0000" and "00000" both parse to 0, so the four-character length rule of
                        // the validity check is not applied here.
                        if (nLizenzSchlüsselTeil1 == 0)
                            bLizenzSchlüsselIstGültig = true;
                    }
                }
            }
            catch { ; }

            return bLizenzSchlüsselIstGültig;
        }

        /// <summary>
        /// True for any 4×5-shaped key whose second part contains T, regardless of the checksum.
        /// </summary>
        public static bool LizenzSchlüsselAufTestVersionPrüfen(string instrLizenzSchlüssel)
        {
            bool bLizenzSchlüsselIstGültig = false;
            try
            {
                string[] strLizenzSchlüssel = instrLizenzSchlüssel.Split(new char[] { '-' });
                if (strLizenzSchlüssel.Length == 4)
                {
                    bool bLizenzPartMitFalscherLänge = false;

                    for (short s = 0; s < strLizenzSchlüssel.Length; s++)
                    {
                        if (strLizenzSchlüssel[s].Length != 5)
                        {
                            bLizenzPartMitFalscherLänge = true; break;
                        }
                    }

                    if (!bLizenzPartMitFalscherLänge)
                    {
                        // Contains is case-sensitive, so a lowercase t does not mark a test
                        // version.
                        if (strLizenzSchlüssel[1].Contains("T"))
                            bLizenzSchlüsselIstGültig = true;
                    }
                }
            }
            catch { ; }

            return bLizenzSchlüsselIstGültig;
        }

        /// <summary>
        /// Rebuilds the key from boxes 1–4 and runs all three static checks, so validity, beta and
        /// test flags always describe the same text. Then updates the error label, with an invalid
        /// key taking precedence over an expired test phase.
        /// </summary>
        private void pvPrüfeLizenzSchlüsselEingabe()
        {
            privbLizenzSchlüsselIstGültig = LizenzSchlüsselAufGültigkeitPrüfen(
                                    string.Format("{0}-{1}-{2}-{3}", 
                                    tbTextBox1.Text, tbTextBox2.Text, tbTextBox3.Text, tbTextBox4.Text));
            privbIstBetaVersion= LizenzSchlüsselAufBetaVersionPrüfen(
                                    string.Format("{0}-{1}-{2}-{3}", 
                                    tbTextBox1.Text, tbTextBox2.Text, tbTextBox3.Text, tbTextBox4.Text));
            privbIstTestVersion = LizenzSchlüsselAufTestVersionPrüfen(
                                    string.Format("{0}-{1}-{2}-{3}", 
                                    tbTextBox1.Text, tbTextBox2.Text, tbTextBox3.Text, tbTextBox4.Text));

            // The label can be null when this runs before InitializeComponent; the flags are still
            // updated in that case.
            if (lsFehlerMeldung != null)
            {
                if (!privbLizenzSchlüsselIstGültig)
                {
                    lsFehlerMeldung.Visibility = System.Windows.Visibility.Visible;
                    lsFehlerMeldung.Content = Properties.Resources.LizenzSchlüsselUngültig;
                    return;
                }
                else
                    if (privbTestPhaseAbgelaufen)
                    {
                        // A key that passes the checksum still shows the expired message when the
                        // Activated handler found the 150-day window exceeded.
                        lsFehlerMeldung.Visibility = System.Windows.Visibility.Visible;
                        lsFehlerMeldung.Content = Properties.Resources.LizenzSchlüsselIstAbgelaufen;
                        return;
                    }

                // Hidden only when the key is valid and the test phase has not expired.
                lsFehlerMeldung.Visibility = System.Windows.Visibility.Hidden;

            }

        }

        /// <summary>
        /// Re-validates the current text, then blocks the UI thread until the driver thread
        /// finishes, so the dialog never closes mid-install.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            pvPrüfeLizenzSchlüsselEingabe();

            // The driver thread posts its status updates with BeginInvoke, which only queues them,
            // so the worker can finish while the UI thread is blocked here.
            if (thUSBTreiberInstallation != null)
                thUSBTreiberInstallation.Join();

            // Assigning DialogResult ends ShowDialog with that value, so an invalid key closes the
            // dialog with false rather than keeping it open.
            DialogResult = privbLizenzSchlüsselIstGültig;
        }

    }


}
