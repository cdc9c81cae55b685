/*
 * Starts a multi-device recording from the main window and handles the device-search worker's
 * results, the zoom buttons and value changes from the device controls. The start handler makes
 * three passes over the ticked device controls in tvVerfuegbareGDUSBs. Each pass pairs a control
 * with the reader in privArrGDUSB1000 whose ComPort equals the control's ComPortNummer. The first
 * pass checks units and reads serial number and range, the second adds a chart series per device,
 * and the third attaches data handlers and starts acquisition. The search worker fills the device
 * list through ProgressChanged, and its completion handler then re-enables the buttons.
 */
#region USING
using GDUSB1000;
using ManagedEASYBus;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;
using EASYBusMessArten = ManagedEASYBus.EASYBusMessArten;
using GDUSBBackgroundWorker = GDUSB1000.GDUSBBackgroundWorker;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ZedGraph;
using System.IO;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Globalization;
using System.Windows.Media.Animation;
using Microsoft.Win32;

using SiLabs;

#endregion
namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>

    public partial class MainWindow : System.Windows.Window
    {

        #region EVENTHANDLER

        /// <summary>
        /// Click handler for the start button. It can also be called with a directory path string
        /// as sender; then no folder dialog is shown, and that path is used if the directory
        /// exists. Any exception is passed to ExceptionInfo and the handler returns without
        /// rethrowing.
        /// </summary>
        private void privbtnStarteGDUSBAufzeichnung_Clicked(object sender, RoutedEventArgs e)
        {
            // Shortest cycle time among the ticked channels. It starts at TimeSpan.MaxValue as a
            // "nothing seen yet" marker and later sets the width of the live time window.
            TimeSpan tsAufzeichnungsDauerMinimum;
            // Becomes true once at least one ticked channel's reader has delivered serial number
            // and range without error. Only then is a folder asked for.
            bool bGestartet;
            // Display unit shared by all ticked channels. It is nichtDefiniert until the first
            // unit is read; after that, every further unit must equal it.
            EASYBusEinheiten.eEASYBusEinheiten ebeEinheit;

            
            try
            {
                #region KURVEN UND ACHSEN ZURÜCK SETZEN

                // Curves, graphic objects and zoom are cleared before anything is checked, so the
                // chart is emptied even when the start is later refused.
                zcChart.GraphPane.CurveList.Clear();
                zcChart.GraphPane.GraphObjList.Clear();
                zcChart.ZoomOutAll(zcChart.GraphPane);
                zcChart.AxisChange();
                zcChart.Invalidate();
                ZoomAktivieren(false);
            
                #endregion KURVEN UND ACHSEN ZURÜCK SETZEN

                #region GDUSB1000 VORBEREITEN
                tsAufzeichnungsDauerMinimum = TimeSpan.MaxValue;
                bGestartet = false;
                ebeEinheit = EASYBusEinheiten.eEASYBusEinheiten.nichtDefiniert;
                #region Check for Devices
                // Both Items.Count and HasItems are tested. A missing or empty list leads to the
                // "no devices present" message in the else branch.
                if (null != tvVerfuegbareGDUSBs && 0 < tvVerfuegbareGDUSBs.Items.Count && tvVerfuegbareGDUSBs.HasItems)
                {
                    #region Check Blowers
                    // Counts the readers actually started. It is reset here so that the inner
                    // catch block can tell whether any acquisition is running.
                    privi32LaufendeGDUSBAufzeichnungen = 0;
                    for (int i32Idx = 0; i32Idx < tvVerfuegbareGDUSBs.Items.Count; i32Idx++)
                    {
                        // Only items of exactly type GDUSB1000UserControl are considered; the
                        // GetType equality excludes derived types, and null entries are skipped.
                        if (null != tvVerfuegbareGDUSBs.Items[i32Idx] && tvVerfuegbareGDUSBs.Items[i32Idx].GetType() == typeof(GDUSB1000UC.GDUSB1000UserControl))
                        {
                            GDUSB1000UC.GDUSB1000UserControl wGDUSB1000 = (GDUSB1000UC.GDUSB1000UserControl)tvVerfuegbareGDUSBs.Items[i32Idx];
                            // Channels the user has not ticked for recording take no part in any
                            // of the three passes.
                            if (true == wGDUSB1000.VerwendeKanalInAufzeichnung)
                            {
                                string strJSON = wGDUSB1000.GDUSB1000Eigenschaften.JSON;

                                // ZyklusZeit is taken as milliseconds, e.g. 500 gives a span of
                                // 0.5 s.
                                TimeSpan tsTimeSpanZyklusZeit = new TimeSpan(0, 0, 0, 0, (int)wGDUSB1000.ZyklusZeit);

                                // The first ticked channel seeds the minimum, and later channels
                                // replace it only when shorter. For example, 1000 ms followed by
                                // 500 ms gives 500 ms.
                                if (TimeSpan.MaxValue == tsAufzeichnungsDauerMinimum)
                                {
                                    tsAufzeichnungsDauerMinimum = tsTimeSpanZyklusZeit;
                                }
                                else
                                {
                                    if (tsTimeSpanZyklusZeit < tsAufzeichnungsDauerMinimum)
                                    {
                                        tsAufzeichnungsDauerMinimum = tsTimeSpanZyklusZeit;
                                    }
                                }


                                #region Get "Blower in List"
                                // Each ticked control is matched against the whole reader array.
                                // Readers on other COM ports still run through the unit check and
                                // then reach continue.
                                foreach (GDUSB1000.GDUSBBackgroundWorker.clGDUSBEinlesen wGD1000 in privArrGDUSB1000)
                                {
                                    EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen ebfmFehlerMeldung;
                                    EASYBusEinheiten.eEASYBusEinheiten ebeGeleseneEinheit;
                                    uint ui32SerienNummer;
                                    double r64MessBereichMin;
                                    double r64MessBereichMax;

                                    // Removing the handler before adding it keeps at most one
                                    // breath-period subscription per reader across repeated
                                    // starts. With the Tracheostoma GUI off, the handler stays
                                    // removed.
                                    wGD1000.onAtemPeriodeAbgeschlossen -= GDUSB1000_onAtemPeriodeAbgeschlossen;

                                    if (privbTracheostomaGUI)
                                    {
                                        wGD1000.onAtemPeriodeAbgeschlossen += GDUSB1000_onAtemPeriodeAbgeschlossen;
                                    }


                                    // The unit is read from the control's properties, not from the
                                    // reader, so the same check is repeated once per reader in the
                                    // array. UnbekannteMesseinheitInMessDaten is accepted like no
                                    // error, with whatever unit the call put into
                                    // ebeGeleseneEinheit.
                                    ebfmFehlerMeldung = wGDUSB1000.GDUSB1000Eigenschaften.AnzeigeEinheitLesen(out ebeGeleseneEinheit);
                                    if ((EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler == ebfmFehlerMeldung) || (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.UnbekannteMesseinheitInMessDaten == ebfmFehlerMeldung))
                                    {
                                        if (ebeEinheit == EASYBusEinheiten.eEASYBusEinheiten.nichtDefiniert)
                                        {
                                            ebeEinheit = ebeGeleseneEinheit;
                                        }

                                        // A later channel whose unit differs from the first one
                                        // aborts the whole start with a message. Readers already
                                        // passed in this loop keep the breath-period subscription
                                        // set above.
                                        if (ebeEinheit == ebeGeleseneEinheit)
                                        {
                                            // Only the reader on this control's COM port is
                                            // queried. Any read error breaks out of the reader
                                            // loop without touching bGestartet, so one failing
                                            // device does not block the start if another ticked
                                            // device succeeded.
                                            if (wGD1000.ComPort == wGDUSB1000.ComPortNummer)
                                            {
                                                ebfmFehlerMeldung = wGD1000.GDUSB1000Abstrahierung.SerienNummer(out ui32SerienNummer);
                                                if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler != ebfmFehlerMeldung)
                                                {
                                                    break;
                                                }

                                                ebfmFehlerMeldung = wGD1000.GDUSB1000Abstrahierung.AnzeigeBereichMin.Wert(out r64MessBereichMin);
                                                if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler != ebfmFehlerMeldung)
                                                {
                                                    break;
                                                }

                                                ebfmFehlerMeldung = wGD1000.GDUSB1000Abstrahierung.AnzeigeBereichMax.Wert(out r64MessBereichMax);
                                                if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler != ebfmFehlerMeldung)
                                                {
                                                    break;
                                                }
                                                bGestartet = true;
                                                break;
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            string strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText = Properties.Resources.AufzeichnungStartenFehlgeschlagen;
                                            string strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText = Properties.Resources.AufzeichnungWirdNichtGestartetEinheitenStimmenNichtÜberein;

                                            System.Windows.MessageBox.Show(strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText, strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText);

                                            bGestartet = false;


                                            return;

                                        }

                                    }
                                    else
                                    {
                                        // Any other error while reading the unit cancels the start
                                        // with a message, before any folder is asked for.
                                        string strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText = Properties.Resources.AufzeichnungStartenFehlgeschlagen;
                                        string strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText = Properties.Resources.AufzeichnungWirdNichtGestartetEinheitWurdeNichtGelesen;

                                        System.Windows.MessageBox.Show(strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText, strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText);

                                        bGestartet = false;

                                        return;
                                    }
                                }
                                #endregion Get "Blower in List"

                            }

                        }
                    }
                    #endregion Check Blowers

                    #region Pfad frage
                    // From here on, failures only show a message. Earlier steps such as the chart
                    // reset are not undone.
                    if (true == bGestartet)
                    {
                        string strKommentar = "";

                        try
                        {
                            // The dialog object is always created, but it is shown only when the
                            // sender is not a string. A string sender stands for a preset
                            // directory.
                            wpfFileOpenDialog dlg = new wpfFileOpenDialog(true);
                            bool? bDialogerfolgreich = false;

                            if (sender.GetType() != typeof(string))
                            {
                                dlg.Owner = this;
                                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                                bDialogerfolgreich = dlg.ShowDialog();
                            }
                            else
                            {
                                string strDateiPfadIstTest = sender.ToString();
                                // A path that does not exist leaves bDialogerfolgreich false and
                                // leads to the "invalid directory" message further down.
                                if (Directory.Exists(strDateiPfadIstTest))
                                {
                                    bDialogerfolgreich = true;
                                }
                            }

                            if (true == bDialogerfolgreich)
                            {




                                //wenn noch nicht geaendert bzw nicht innerhalb des Programmes aufgerufen wurde
                                //übernehme das aktullel eingestellte Verzeichniss.....
                                if (sender.GetType() != typeof(string))
                                {
                                    privstrLetztesVerzeichnisFürAufzeichnung = dlg.GewähltesVerzeichnis;
                                }

                                else
                                {
                                    privstrLetztesVerzeichnisFürAufzeichnung = sender.ToString();
                                }

                                // The chosen directory is saved to the user settings right away,
                                // before any reader is started, so it is kept even if starting
                                // fails.
                                Properties.Settings.Default.settingLetztesSpeicherVerzeichnis = privstrLetztesVerzeichnisFürAufzeichnung;
                                Properties.Settings.Default.Save();


                                // The dialog's comment text is later passed to every reader in its
                                // start call.
                                strKommentar = dlg.Kommentar;

                                // Second pass: for each ticked control, the matching reader's
                                // serial number and range are read again, and a chart series is
                                // added with the current UTC time. A read error skips that
                                // device's series without stopping the loop over controls.
                                for (int i32Idx = 0; i32Idx < tvVerfuegbareGDUSBs.Items.Count; i32Idx++)
                                {
                                    if (null != tvVerfuegbareGDUSBs.Items[i32Idx] && tvVerfuegbareGDUSBs.Items[i32Idx].GetType() == typeof(GDUSB1000UC.GDUSB1000UserControl))
                                    {
                                        GDUSB1000UC.GDUSB1000UserControl wGDUSB1000 = (GDUSB1000UC.GDUSB1000UserControl)tvVerfuegbareGDUSBs.Items[i32Idx];

                                        if (true == wGDUSB1000.VerwendeKanalInAufzeichnung)
                                        {
                                            #region Get "Blower in List"
                                            foreach (GDUSB1000.GDUSBBackgroundWorker.clGDUSBEinlesen wGD1000 in privArrGDUSB1000)
                                            {
                                                if (wGD1000.ComPort == wGDUSB1000.ComPortNummer)
                                                {
                                                    EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen ebfmFehlerMeldung;
                                                    uint ui32SerienNummer;
                                                    double r64MessBereichMin;
                                                    double r64MessBereichMax;

                                                    ebfmFehlerMeldung = wGD1000.GDUSB1000Abstrahierung.SerienNummer(out ui32SerienNummer);
                                                    if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler != ebfmFehlerMeldung)
                                                    {
                                                        break;
                                                    }

                                                    ebfmFehlerMeldung = wGD1000.GDUSB1000Abstrahierung.AnzeigeBereichMin.Wert(out r64MessBereichMin);
                                                    if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler != ebfmFehlerMeldung)
                                                    {
                                                        break;
                                                    }

                                                    ebfmFehlerMeldung = wGD1000.GDUSB1000Abstrahierung.AnzeigeBereichMax.Wert(out r64MessBereichMax);
                                                    if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.keinFehler != ebfmFehlerMeldung)
                                                    {
                                                        break;
                                                    }

                                                    // The new series receives serial number, creation
                                                    // time and the display range minimum and maximum.
                                                    NeueWerteSerieHinzufügen(ui32SerienNummer,
                                                                                   DateTime.UtcNow,
                                                                                   r64MessBereichMin, r64MessBereichMax);

                                                    bGestartet = true;
                                                    break;
                                                }
                                            }
                                            #endregion Get "Blower in List"
                                        }
                                    }
                                }


                                // The axis tags hold enum values that the next block turns into
                                // localized axis titles via SprachAusgabe.Texte. The Y tag carries
                                // the common unit found in the first pass.
                                zcChart.GraphPane.YAxis.Tag = ebeEinheit;
                                zcChart.GraphPane.XAxis.Tag = EASYBusMessArten.eEASYBusMessArten.ZeitWertPaare;


                                if (null != zcChart)
                                {
                                    if (null != zcChart.GraphPane.YAxis.Tag)
                                    {
                                        zcChart.GraphPane.YAxis.Title.Text = ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.Texte((ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten)zcChart.GraphPane.YAxis.Tag);
                                    }

                                    if (null != zcChart.GraphPane.XAxis.Tag)
                                    {
                                        zcChart.GraphPane.XAxis.Title.Text = ManagedEASYBus.EASYBusMessArten.SprachAusgabe.Texte((ManagedEASYBus.EASYBusMessArten.eEASYBusMessArten)zcChart.GraphPane.XAxis.Tag);
                                    }
                                }

                                //Button Startbutton Disablen
                                privbtnAnsichtExportieren.IsEnabled = false;
                                // While recording, zoom, export, info, search, load, the settings
                                // tab and the language box are locked, and only the stop button is
                                // enabled. The catch block below restores this state if nothing
                                // started.
                                privbtnZoomRückgängig.IsEnabled = false;
                                privbtnZoomZurück.IsEnabled = false;
                                privbtnStarteGDUSBAufzeichnung.IsEnabled = false;
                                privbtnInfo.IsEnabled = false;
                                //Button Suchbutton disablen
                                privbtnSucheVorhandeneGDUSB.IsEnabled = false;
                                tIGDUSB1000Einstellungen.IsEnabled = false;
                                privbtnAufzeichnungBeenden.IsEnabled = true;
                                privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = false;

                                privcbSprachAuswahlBox.IsEnabled = false;

                                // Set for the running recording. The catch block resets it to
                                // false when no reader started.
                                privbLiveAnzeige = true;

                                // In the standard GUI the real-time chart tab is brought to the
                                // front; the Tracheostoma GUI keeps its current tab.
                                if (false == privbTracheostomaGUI)
                                {
                                    tcGDUSB1000.SelectedItem = tIGDUSB1000EchtzeitDiagramm;
                                }

                                // Large displays left over from an earlier recording are closed
                                // and the list is replaced, so each start begins with an empty
                                // list.
                                if (null == ModulGrossAnzeigen)
                                {
                                    ModulGrossAnzeigen = new List<wpfModulGroßAnzeige>();
                                }
                                else
                                {
                                    foreach (wpfModulGroßAnzeige wMGA in ModulGrossAnzeigen)
                                    {
                                        if (null != wMGA)
                                        {
                                            wMGA.Close();
                                        }
                                    }
                                    ModulGrossAnzeigen = new List<wpfModulGroßAnzeige>();
                                }


                                // Common start time for all readers: the current UTC time cut to
                                // the whole second, plus two seconds. For example, 10:15:30.734
                                // becomes 10:15:32.000. It is computed once, before the loop, so
                                // every reader gets the same value.
                                DateTime dtStartZeit = DateTime.UtcNow;
                                dtStartZeit = dtStartZeit.AddMilliseconds(-1 * dtStartZeit.Millisecond);
                                dtStartZeit = dtStartZeit.AddSeconds(2);

                                // Third pass: each ticked control gets its large display (if
                                // enabled in settings and not in the Tracheostoma GUI), and its
                                // reader is configured and started. Only the first reader with a
                                // matching COM port is used.
                                for (int i32Idx = 0; i32Idx < tvVerfuegbareGDUSBs.Items.Count; i32Idx++)
                                {
                                    if (null != tvVerfuegbareGDUSBs.Items[i32Idx] && tvVerfuegbareGDUSBs.Items[i32Idx].GetType() == typeof(GDUSB1000UC.GDUSB1000UserControl))
                                    {
                                        GDUSB1000UC.GDUSB1000UserControl wGDUSB1000 = (GDUSB1000UC.GDUSB1000UserControl)tvVerfuegbareGDUSBs.Items[i32Idx];
                                        if (true == wGDUSB1000.VerwendeKanalInAufzeichnung)
                                        {

                                            #region anzeige (button)
                                            //Button für Atemmodule Groß zu Stellen aktivieren
                                            if ((Properties.Settings.Default.settingZeigeGrossAnzeigeBeiAufzeichnungAn) && (false == privbTracheostomaGUI))
                                            {
                                                ModulGrossAnzeigen.Add(new wpfModulGroßAnzeige(wGDUSB1000.SerienNummer, wGDUSB1000.GDUSB1000Eigenschaften));
                                            }
                                            #endregion anzeige (button)

                                            #region Get "Blower in List"
                                            foreach (GDUSB1000.GDUSBBackgroundWorker.clGDUSBEinlesen wGD1000 in privArrGDUSB1000)
                                            {
                                                if (wGD1000.ComPort == wGDUSB1000.ComPortNummer)
                                                {
                                                    // Target directory and GUI mode are set on the
                                                    // reader before the handlers are attached and
                                                    // StarteSchnelleDatenAufzeichnung is called.
                                                    wGD1000.DateiPfad = privstrLetztesVerzeichnisFürAufzeichnung;
                                                    wGD1000.TracheostomaGUI = privbTracheostomaGUI;
                                                    
                                                    // These handlers are added with += and no prior
                                                    // removal. If the start fails, the catch block
                                                    // removes them again from readers whose
                                                    // AufzeichnungLäuft is false.
                                                    wGD1000.onEASYBusDatenEingegangen += new GDUSB1000.GDUSBBackgroundWorker.clGDUSBEinlesen.MessDatenEventArgsEventHandler(GDUSB1000_onEASYBusDatenEingegangen);
                                                    wGD1000.onMessungBeendet += new GDUSBBackgroundWorker.clGDUSBEinlesen.MessungBeendetEventHandler(GDUSB1000_onMessungBeendet);

                                                    double dSchwellWert1 = wGDUSB1000.SchwellWert1;
                                                    double dSchwellWert2 = wGDUSB1000.SchwellWert2;
                                                    double dSchwellWert3 = wGDUSB1000.SchwellWert3;
                                                    double dSchwellWert4 = wGDUSB1000.SchwellWert4;

                                                    // Trigger signals and conditions, thresholds one to
                                                    // four, stop time and comment all come from the
                                                    // control. The cycle time is passed as ulong
                                                    // milliseconds, and privbVerwendeSoftwareStartZeit
                                                    // is passed through unchanged.
                                                    wGD1000.StarteSchnelleDatenAufzeichnung(dtStartZeit, (ulong)wGDUSB1000.ZyklusZeit, wGDUSB1000.StartSignal, wGDUSB1000.StartBedingung, dSchwellWert1, dSchwellWert2,
                                                                                                                                wGDUSB1000.StoppSignal, wGDUSB1000.StoppBedingung, dSchwellWert3, dSchwellWert4, wGDUSB1000.StoppZeit, strKommentar,
                                                                                                                                privbVerwendeSoftwareStartZeit);
                                                    // A reader is counted only after its start call
                                                    // returns. If that call throws, the catch block sees
                                                    // just the readers started before it.
                                                    privi32LaufendeGDUSBAufzeichnungen++;

                                                    break;
                                                }
                                            }
                                            #endregion Get "Blower in List"
                                        }
                                    }
                                }

                                // The displays are shown only after all readers have been started.
                                // With the setting on but the Tracheostoma GUI active, the list is
                                // empty and nothing appears.
                                if (Properties.Settings.Default.settingZeigeGrossAnzeigeBeiAufzeichnungAn)
                                {
                                    foreach (wpfModulGroßAnzeige wMGA in ModulGrossAnzeigen)
                                    {
                                        if (null != wMGA)
                                        {
                                            wMGA.ShowActivated = true;
                                            // Setting Topmost just before Show and clearing it
                                            // right after brings the window above others once,
                                            // without pinning it on top.
                                            wMGA.Topmost = true;  // important
                                            wMGA.Show();
                                            wMGA.Topmost = false; // important  

                                        }
                                    }
                                }

                                if (false == privbTracheostomaGUI)
                                {
                                    // The status label update is queued on the dispatcher and runs
                                    // after this handler returns. Errors inside it are reported on
                                    // their own through ExceptionInfo.
                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                                    {
                                        try
                                        {
                                            lStatus.Visibility = Visibility.Visible;
                                            lStatus.Content = Properties.Resources.AufzeichnungLäuft;
                                        }
                                        catch (System.Exception ex)
                                        {
                                            StackTrace stackTrace = new StackTrace(true);
                                            ExceptionInfo(stackTrace, ex, true);
                                        }
                                    }));
                                }

                                // The live window covers 60 cycles of the shortest cycle time,
                                // using the largest unit whose total exceeds 5. For example, 10 s
                                // gives 10*60 = 600 s, and 10 min gives 600*60 = 36000 s. A 1000
                                // ms cycle falls to the millisecond branch: 1000*3600 = 3600000,
                                // divided by 60000 = 60 s. Cycles of 5 ms or less get a fixed 120
                                // s.
                                if (tsAufzeichnungsDauerMinimum.TotalDays > 5)
                                {
                                    privi32ZeitFensterInSekunden = (int)(tsAufzeichnungsDauerMinimum.TotalDays * 60);
                                    privi32ZeitFensterInSekunden *= (3600 * 24);
                                }
                                else if (tsAufzeichnungsDauerMinimum.TotalHours > 5)
                                {
                                    privi32ZeitFensterInSekunden = (int)(tsAufzeichnungsDauerMinimum.TotalHours * 60);
                                    privi32ZeitFensterInSekunden *= (3600);
                                }
                                else if (tsAufzeichnungsDauerMinimum.TotalMinutes > 5)
                                {
                                    privi32ZeitFensterInSekunden = (int)(tsAufzeichnungsDauerMinimum.TotalMinutes * 60);
                                    privi32ZeitFensterInSekunden *= (60);


                                }
                                else if (tsAufzeichnungsDauerMinimum.TotalSeconds > 5)
                                {
                                    privi32ZeitFensterInSekunden = (int)(tsAufzeichnungsDauerMinimum.TotalSeconds * 60);
                                }
                                else if (tsAufzeichnungsDauerMinimum.TotalMilliseconds > 5)
                                {
                                    privi32ZeitFensterInSekunden = (int)(tsAufzeichnungsDauerMinimum.TotalMilliseconds * 3600);
                                    privi32ZeitFensterInSekunden /= 60000;   // ms in s: 60 Zyklen wie bei Tagen, Stunden und Minuten

                                }
                                else
                                {
                                    privi32ZeitFensterInSekunden = 120;
                                }

                                // The timer calls tmrZähler_Tick once per second while the
                                // recording runs.
                                this.tmrZähler.Tick += this.tmrZähler_Tick;
                                this.tmrZähler.Interval = 1000;
                                this.tmrZähler.Start();

                                // Set last, after the readers and the timer have been started.
                                privbZeitPunkteMüssenNochEingetragenWerden = true;


                            }
                            else
                            {
                                // The dialog was cancelled or the preset directory is missing.
                                // Only a message is shown; no reader has been started, and the
                                // buttons stay as they were.
                                string strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText = Properties.Resources.AufzeichnungStartenFehlgeschlagen;
                                string strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText = Properties.Resources.AufzeichnungWirdNichtGestartetGewähltesVerzeichnisUngültig;

                                System.Windows.MessageBox.Show(strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText, strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText);

                            }
                           
                        }
                        catch (System.Exception ex)
                        {
                            // A failure anywhere in the folder and start sequence is reported,
                            // then the partial start is rolled back as far as AufzeichnungLäuft
                            // and the counter allow.
                            StackTrace stackTrace = new StackTrace(true);
                            ExceptionInfo(stackTrace, ex, true);

                            // nicht gestartete Wandler: die eben angehängten Handler wieder lösen
                            foreach (GDUSB1000.GDUSBBackgroundWorker.clGDUSBEinlesen wGD1000 in privArrGDUSB1000)
                            {
                                // Readers that are already running keep their handlers, so their
                                // data and end-of-measurement events still arrive.
                                if (!wGD1000.AufzeichnungLäuft)
                                {
                                    wGD1000.onEASYBusDatenEingegangen -= GDUSB1000_onEASYBusDatenEingegangen;
                                    wGD1000.onMessungBeendet -= GDUSB1000_onMessungBeendet;
                                }
                            }

                            // keine Aufzeichnung gestartet: Schaltflächen wie nach dem Ende einer Aufzeichnung
                            if (0 == privi32LaufendeGDUSBAufzeichnungen)
                            {
                                // With no reader started, the controls return to their idle state.
                                // If at least one reader runs, the locked recording state stays,
                                // so it can be stopped normally.
                                privbtnStarteGDUSBAufzeichnung.IsEnabled = true;
                                privbtnSucheVorhandeneGDUSB.IsEnabled = true;
                                privbtnAufzeichnungBeenden.IsEnabled = false;
                                tIGDUSB1000Einstellungen.IsEnabled = true;
                                privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = true;
                                privcbSprachAuswahlBox.IsEnabled = true;
                                privbtnInfo.IsEnabled = true;
                                privbLiveAnzeige = false;
                            }
                        }
                    }
                    else
                    {
                        // No ticked channel produced a complete set of readings, so no folder is
                        // asked for.
                        string strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText = Properties.Resources.AufzeichnungStartenFehlgeschlagen;
                        string strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText = Properties.Resources.AufzeichnungWirdNichtGestartetKeinGDUSBGewählt;

                        System.Windows.MessageBox.Show(strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText, strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText);

                        return;

                    }
                    #endregion Pfad frage

                }
                else
                {
                    // Reached when the device list is missing or empty.
                    string strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText = Properties.Resources.AufzeichnungStartenFehlgeschlagen;
                    string strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText = Properties.Resources.AufzeichnungWirdNichtGestartetKeineGDUSBVorhanden;

                    System.Windows.MessageBox.Show(strAufzeichnungStartenFehlgeschlagenMessageBoxMessageText, strAufzeichnungStartenFehlgeschlagenMessageBoxHeaderText);
                }
                #endregion Check for Devices
                #endregion GDUSB1000 VORBEREITEN
            }
            catch (System.Exception ex)
            {
                StackTrace stackTrace = new StackTrace(true);
                // This outer catch covers the chart reset and the checking pass; errors there are
                // only reported.
                ExceptionInfo(stackTrace, ex, true);
            }
        }
        #region Aufzeichnung
        #region Aufzeichnung gestartet

        /// <summary>
        /// Event for the start of a recording, typed with AufzeichnungGestartetEventHandler.
        /// </summary>
        public event AufzeichnungGestartetEventHandler onAufzeichnungGestartet;

        /// <summary>
        /// Empty body; a call returns without any effect.
        /// </summary>
        private void onAufzeichnungGestartetEventHandlerFunktion(object source, MainWindow.AufzeichnungGestartetEventArgs e)
        {
        }

        #endregion Aufzeichnung gestartet

        #region Aufzeichnung beendet

        /// <summary>
        /// Event for the end of a recording, typed with AufzeichnungBeendetEventHandler; its
        /// handler function below has an empty body.
        /// </summary>
        public event AufzeichnungBeendetEventHandler onAufzeichnungBeendet;

        private void onAufzeichnungBeendetEventHandlerFunktion(object source, MainWindow.AufzeichnungBeendetEventArgs e)
        {
        }

        #endregion Aufzeichnung beendet
        #endregion Aufzeichnung

        #region bgwGDUSBSuchenUndAuflisten
        /// <summary>
        /// Runs when the device-search worker finishes. If at least one device is listed, the
        /// Tracheostoma GUI moves on to the patient-data prompt. If none is listed, the
        /// Tracheostoma state becomes SystemTestFailed, or the standard GUI shows a message box.
        /// The cursor and the search, start and load buttons are restored in every case.
        /// </summary>
        private void bgwGDUSBSuchenUndAuflisten_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (null != tvVerfuegbareGDUSBs && 0 < tvVerfuegbareGDUSBs.Items.Count && true == tvVerfuegbareGDUSBs.HasItems)
            {
                if (true == privbTracheostomaGUI)
                {
                    // Send is the highest dispatcher priority, so this update is queued ahead of
                    // lower-priority work.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() =>
                    {
                        try
                        {
                            this.lTopContent.Visibility = Visibility.Visible;
                            this.lTopContent.Content = Properties.Resources.PatientenDatenEingeben;

                            this.lBottomContent.Foreground = Brushes.White;

                            this.imgNextButton.IsEnabled = true;
                            this.imgNextButton.Visibility = Visibility.Visible;
                        }
                        catch (System.Exception ex)
                        {
                            StackTrace stackTrace = new StackTrace(true);
                            ExceptionInfo(stackTrace, ex, true);
                        }
                    }));
                }
            }
            else
            {
                if (true == privbTracheostomaGUI)
                {
                    // Failure path in the Tracheostoma GUI: the state is set, and the next button
                    // is disabled and hidden, directly on the calling thread.
                    privTracheostomaState = TracheostomaStates.eStates.SystemTestFailed;

                    this.imgNextButton.IsEnabled = false;
                    this.imgNextButton.Visibility = Visibility.Hidden;
                }
                else
                {
                        
                    string strEsWurdenKeineGDUSBGefundenMessageBoxText = Properties.Resources.EsWurdenKeineGDUSBGefundenMeldungsText;
                    string strEsWurdenKeineGDUSBGefundenMessageBoxKopfText = Properties.Resources.EsWurdenKeineGDUSBGefunden;
                    System.Windows.MessageBox.Show(strEsWurdenKeineGDUSBGefundenMessageBoxText, strEsWurdenKeineGDUSBGefundenMessageBoxKopfText);
                }
            }
            // Runs on both branches, including an empty device list.
            SetCursor(System.Windows.Input.Cursors.Arrow);
            this.privbtnSucheVorhandeneGDUSB.IsEnabled = true;
            this.privbtnStarteGDUSBAufzeichnung.IsEnabled = true;
            this.privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = true;
        }

        /// <summary>
        /// Steps back one zoom level. Afterwards both zoom buttons stay enabled only while
        /// ZoomStack still holds entries. Nothing happens while privbArbeiteAktionAb is set.
        /// </summary>
        private void privbtnZoomZurück_Click(object sender, RoutedEventArgs e)
        {
            if (false == privbArbeiteAktionAb)
            {
                zcChart.ZoomOut(zcChart.GraphPane);
                zcChart.AxisChange();
                zcChart.Invalidate();
                if (0 < zcChart.GraphPane.ZoomStack.Count)
                {
                    privbtnZoomZurück.IsEnabled = true;
                    privbtnZoomRückgängig.IsEnabled = true;
                }
                else
                {
                    privbtnZoomZurück.IsEnabled = false;
                    privbtnZoomRückgängig.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// ZoomOutAll returns to the full view, and both buttons follow whether ZoomStack still has
        /// entries. Unlike the step-back handler, AxisChange and Invalidate are not called here.
        /// </summary>
        private void privbtnZoomRückgängig_Click(object sender, RoutedEventArgs e)
        {
            if (false == privbArbeiteAktionAb)
            {                
                zcChart.ZoomOutAll(zcChart.GraphPane);
                if (0 < zcChart.GraphPane.ZoomStack.Count)
                {
                    privbtnZoomZurück.IsEnabled = true;
                    privbtnZoomRückgängig.IsEnabled = true;
                }
                else
                {
                    privbtnZoomZurück.IsEnabled = false;
                    privbtnZoomRückgängig.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Enables or disables both zoom buttons according to priv_b_ZoomAktiv, unless
        /// privbArbeiteAktionAb is set.
        /// </summary>
        private void ZoomStufeÄndern(int ini32ZoomStufen)
        {
            if (false == privbArbeiteAktionAb)
            {
                privbtnZoomRückgängig.IsEnabled = priv_b_ZoomAktiv;
                privbtnZoomZurück.IsEnabled = priv_b_ZoomAktiv;
            }
        }

        /// <summary>
        /// Progress 0 clears the device list. Progress 1 with a string UserState carries a device
        /// instance path from which a new device control is built. Both changes are queued on the
        /// dispatcher at Normal priority; other percentages only reach the Sleep below.
        /// </summary>
        private void bgwGDUSBSuchenUndAuflisten_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {


            if (0 == e.ProgressPercentage) //tvLoeschenBeiStart
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    try
                    {
                        tvVerfuegbareGDUSBs.Items.Clear();
                    }
                    catch (System.Exception ex)
                    {
                        StackTrace stackTrace = new StackTrace(ex, true);
                        ExceptionInfo(stackTrace, ex, false);
                    }
                }));

            }
            else if (1 == e.ProgressPercentage && typeof(string) == e.UserState.GetType())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    try
                    {
                        string strGeräteInstanzPfad = e.UserState.ToString();
                        // CP210x.ComPortNummer turns the instance path into a COM port number,
                        // which also becomes the control's "COMn" port text.
                        short i16ComPort = (short)CP210x.ComPortNummer(strGeräteInstanzPfad);
                        tvVerfuegbareGDUSBs.Focusable = false;

                        // The control starts from the saved default settings, so every newly found
                        // device gets the same trigger, cycle time and recording choices.
                        GDUSB1000UC.GDUSB1000UserControl GDUSBListViewItem = new GDUSB1000UC.GDUSB1000UserControl(new GDUSB1000UC.GDUSB1000UserControl.InitGDUSB1000UserControl(Properties.Settings.Default.settingStartBedingung, Properties.Settings.Default.settingStartSignal, Properties.Settings.Default.settingStoppbedingung, Properties.Settings.Default.settingStoppSignal, Properties.Settings.Default.settingStoppVerzoegerungInSekunden, Properties.Settings.Default.settingZyklusZeitInMilliSekunden, Properties.Settings.Default.settingPreTriggerBytes, Properties.Settings.Default.settingVerwendeKanalInAufzeichnung, string.Format("COM{0}", i16ComPort), Properties.Settings.Default.settingTriggerSchwelle5OderStoppZeitInSekunden, Properties.Settings.Default.settingZeigeGrossAnzeigeBeiAufzeichnungAn), strGeräteInstanzPfad);
                        // WPF element names may not contain backslashes or ampersands, so both are
                        // stripped from the instance path.
                        GDUSBListViewItem.Name = strGeräteInstanzPfad.Replace(@"\", "").Replace("&", "");
                        GDUSBListViewItem.Focusable = false;
                        // Value changes in the control are forwarded to the matching reader
                        // through uc_onWertÄndern.
                        GDUSBListViewItem.onWertÄndern += uc_onWertÄndern;
                        tvVerfuegbareGDUSBs.Items.Add(GDUSBListViewItem);
                    }
                    catch (System.Exception ex)
                    {
                        StackTrace stackTrace = new StackTrace(ex, true);
                        ExceptionInfo(stackTrace, ex, false);
                    }
                }));


            }

            // Sleep(0) gives up the rest of the current time slice to other threads that are ready
            // to run.
            System.Threading.Thread.Sleep(0);
        }


        /// <summary>
        /// Sends the control's outgoing data packet to the first reader whose ComPort equals the
        /// event's ComPortNummer. Without a match nothing is sent.
        /// </summary>
        private void uc_onWertÄndern(object sender, GDUSB1000UC.GDUSB1000UserControl.evtargWertGeändert e)
        {
            for (short i16Idx = 0; i16Idx < privArrGDUSB1000.Length; i16Idx++)
            {
                if (e.ComPortNummer == privArrGDUSB1000[i16Idx].ComPort)
                {
                    privArrGDUSB1000[i16Idx].GDUSB1000WertSetzen(e.AusgehendesDatenPaket);
                    break;
                }
            }
        }
        #endregion bgwGDUSBSuchenUndAuflisten
        #endregion EVENTHANDLER
    }
}
