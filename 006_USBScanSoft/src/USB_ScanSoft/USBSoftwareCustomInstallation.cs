/*
 * Installer custom actions for the product: Install and Commit set up registry entries, an event
 * source, a logo and a log file, and Rollback and Uninstall undo them. Each override reads the
 * target directory and product name from the installer Context and the manufacturer from the
 * assembly's company attribute, because it cannot rely on an earlier call having set the fields.
 * Install saves "UpdateVersuch" into the saved state, and Rollback reads it back to decide whether
 * to keep files that belong to a version installed earlier. Commit runs the license dialog on a
 * separate STA thread while it writes the files, then joins that thread and reads the shared
 * license fields and stored exception to decide whether to fail. The constructor refuses to run
 * when the process bitness does not match the operating system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using Environment = System.Environment;
using Resources = USBMehrfachAusleseSoftware.Properties.Resources;


namespace USBMehrfachAusleseSoftware {
    /// <summary>
    /// The attribute lets installer tooling find this class and call its Install, Commit, Rollback
    /// and Uninstall overrides.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class USBSoftwareCustomInstallation : Installer {
        /// <summary>
        /// When true, the setup shows diagnostic message boxes with registry paths and exception
        /// reports. The constructor sets it to false.
        /// </summary>
        private bool bExtendedDebugInformation;

        private EventLogInstaller priveviEventLogInstaller;

        private EventLogInstaller priveviEventSourceInstaller;

        /// <summary>
        /// The target directory is joined to file names with no separator added, so it must end in
        /// one: "C:\App\" gives "C:\App\Logo.png".
        /// </summary>
        private string privstrTargetDir;

        /// <summary>
        /// This is the raw company attribute, used in registry paths. The event log name is a
        /// separate local copy in which "&amp; " has been replaced.
        /// </summary>
        private string privstrManufacturer;

        private string privstrProduktName;

        private bool privbBetaVersion;

        /// <summary>
        /// The license thread writes this field and the next one. Commit reads them only after
        /// Join, so the dialog's results are complete before they are checked.
        /// </summary>
        private bool privbLizenzSchlüsselIstGültig;

        private bool privbLizenzSchlüsselAbgelaufen;

        /// <summary>
        /// Commit sets this from whether the product's registry key exists. Rollback sets it from
        /// the "UpdateVersuch" entry saved by Install.
        /// </summary>
        private bool privbUpdateVersuch;

        /// <summary>
        /// This is set instead of throwing inside the license thread. Commit throws it after Join.
        /// </summary>
        private InstallException privexcLizenzKeyThreadFehler;

        /// <summary>
        /// The constructor checks that the setup package matches the machine before any installer
        /// work starts.
        /// </summary>
        public USBSoftwareCustomInstallation() {
            bool bIs64BitOS = System.Environment.Is64BitOperatingSystem;
            bool bIs64BitProcess = System.Environment.Is64BitProcess;
            bExtendedDebugInformation = false;
            if (bExtendedDebugInformation) {
                System.Windows.MessageBox.Show(string.Format("64Bit System: {0}\r\n64Bit Prozess: {1}", bIs64BitOS, bIs64BitProcess));
            }

            // If the process and the OS are both 64-bit or both 32-bit, setup goes ahead. A 32-bit
            // process on a 64-bit OS gets the x64 message, and any other mismatch gets the x86
            // message.
            if (bIs64BitProcess == bIs64BitOS) {
                InitializeComponent();
            }
            else if (bIs64BitOS == true) {
                throw new InstallException("Your windows operating system has 64 bit (x64, AMD64) architecture! Please run the x64 setup for this computer.");
            }
            else {
                throw new InstallException("Your windows operating system has 32 bit (x32, i386) architecture! Please run the x86 setup for this computer");
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver) {
            // The base installer runs first. The custom steps below then add their own registry
            // and event log entries.
            base.Install(stateSaver);

            #region TargetDir der USB Software
            // Both values are installer parameters passed through Context. The file paths and
            // registry keys below are built from them.
            privstrTargetDir = Context.Parameters["targetdir"];
            privstrProduktName = Context.Parameters["productname"];

            Assembly assembly;
            AssemblyCompanyAttribute attributeTitle;
            assembly = Assembly.GetExecutingAssembly();
            Object[] tempAttributes = assembly.GetCustomAttributes(false);

            string strvalueCompany;

            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            // This takes the first company attribute, and the code assumes there is one. The event
            // log name drops "& ", so "A & B" becomes "A  B", while the registry path keeps "A &
            // B".
            attributeTitle = attributes[0] as AssemblyCompanyAttribute;
            strvalueCompany = attributeTitle.Company.Replace("& ", " ");
            privstrManufacturer = attributeTitle.Company;
            #endregion

            //Festhalten, ob schon eine Version installiert ist: ein Rollback löscht dann deren Logfile und Logo nicht (Rollback läuft ohne Commit)
            RegistryKey rkVorhandeneVersion = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + privstrManufacturer + @"\" + privstrProduktName, false);
            // The product key is only opened here, never created. Its presence is saved so that
            // Rollback, which gets this same saved state, knows whether a version was already
            // installed.
            stateSaver["UpdateVersuch"] = (rkVorhandeneVersion != null);
            if (rkVorhandeneVersion != null) {
                rkVorhandeneVersion.Close();
            }

            #region Event Log erzeugen
            //create the event source in the Eventlog
            try {
                bool bCreateSource = true;
                // An existing source registered under another log is deleted so that it can be
                // re-created under the company log. A source already in the company log is kept as
                // it is.
                if (EventLog.SourceExists(privstrProduktName, ".")) {
                    string logNameFromSource = EventLog.LogNameFromSourceName(privstrProduktName, ".");
                    if (logNameFromSource != strvalueCompany) {
                        //Lösche die EventLog-Quelle.			
                        EventLog.DeleteEventSource(privstrProduktName);
                    }
                    else {
                        bCreateSource = false;
                    }
                }

                if (bCreateSource) {
                    //Erstelle die EventLog-Quelle.			
                    if (!EventLog.SourceExists(privstrProduktName, ".")) {
                        EventSourceCreationData oDataEvent = new EventSourceCreationData(privstrProduktName, strvalueCompany);
                        oDataEvent.MachineName = ".";
                        EventLog.CreateEventSource(oDataEvent);
                    }
                }

                //Installation Nachzeichnen
                RegistryKey rkSoftware = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + privstrManufacturer, true);
                if (rkSoftware != null) {
                    // A missing value returns null, which leaves the list empty and the product is
                    // added as the first entry.
                    String[] astrSoftwareProdukte = (String[])rkSoftware.GetValue("InstalledProducts", null);
                    List<String> lstrSoftwareProdukte = new List<string>();
                    Boolean bAddProduct = true;
                    if (astrSoftwareProdukte != null) {
                        lstrSoftwareProdukte = astrSoftwareProdukte.ToList();
                        if (0 < lstrSoftwareProdukte.Count) {
                            // A duplicate is not added again. Reinstalling "B" over ["A","B"]
                            // leaves the value unchanged.
                            if (lstrSoftwareProdukte.Contains(privstrProduktName) == true) {
                                bAddProduct = false;
                            }
                        }
                    }

                    if (bAddProduct) {
                        lstrSoftwareProdukte.Add(privstrProduktName);
                        astrSoftwareProdukte = lstrSoftwareProdukte.ToArray();
                        // The value is written back as a multi-string. For example, ["A"] plus "B"
                        // becomes ["A","B"], and Uninstall later removes "B" again.
                        rkSoftware.SetValue("InstalledProducts", astrSoftwareProdukte, RegistryValueKind.MultiString);
                    }

                    rkSoftware.Close();
                }
            }
            catch (Exception ex) {
                // This builds a report for the exception and each inner exception in turn: the
                // time, message, stack trace, source, and the method, namespace and line of the
                // top frame. The line is 0 when no symbol information is available.
                StackFrame sf = new StackTrace(ex, true).GetFrame(0) ?? new StackFrame(true);
                string strMessage = string.Format(string.Format("Unhandled Exception in {0}", ex.Source));
                string strExceptionMessage = "Exception\r\n";
                do {
                    try {
                        string strFunktionsName = string.Format("\"{0}\" in {1}", sf.GetMethod().Name, sf.GetMethod().Module.ScopeName);
                        string strNamespace = sf.GetMethod().DeclaringType.Namespace;
                        string strstrGenericArguments = sf.GetMethod().GetGenericArguments().ToString();
                        string str = ex.StackTrace ?? "";
                        int intIndexOf = str.IndexOf("line");
                        string strLineNumber = sf.GetFileLineNumber().ToString();

                        #region Exception Handling (if catch)
                        strExceptionMessage += string.Format("{0:yyyy-MM-dd HH:mm:ss}\r\n", DateTime.Now);
                        strExceptionMessage += string.Format("Message: {0}\r\n", ex.Message);
                        strExceptionMessage += string.Format("StackTrace: {0}\r\n", ex.StackTrace);
                        strExceptionMessage += string.Format("Source: {0}\r\n", ex.Source);
                        strExceptionMessage += string.Format("Function Name: \"{0}\"\r\n", strFunktionsName);
                        strExceptionMessage += string.Format("Namespace Name: \"{0}\"\r\n", strNamespace);
                        strExceptionMessage += string.Format("Exception in Line {0}\r\n", strLineNumber);
                        #endregion

                        // Moving to the inner exception continues the report. A null inner
                        // exception ends it with the asterisk line.
                        ex = ex.InnerException;
                        if (ex == null) {
                            strExceptionMessage += "*********************************************************\r\n";
                            break;
                        }
                        else {
                            sf = new StackTrace(ex, true).GetFrame(0) ?? new StackFrame(true);
                            strExceptionMessage += "---------------------------------------------------------\r\n";
                            strExceptionMessage += "Inner Exception\r\n";
                        }
                    }
                    catch {

                    }
                } while (true);
                if (bExtendedDebugInformation) {
                    System.Windows.Forms.MessageBox.Show(strExceptionMessage, strMessage);
                }

                // The report is wrapped in an InstallException, which the setup reports as an
                // installer error.
                throw new InstallException(strExceptionMessage);
            }
            #endregion        
        }

        /// <summary>
        /// Diese Routine wird im separaten Thread gestartet. Er öffnet einen separaten Dialog zur Lizenz-Key Eingabe
        /// und setzt die entsprechenden Registry Einträge, wenn der Key als gültig anzusehen ist
        /// 
        /// Die Booleschen Flags privbLizenzSchlüsselIstGültig und privbLizenzSchlüsselAbgelaufen sind für den Aufruf dieses Threads zu setzen,
        /// also vor dessen Aufruf als false zu kennzeichnen!
        /// </summary>
        private void thstLizenzKeyThreadStartRoutine() {
            // The flags are cleared first, so an exception before the dialog returns leaves the
            // key invalid and not expired.
            try {
                this.privbLizenzSchlüsselIstGültig = false;
                this.privbLizenzSchlüsselAbgelaufen = false;
                this.privbBetaVersion = false;

                string strOldLicence = "";

                //Festzustellen, ob bereits Daten für die Software angelegt sind. Wenn keine vorhanden sind, so erzeuge die entsprechenden leeren Settings.
                RegistryKey rkSoftwareStandardPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + privstrManufacturer + @"\" + privstrProduktName, true);

                // The dialog is created before the old key is read, so it is created even when the
                // product key does not exist yet.
                wpfLizenzSchlüssel wpfLizenzKey = new wpfLizenzSchlüssel();
                if (rkSoftwareStandardPath != null) {
                    if (bExtendedDebugInformation) {
                        System.Windows.MessageBox.Show(string.Format("{0}", rkSoftwareStandardPath));
                    }
                    // The stored "Key" value is kept to compare it with what the user enters. It
                    // stays empty when the product key or the value is missing.
                    object oReg = rkSoftwareStandardPath.GetValue("Key", null, RegistryValueOptions.None);
                    if (oReg != null) {
                        strOldLicence = oReg.ToString();
                    }
                }

                wpfLizenzKey.ShowActivated = true;
                // The call blocks this thread until the dialog is closed. The three result
                // properties are read only after that.
                wpfLizenzKey.ShowDialog();
                this.privbLizenzSchlüsselIstGültig = wpfLizenzKey.LizenzSchlüsselIstGültig;
                this.privbLizenzSchlüsselAbgelaufen = wpfLizenzKey.TestPhaseAbgelaufen;
                this.privbBetaVersion = wpfLizenzKey.BetaVersion;
                if (privbLizenzSchlüsselIstGültig == true) {
                    // An expired key cannot be used again: if the dialog reports it expired and it
                    // equals the stored "Key", it is treated as invalid. An expired key that
                    // differs from the stored one is accepted, and the expired flag is cleared.
                    if ((privbLizenzSchlüsselAbgelaufen == true) && strOldLicence == wpfLizenzKey.LizenzSchlüssel) {
                        this.privbLizenzSchlüsselIstGültig = false;
                    }
                    else {
                        if (rkSoftwareStandardPath == null) {
                            // The product key is created only now, when there is a key to store.
                            rkSoftwareStandardPath = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\" + privstrManufacturer + @"\" + privstrProduktName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (bExtendedDebugInformation) {
                                System.Windows.MessageBox.Show(string.Format("{0}", rkSoftwareStandardPath));
                            }
                        }
                        rkSoftwareStandardPath.SetValue("Key", wpfLizenzKey.LizenzSchlüssel, RegistryValueKind.String);
                        // Beta keys get the current UTC tick count as "KeyHash", and other keys
                        // get an empty string, so any value left from a beta install is
                        // overwritten.
                        if (privbBetaVersion == true) {
                            rkSoftwareStandardPath.SetValue("KeyHash", DateTime.UtcNow.Ticks.ToString(), RegistryValueKind.String);
                        }
                        else {
                            rkSoftwareStandardPath.SetValue("KeyHash", "", RegistryValueKind.String);
                        }
                        this.privbLizenzSchlüsselAbgelaufen = false;
                    }
                }

                if (rkSoftwareStandardPath != null) {
                    rkSoftwareStandardPath.Close();
                }

                string strMessageBoxWin32NativeCallConsoleOut = "Der Lizenzschlüssel Wurde erfolgreich überprüft.";
                if (privbLizenzSchlüsselIstGültig == true) {
                    strMessageBoxWin32NativeCallConsoleOut += "\r\n\tDie Lizenz ist gültig.";
                }
                else {
                    strMessageBoxWin32NativeCallConsoleOut += "\r\n\tDie Lizenz ist ungültig.";
                }
                if (privbLizenzSchlüsselAbgelaufen == true) {
                    strMessageBoxWin32NativeCallConsoleOut += "\r\n\tDie Lizenz ist abgelaufen!";
                }

            }
            catch (Exception ex) {
                // This builds the same chain report as Install, but stores it in a field rather
                // than throwing it on this thread.
                StackFrame sf = new StackTrace(ex, true).GetFrame(0) ?? new StackFrame(true);
                string strMessage = string.Format(string.Format("Unhandled Exception in {0}", ex.Source));
                string strExceptionMessage = "Exception\r\n";
                do {
                    try {
                        string strFunktionsName = string.Format("\"{0}\" in {1}", sf.GetMethod().Name, sf.GetMethod().Module.ScopeName);
                        string strNamespace = sf.GetMethod().DeclaringType.Namespace;
                        string strstrGenericArguments = sf.GetMethod().GetGenericArguments().ToString();
                        string str = ex.StackTrace ?? "";
                        int intIndexOf = str.IndexOf("line");
                        string strLineNumber = sf.GetFileLineNumber().ToString();

                        #region Exception Handling (if catch)
                        strExceptionMessage += string.Format("{0:yyyy-MM-dd HH:mm:ss}\r\n", DateTime.Now);
                        strExceptionMessage += string.Format("Message: {0}\r\n", ex.Message);
                        strExceptionMessage += string.Format("StackTrace: {0}\r\n", ex.StackTrace);
                        strExceptionMessage += string.Format("Source: {0}\r\n", ex.Source);
                        strExceptionMessage += string.Format("Function Name: \"{0}\"\r\n", strFunktionsName);
                        strExceptionMessage += string.Format("Namespace Name: \"{0}\"\r\n", strNamespace);
                        strExceptionMessage += string.Format("Exception in Line {0}\r\n", strLineNumber);
                        #endregion

                        ex = ex.InnerException;
                        if (ex == null) {
                            strExceptionMessage += "*********************************************************\r\n";
                            break;
                        }
                        else {
                            sf = new StackTrace(ex, true).GetFrame(0) ?? new StackFrame(true);
                            strExceptionMessage += "---------------------------------------------------------\r\n";
                            strExceptionMessage += "Inner Exception\r\n";
                        }
                    }
                    catch {

                    }
                } while (true);
                if (bExtendedDebugInformation) {
                    System.Windows.Forms.MessageBox.Show(strExceptionMessage, strMessage);
                }

                // nicht im Thread werfen (beendet den ganzen Installer): Commit wirft ihn nach dem Join
                this.privexcLizenzKeyThreadFehler = new InstallException(strExceptionMessage);
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand)]
        public override void Commit(IDictionary savedState) {
            // Every step up to Join is inside one try block, so a failure while writing files is
            // reported before the license results are looked at.
            try {
                #region TargetDir der USB Software
                privstrTargetDir = Context.Parameters["targetdir"];
                privstrProduktName = Context.Parameters["productname"];

                Assembly assembly;
                AssemblyCompanyAttribute attributeTitle;
                assembly = Assembly.GetExecutingAssembly();
                Object[] tempAttributes = assembly.GetCustomAttributes(false);

                string strvalueCompany;

                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                attributeTitle = attributes[0] as AssemblyCompanyAttribute;
                strvalueCompany = attributeTitle.Company.Replace("& ", " ");
                privstrManufacturer = attributeTitle.Company;
                #endregion

                // The doc comment on the thread routine asks for these flags to be cleared before
                // the thread starts.
                privbLizenzSchlüsselAbgelaufen = false;
                privbBetaVersion = false;

                privbLizenzSchlüsselIstGültig = false;
                Thread thstLizenzeKey = new Thread(new ThreadStart(thstLizenzKeyThreadStartRoutine));
                // The WPF license window needs a single-threaded apartment thread. It must be set
                // before Start.
                thstLizenzeKey.SetApartmentState(ApartmentState.STA);
                thstLizenzeKey.Start();

                //Festzustellen, ob bereits Daten für die Software angelegt sind. Wenn keine vorhanden sind, so erzeuge die entsprechenden leeren Settings.
                RegistryKey rkSoftwareStandardPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + privstrManufacturer + @"\" + privstrProduktName, true);
                // The thread may create this key at the same time, so the result depends on
                // timing.
                if (rkSoftwareStandardPath != null) {
                    privbUpdateVersuch = true;

                    rkSoftwareStandardPath.Close();
                }
                else {
                    privbUpdateVersuch = false;
                }

                #region Firmenlogo aus einer Resource Datei
                byte[] bytes = null;
                // A missing resource name gives null, and then no logo is written. The second logo
                // replaces the first only when the manufacturer string contains the fixed marker.
                Stream stmLogo = Assembly.GetExecutingAssembly().GetManifestResourceStream("USBMehrfachAusleseSoftware.Resources.Internals.LogoDORTAREN.png");
                if (privstrManufacturer.Contains("SELRENO")) {
                    stmLogo?.Dispose();
                    stmLogo = Assembly.GetExecutingAssembly().GetManifestResourceStream("USBMehrfachAusleseSoftware.Resources.Internals.LogoSELRENO.png");
                }

                if (stmLogo != null) {
                    // The whole resource is read into one buffer sized by the stream's Length.
                    bytes = new byte[stmLogo.Length];
                    stmLogo.Read(bytes, 0, bytes.Length);
                    stmLogo.Close();
                    stmLogo.Dispose();
                }


                if (bytes != null && bytes.Length > 0) {
                    string file = string.Format(@"{0}Logo.png", this.privstrTargetDir);
                    // An existing Logo.png in the target directory is kept and not overwritten.
                    if (!File.Exists(file)) {
                        using (FileStream stream = File.Create(file)) {
                            stream.Write(bytes, 0, bytes.Length);
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                }
                #endregion

                #region Erzeugen einer Logfile Datei mit Berechtigung zum Speichern für die Datei
                string fileLogfile = string.Format(@"{0}Logfile.log", this.privstrTargetDir);
                // File.Create leaves an empty log file, truncating any existing one, before
                // permissions are added.
                FileStream streamLogfile = File.Create(fileLogfile);
                streamLogfile.Close();
                streamLogfile.Dispose();
                SecurityIdentifier si = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                FileInfo infoLogfile = new FileInfo(fileLogfile);
                FileSecurity fSec = File.GetAccessControl(fileLogfile);
                // This gives the built-in Users group Modify rights on the log file only (no
                // inheritance), so processes running without admin rights can write to it.
                FileSystemAccessRule fsAccessRule = new FileSystemAccessRule(si, FileSystemRights.Modify, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow);
                fSec.AddAccessRule(fsAccessRule);
                infoLogfile.SetAccessControl(fSec);
                #endregion

                // Commit waits here for the license dialog, which has been open while the files
                // above were written.
                thstLizenzeKey.Join();
            }
            catch (Exception ex) {
                StackFrame sf = new StackTrace(ex, true).GetFrame(0) ?? new StackFrame(true);
                string strMessage = string.Format(string.Format("Unhandled Exception in {0}", ex.Source));
                string strExceptionMessage = "Exception\r\n";
                do {
                    try {
                        string strFunktionsName = string.Format("\"{0}\" in {1}", sf.GetMethod().Name, sf.GetMethod().Module.ScopeName);
                        string strNamespace = sf.GetMethod().DeclaringType.Namespace;
                        string strstrGenericArguments = sf.GetMethod().GetGenericArguments().ToString();
                        string str = ex.StackTrace ?? "";
                        int intIndexOf = str.IndexOf("line");
                        string strLineNumber = sf.GetFileLineNumber().ToString();

                        #region Exception Handling (if catch)
                        strExceptionMessage += string.Format("{0:yyyy-MM-dd HH:mm:ss}\r\n", DateTime.Now);
                        strExceptionMessage += string.Format("Message: {0}\r\n", ex.Message);
                        strExceptionMessage += string.Format("StackTrace: {0}\r\n", ex.StackTrace);
                        strExceptionMessage += string.Format("Source: {0}\r\n", ex.Source);
                        strExceptionMessage += string.Format("Function Name: \"{0}\"\r\n", strFunktionsName);
                        strExceptionMessage += string.Format("Namespace Name: \"{0}\"\r\n", strNamespace);
                        strExceptionMessage += string.Format("Exception in Line {0}\r\n", strLineNumber);
                        #endregion

                        ex = ex.InnerException;
                        if (ex == null) {
                            strExceptionMessage += "*********************************************************\r\n";
                            break;
                        }
                        else {
                            sf = new StackTrace(ex, true).GetFrame(0) ?? new StackFrame(true);
                            strExceptionMessage += "---------------------------------------------------------\r\n";
                            strExceptionMessage += "Inner Exception\r\n";
                        }
                    }
                    catch {

                    }
                } while (true);
                if (bExtendedDebugInformation) {
                    System.Windows.Forms.MessageBox.Show(strExceptionMessage, strMessage);
                }

                throw new InstallException(strExceptionMessage);
            }

            // The checks run in order: a thread failure first, then an expired key, then an
            // invalid key. Each one throws with its own message.
            if (this.privexcLizenzKeyThreadFehler != null) {
                throw this.privexcLizenzKeyThreadFehler;
            }
            if (this.privbLizenzSchlüsselAbgelaufen == true) {
                throw new InstallException(Resources.LizenzSchlüsselIstAbgelaufen);
            }
            if (this.privbLizenzSchlüsselIstGültig == false) {
                throw new InstallException(Resources.LizenzSchlüsselUngültig);
            }

            // The base Commit is reached only with a valid, unexpired key and no thread error.
            base.Commit(savedState);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand)]
        public override void Rollback(IDictionary savedState) {
            #region TargetDir der USB Software
            privstrTargetDir = Context.Parameters["targetdir"];
            privstrProduktName = Context.Parameters["productname"];

            Assembly assembly;
            AssemblyCompanyAttribute attributeTitle;
            assembly = Assembly.GetExecutingAssembly();
            Object[] tempAttributes = assembly.GetCustomAttributes(false);

            string strvalueCompany;

            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            attributeTitle = attributes[0] as AssemblyCompanyAttribute;
            strvalueCompany = attributeTitle.Company.Replace("& ", " ");
            privstrManufacturer = attributeTitle.Company;
            #endregion

            // If Install did not save the entry, this counts as a fresh install, and the log file
            // and logo are deleted.
            this.privbUpdateVersuch = savedState.Contains("UpdateVersuch") && (bool)savedState["UpdateVersuch"];
            //Löschen der Originalen Logfile, wenn keine Version vorhanden ist
            if (this.privbUpdateVersuch == false) {
                // Both deletions check File.Exists first, so rolling back before Commit created
                // the files does nothing.
                string file = string.Format(@"{0}Logfile.log", this.privstrTargetDir);
                if (File.Exists(file)) {
                    File.Delete(file);
                }

                #region Löschen der Logo Datei Files
                file = string.Format(@"{0}Logo.png", this.privstrTargetDir);
                if (File.Exists(file)) {
                    File.Delete(file);
                }
                #endregion
            }


            base.Rollback(savedState);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand)]
        public override void Uninstall(IDictionary savedState) {
            #region TargetDir der USB Software
            privstrTargetDir = Context.Parameters["targetdir"];
            privstrProduktName = Context.Parameters["productname"];

            Assembly assembly;
            AssemblyCompanyAttribute attributeTitle;
            assembly = Assembly.GetExecutingAssembly();
            Object[] tempAttributes = assembly.GetCustomAttributes(false);

            string strvalueCompany;

            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            attributeTitle = attributes[0] as AssemblyCompanyAttribute;
            strvalueCompany = attributeTitle.Company.Replace("& ", " ");
            privstrManufacturer = attributeTitle.Company;
            #endregion

            #region Löschen der Logfile Datei
            // Uninstall deletes the log file and the logo whether or not an earlier version
            // existed. Only Rollback makes that distinction.
            string file = string.Format(@"{0}Logfile.log", this.privstrTargetDir);
            if (File.Exists(file)) {
                File.Delete(file);
            }
            #endregion

            #region Löschen der Logo Datei Files
            file = string.Format(@"{0}Logo.png", this.privstrTargetDir);
            if (File.Exists(file)) {
                File.Delete(file);
            }
            #endregion

            #region Löschen der Event Log Quelle
            // The source is deleted first. Any failure in this block, including in the registry
            // work, is ignored so that the base Uninstall still runs.
            if (EventLog.SourceExists(privstrProduktName, ".")) {
                try {
                    bool bDeleteEventLog = false;
                    //Lösche die Eintrag ausm Eventlog
                    EventLog.DeleteEventSource(privstrProduktName);

                    RegistryKey sk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + privstrManufacturer, true);
                    if (sk != null) {
                        //Abgleich
                        String[] strSoftwareProdukte = (String[])sk.GetValue("InstalledProducts", null);
                        if (strSoftwareProdukte != null) {
                            List<String> lstrSoftwareProdukte = strSoftwareProdukte.ToList();
                            // This removes one occurrence of the product. ["A","B"] minus "B"
                            // leaves ["A"], which is written back.
                            lstrSoftwareProdukte.Remove(privstrProduktName);

                            if (0 >= lstrSoftwareProdukte.Count) {
                                // When no products remain, the value is removed and the company
                                // event log is marked for deletion as well.
                                sk.DeleteValue("InstalledProducts");
                                bDeleteEventLog = true;
                            }
                            else {
                                strSoftwareProdukte = lstrSoftwareProdukte.ToArray();
                                sk.SetValue("InstalledProducts", strSoftwareProdukte, RegistryValueKind.MultiString);
                            }
                        }

                        sk.Close();


                    }

                    // The whole company log is deleted, using the name with "& " replaced, as in
                    // Install.
                    if (bDeleteEventLog) {
                        EventLog.Delete(strvalueCompany);
                    }

                }
                catch {
                }
            }
            #endregion

            base.Uninstall(savedState);
        }



        /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen</param>
        protected override void Dispose(bool disposing) {
            // This disposes the designer container created in InitializeComponent, then the base
            // installer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
