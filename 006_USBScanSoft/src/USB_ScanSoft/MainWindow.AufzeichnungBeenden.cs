/*
 * Ends recordings for a set of clGDUSBEinlesen readers and holds a few other main window handlers.
 * A manual stop asks each reader to end its recording. Each reader's onMessungBeendet then runs on
 * the UI thread: it lowers the shared count of running recordings and closes that device's live
 * display. Once no reader is still recording, it re-enables the controls and either deletes empty
 * output files or waits for onDatenSpeichernBeendet. The folder in
 * privstrLetztesVerzeichnisFürAufzeichnung is set by the folder generator and reloaded after the
 * last save. Other handlers block mouse input while busy, edit recording settings, switch the
 * language and format graph time labels.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using GDUSB1000;
using GDUSB1000.GDUSBBackgroundWorker;
using System.Windows.Controls;
using GDUSB1000UC;
using USBMehrfachAusleseSoftware.Properties;
using System.Windows.Input;
using System.Globalization;
using System.Threading;
using EASYBusEigenschaften;
using ZedGraph;
using System.Diagnostics;

namespace USBMehrfachAusleseSoftware
{
    public partial class MainWindow : Window
    {
        private void MainWindow_PreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // All three preview handlers share privbArbeiteAktionAb; while it is true, marking the
            // event handled keeps drags and mouse input from reaching child controls.
            e.Handled = privbArbeiteAktionAb;
        }

        private void MainWindow_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            e.Handled = privbArbeiteAktionAb;
        }

        private void MainWindow_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = privbArbeiteAktionAb;
        }

        private void privbtnSucheVorhandeneGDUSB_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog starts from the stored user settings; the empty string argument is passed
            // as it stands.
            wpfGDUSBEinstellungen wpfGDUSBEinstellungen = new wpfGDUSBEinstellungen(new GDUSB1000UserControl.InitGDUSB1000UserControl(Settings.Default.settingStartBedingung,
                                             Settings.Default.settingStartSignal,
                                             Settings.Default.settingStoppbedingung,
                                             Settings.Default.settingStoppSignal,
                                             Settings.Default.settingStoppVerzoegerungInSekunden,
                                             Settings.Default.settingZyklusZeitInMilliSekunden,
                                             Settings.Default.settingPreTriggerBytes,
                                             Settings.Default.settingVerwendeKanalInAufzeichnung,
                                             "",
                                             Settings.Default.settingTriggerSchwelle5OderStoppZeitInSekunden,
                                             Settings.Default.settingZeigeGrossAnzeigeBeiAufzeichnungAn));
            wpfGDUSBEinstellungen.Owner = this;
            wpfGDUSBEinstellungen.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            bool? result = wpfGDUSBEinstellungen.ShowDialog();

            // Result can be null.
            if (result == true)
            {
                // Only these eight values are copied back; the stop delay and pre-trigger bytes
                // are passed in but not written back here.
                Settings.Default.settingStartBedingung = wpfGDUSBEinstellungen.Einstellungen.StartBedingung;
                Settings.Default.settingStartSignal = wpfGDUSBEinstellungen.Einstellungen.StartSignal;
                Settings.Default.settingStoppbedingung = wpfGDUSBEinstellungen.Einstellungen.StoppBedingung;
                Settings.Default.settingStoppSignal = wpfGDUSBEinstellungen.Einstellungen.StoppSignal;
                Settings.Default.settingZyklusZeitInMilliSekunden = wpfGDUSBEinstellungen.Einstellungen.ZyklusZeit;
                Settings.Default.settingVerwendeKanalInAufzeichnung = wpfGDUSBEinstellungen.Einstellungen.VerwendeKanalInAufzeichnung;
                Settings.Default.settingTriggerSchwelle5OderStoppZeitInSekunden = wpfGDUSBEinstellungen.Einstellungen.TriggerSchwelle5OderStoppZeitInSekunden;
                Settings.Default.settingZeigeGrossAnzeigeBeiAufzeichnungAn = wpfGDUSBEinstellungen.Einstellungen.GrossAnzeigeAktivieren;
                

                // Save persists the values so the next dialog and program start see them.
                Settings.Default.Save();

            }
        }

        private string XAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            if (!double.IsNaN(val))
            {
                // ZedGraph passes the axis value as an OLE Automation date, counted in days, where
                // the fraction .5 means noon. FromOADate gives an Unspecified kind, which
                // ToLocalTime treats as UTC. The label puts the date and the millisecond time on
                // two lines.
                return String.Format("{0:yyyy-MM-dd\r\nHH:mm:ss.fff}", DateTime.FromOADate(val).ToLocalTime());
            }
            else
            {
                // NaN values get an empty label instead of a time.
                return "";
            }
        }

        private void cbSpracheGeändert(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cb = sender as ComboBox;
                if (cb != null)
                {
                    ComboBoxItem cbItem = cb.SelectedItem as ComboBoxItem;
                    if ((cbItem != null) && (cbItem.Tag != null))
                    {
                        // Tag must hold a culture name string; a non-string Tag or an unknown
                        // culture name throws and is reported by the catch below.
                        string strSpracheCulture = (string)cbItem.Tag;
                        CultureInfo ciSelectedSprache = new CultureInfo(strSpracheCulture);
                        // Only the UI culture changes here; CurrentCulture, which drives number
                        // and date formatting, stays as it was.
                        Thread.CurrentThread.CurrentUICulture = ciSelectedSprache;
                        SpracheÄndern();
                        // The resulting culture name is saved; the recording event handlers below
                        // read it back to set their thread's culture.
                        Settings.Default.settingProgrammSprache = Thread.CurrentThread.CurrentUICulture.Name;
                        Settings.Default.Save();
                    }
                }
            }
            catch (Exception exc)
            {
                // The stack trace is captured in the handler and passed with the exception to
                // ExceptionInfo.
                StackTrace st = new StackTrace(true);
                ExceptionInfo(st, exc, true);
            } 
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The splash screen stays up until the main window has finished loading.
            wpfStatusSpashScreen.EndDisplay();
        }

        /// <summary>
        /// Builds a path of the form Personal\product\yyyy-MM-dd_HHmm_NNNN\ and raises NNNN until
        /// no folder of that name exists. It creates that folder and stores the path in
        /// privstrLetztesVerzeichnisFürAufzeichnung. It returns true whenever it completes; errors
        /// from reading access control or creating the folder propagate as exceptions.
        /// </summary>
        private bool GeneriereNächstesVerzeichnisFürAufzeichnung(out string outstrVerzeichnisName)
        {

            // Neuen Ordner für die Daten generieren
            DirectorySecurity sec = Directory.GetAccessControl(
                Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            // Die Rechte auf die Messdaten bekommt nur der angemeldete Benutzer, nicht jedes Konto
            SecurityIdentifier benutzer = WindowsIdentity.GetCurrent().User;
            // The security starts as a copy of the Personal folder's rules, plus an allow rule for
            // the current user. ObjectInherit and ContainerInherit pass that rule on to files and
            // subfolders created later.
            sec.AddAccessRule(new FileSystemAccessRule(benutzer, FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize,
                          InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,PropagationFlags.None, AccessControlType.Allow));
            Int16 i16LaufendeNummer = 0;
            // The format 000# pads the counter to four digits, so 0 gives "0000" and 12 gives
            // "0012".
            string strDatum = String.Format("{0}_{1:000#}", DateTime.Now.ToString("yyyy-MM-dd_HHmm"), i16LaufendeNummer);
            privstrLetztesVerzeichnisFürAufzeichnung = String.Format(@"{0}\{1}\{2}\",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                privstrProduktName,
                strDatum);

            // The timestamp is taken again on each pass, so if the minute changes during the loop,
            // the counter keeps its current value under the new minute.
            while (Directory.Exists(privstrLetztesVerzeichnisFürAufzeichnung))
            {
                i16LaufendeNummer++;
                strDatum = String.Format("{0}_{1:000#}", DateTime.Now.ToString("yyyy-MM-dd_HHmm"), i16LaufendeNummer);
                privstrLetztesVerzeichnisFürAufzeichnung = String.Format(@"{0}\{1}\{2}\",
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    privstrProduktName,
                    strDatum);
            }

            // CreateDirectory also creates the product folder if it is missing, and applies the
            // security built above.
            Directory.CreateDirectory(privstrLetztesVerzeichnisFürAufzeichnung, sec);

            outstrVerzeichnisName = privstrLetztesVerzeichnisFürAufzeichnung;
            return true;
        }

        /// <summary>
        /// Runs when one reader has finished writing its files. The culture of the thread raising
        /// the event is set from the saved language before anything else.
        /// </summary>
        private void GDUSB1000_onDatenSpeichernBeendet(object source, GDUSB1000.GDUSBBackgroundWorker.DatenSpeichernBeendetEventArgs e)
        {
            // Sprache aktualisieren 
            CultureInfo ciSelectedSprache = new CultureInfo(Settings.Default.settingProgrammSprache);
            Thread.CurrentThread.CurrentCulture = ciSelectedSprache;
            Thread.CurrentThread.CurrentUICulture = ciSelectedSprache;

            clGDUSBEinlesen clGDUSBEinlesen = source as clGDUSBEinlesen;
            // The handler is attached once per reader in onMessungBeendet and detached here after
            // that reader's save completes.
            clGDUSBEinlesen.onDatenSpeichernBeendet -= GDUSB1000_onDatenSpeichernBeendet;

            bool bNochNichtAllesBeendet = false;
            // The folder is reloaded only if no reader in privArrGDUSB1000 is still writing or
            // recording.
            foreach (clGDUSBEinlesen cl in privArrGDUSB1000)
            {
                if (cl.SchreibeThreadLäuft || cl.AufzeichnungLäuft)
                {
                    bNochNichtAllesBeendet = true;
                    break;
                }
            }

            if (!bNochNichtAllesBeendet)
            {
                LadeVergangeneGDUSBAufzeichung(privstrLetztesVerzeichnisFürAufzeichnung);
            }
        }

        private void GDUSB1000_onAtemPeriodeAbgeschlossen(object source, GDUSB1000.GDUSBBackgroundWorker.AtemPeriodeAbgeschlossenEventArgs e)
        {
            // The label update is queued to the UI thread at Input priority; BeginInvoke returns
            // without waiting.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    Int32 i32AnzahlPerioden = 0;
                    // The period count lives only in the label text; if the text does not parse,
                    // TryParse leaves 0, so counting restarts at 1.
                    Int32.TryParse(lsPeriodenZahl.Content.ToString(), out i32AnzahlPerioden);
                    i32AnzahlPerioden++;
                    lsPeriodenZahl.Content = i32AnzahlPerioden.ToString();
                    // Shows the full period length in seconds, for example 3.25 s, using the
                    // current culture's decimal separator.
                    lsPeriodenDauer.Content = String.Format("{0} s", e.AtemPeriode.TotalSeconds);

                    // The three period labels are revealed only during NormalBreathing and only
                    // while the count label is not yet visible.
                    if( (privTracheostomaState == TracheostomaStates.eStates.NormalBreathing) && (lsPeriodenZahl.Visibility != System.Windows.Visibility.Visible))
                    {
                        lsPeriodenInformation.Visibility = System.Windows.Visibility.Visible;
                        lsPeriodenZahl.Visibility = System.Windows.Visibility.Visible;
                        lsPeriodenDauer.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                catch (Exception exc)
                {
                    StackTrace st = new StackTrace(true);
                    ExceptionInfo(st, exc, true);
                } 
            }), DispatcherPriority.Input, null);
        }

        /// <summary>
        /// Runs when a reader starts saving its measurement; it detaches itself and shows the
        /// saving status unless the Tracheostoma layout is active.
        /// </summary>
        private void GDUSB1000_onMessungWirdGespeichert(object source, MessungBeendetSpeichereMessdatenEventArgs e)
        { 
            // Sprache aktualisieren 
            CultureInfo ciSelectedSprache = new CultureInfo(Settings.Default.settingProgrammSprache);
            Thread.CurrentThread.CurrentCulture = ciSelectedSprache;
            Thread.CurrentThread.CurrentUICulture = ciSelectedSprache;

            clGDUSBEinlesen clGDUSBEinlesen = source as clGDUSBEinlesen;
            clGDUSBEinlesen.onMessungWirdGespeichert -= GDUSB1000_onMessungWirdGespeichert;
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    if (!privbTracheostomaGUI)
                    {
                        lStatus.Visibility = System.Windows.Visibility.Visible;
                        lStatus.Content = USBMehrfachAusleseSoftware.Properties.Resources.SpeichereMessdaten;
                    }
                }
                catch (Exception exc)
                {
                    StackTrace st = new StackTrace(true);
                    ExceptionInfo(st, exc, true);
                }
            }), DispatcherPriority.Render, null);
            // Sleep(0) gives up the rest of the calling thread's time slice after queuing the
            // status update.
            Thread.Sleep(0);


        }


        private void GDUSB1000_onMessungBeendet(object source, MessungBeendetEventArgs e)
        {

            // Sprache aktualisieren 
            CultureInfo ciSelectedSprache = new CultureInfo(Settings.Default.settingProgrammSprache);
            Thread.CurrentThread.CurrentCulture = ciSelectedSprache;
            Thread.CurrentThread.CurrentUICulture = ciSelectedSprache;

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    // The cast and detaching happen inside the queued action; if source is not a
                    // clGDUSBEinlesen, the null reference is caught and reported below.
                    clGDUSBEinlesen clGDUSBEinlesen = source as clGDUSBEinlesen;
                    clGDUSBEinlesen.onMessungBeendet -= GDUSB1000_onMessungBeendet;
                    clGDUSBEinlesen.onEASYBusDatenEingegangen -= GDUSB1000_onEASYBusDatenEingegangen;
                    
                    // The counter is changed only inside dispatched actions, so the end events
                    // from several readers update it one after another on the UI thread.
                    privi32LaufendeGDUSBAufzeichnungen--;

                    UInt32 ui32EASYBusSerienNummer = 0;
                    // The device serial number selects the live display to close; only the first
                    // display with that number is closed.
                    clGDUSBEinlesen.GDUSB1000Abstrahierung.SerienNummer(out ui32EASYBusSerienNummer);
                    foreach (wpfModulGroßAnzeige LiveAnzeige in ModulGrossAnzeigen)
                    {
                        if (LiveAnzeige.EASYBusSerienNummer == ui32EASYBusSerienNummer)
                        {
                            LiveAnzeige.Close();
                            break;
                        }
                    }
                    // Letzte Messung beendet?
                    bool bNochNichtAllesBeendet = 0 < privi32LaufendeGDUSBAufzeichnungen;
                    // Finishing needs both the counter at zero or below and no reader whose
                    // AufzeichnungLäuft is still true.
                    foreach (clGDUSBEinlesen cl in privArrGDUSB1000)
                    {
                        if (cl.AufzeichnungLäuft)
                        {
                            bNochNichtAllesBeendet = true;
                            break;
                        }
                    }


                    if (!bNochNichtAllesBeendet)
                    {
                        // The Tick handler is detached as well as the timer stopped, so no further
                        // ticks reach tmrZähler_Tick.
                        tmrZähler.Tick -= new EventHandler(tmrZähler_Tick);
                        tmrZähler.Stop();
                        // These controls were disabled for the recording; from here the start,
                        // search, load, settings tab, language and info controls work again and
                        // the stop button does not.
                        privbtnStarteGDUSBAufzeichnung.IsEnabled = true;
                        privbtnSucheVorhandeneGDUSB.IsEnabled = true;
                        privbtnAufzeichnungBeenden.IsEnabled = false;
                        tIGDUSB1000Einstellungen.IsEnabled = true;
                        tcGDUSB1000.IsEnabled = true;
                        privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = true;

                        privcbSprachAuswahlBox.IsEnabled = true;

                        privbtnInfo.IsEnabled = true;

                        bool bAllesGespeichert = true;

                        if (!privbTracheostomaGUI)
                        {
                            // The label is made visible, filled and then hidden in the same pass,
                            // so it ends up hidden.
                            lStatus.Visibility = System.Windows.Visibility.Visible;
                            lStatus.Content = USBMehrfachAusleseSoftware.Properties.Resources.SpeichereMessdaten;
                            lStatus.Visibility = System.Windows.Visibility.Hidden;
                        }
                        if (!privbTracheostomaGUI)
                        {
                            // Outside the Tracheostoma layout the view returns to the settings
                            // tab.
                            tcGDUSB1000.SelectedItem = tIGDUSB1000Einstellungen;
                        }

                        foreach (clGDUSBEinlesen cl in privArrGDUSB1000)
                        {
                            // A reader with no records to save gets its .db3 and .se3 files, named
                            // after its serial number, deleted from the recording folder.
                            if (cl.AnzahlDerZuSpeicherndenDatensäte <= 0)
                            {
                                String strEASYBusSerienNummer = "";
                                cl.GDUSB1000Abstrahierung.SerienNummer(out strEASYBusSerienNummer);
                                String strDatenBankFile = privstrLetztesVerzeichnisFürAufzeichnung + @"\" + strEASYBusSerienNummer + ".db3";
                                String strSettingsFile = privstrLetztesVerzeichnisFürAufzeichnung + @"\" + strEASYBusSerienNummer + ".se3";
                                if (File.Exists(strDatenBankFile))
                                {
                                    File.Delete(strDatenBankFile);
                                }
                                if (File.Exists(strSettingsFile))
                                {
                                    File.Delete(strSettingsFile);
                                }
                            }
                            else
                            {
                                // The save-finished handler is attached before
                                // SchreibeMessWerteInDatei is called, so a save that ends at once
                                // still raises it.
                                cl.onDatenSpeichernBeendet += new clGDUSBEinlesen.DatenSpeichernBeendetEventHandler(GDUSB1000_onDatenSpeichernBeendet);
                                // bAllesGespeichert is the AND of every reader's
                                // SchreibeMessWerteInDatei result.
                                bAllesGespeichert &= cl.SchreibeMessWerteInDatei;
                                // The list of large displays is cleared on each pass through this
                                // branch.
                                ModulGrossAnzeigen.Clear();
                            }
                        }
                        privbLiveAnzeige = false;
                    }
                }
                catch (Exception exc)
                {
                    StackTrace st = new StackTrace(true);
                    ExceptionInfo(st, exc, true);
                } 
            }), DispatcherPriority.Render, null);
            Thread.Sleep(0);

        }

        private void privbtnAufzeichnungBeenden_Click(object sender, RoutedEventArgs e)
        {
            // The stop request is queued to the UI thread at Render priority; the rest of the
            // shutdown happens in onMessungBeendet.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    // A null or empty reader array skips the stop calls, and the status text is
                    // still shown.
                    if (privArrGDUSB1000 != null)
                    {
                        if (0 < privArrGDUSB1000.Length)
                        {
                            foreach (clGDUSBEinlesen cl in privArrGDUSB1000)
                            {
                                cl.AufzeichnungManuellBeenden();
                            }
                        }
                    }
                    if (!privbTracheostomaGUI)
                    {
                        lStatus.Visibility = Visibility.Visible;
                        lStatus.Content = USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungBeenden;
                    }
                }
                catch (Exception exc)
                {
                    StackTrace st = new StackTrace(true);
                    ExceptionInfo(st, exc, true);
                } 
            }), DispatcherPriority.Render, null);
            // The click handler sleeps 10 ms on its own thread after queuing the stop.
            Thread.Sleep(10);
        }
    }
}
