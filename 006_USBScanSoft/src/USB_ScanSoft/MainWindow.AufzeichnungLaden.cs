using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ZedGraph;
using ManagedEASYBus.EASYBusSerienNummern;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;

namespace USBMehrfachAusleseSoftware
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Kennwerte einer geladenen Messkurve, stehen im Tag der Kurve (LineItem)
        /// </summary>
        public class clKurvenWerte
        {
            public double MinWert { get; set; } = double.NaN;
            public DateTime MinWertZeitPunkt { get; set; }
            public double MaxWert { get; set; } = double.NaN;
            public DateTime MaxWertZeitPunkt { get; set; }
            public DateTime StartZeit { get; set; }
            public DateTime StoppZeit { get; set; }
            public int DezimalPunktPosition { get; set; } = 2;    // wenn das Gerät nicht angeschlossen ist
            public EASYBusEinheiten.eEASYBusEinheiten EASYBusEinheit { get; set; }
        }

        /// <summary>
        /// Einstellungen der Legende
        /// </summary>
        public class cl_LegendenEinstellungen
        {
        }

        /// <summary>
        /// Schritte des Tracheostoma-Assistenten, NotInitialized bis Finished in der Reihenfolge des Ablaufs
        /// </summary>
        public static class TracheostomaStates
        {
            /// <summary>
            /// ChangeState steps with ++ from NotInitialized to Finished, so reordering or
            /// inserting members changes the flow. Members after Finished are never reached by
            /// stepping.
            /// </summary>
            public enum eStates
            {
                NotAvailable,
                NotInitialized,
                SystemTest,
                SystemConfiguration,
                PlugInInterface,
                NormalBreathing,
                ForcedBreathing,
                Swallowing,
                StoringData,
                StoringCSVData,
                CalculatingSystemParameters,
                Finished,
                RepeatCurrentStep,
                SystemTestFailed,
                SystemConfigurationFailed,
                InterfaceFailureDetected
            }
        }

        /// <summary>
        /// Anzahl der noch nicht ausgeführten Aktualisierungen der CPU-Last-Anzeige
        /// </summary>
        private static int psi32UpdateTimer = 0;

        /// <summary>
        /// Stellt alle Informationen des Exceptions bereit (Logfile.log und Meldungsfenster, siehe App)
        /// </summary>
        internal void ExceptionInfo(StackTrace instStackTrace, System.Exception inexcException, bool inbZeigeMeldungsFenster)
        {
            App.ExceptionInfo(instStackTrace, inexcException, inbZeigeMeldungsFenster);
        }

        private static void tmrNachZoomAktion_tick(object state)
        {
            // der Timer wird mit Timeout.Infinite angelegt und nie gestartet
        }

        private void privtmrNachZoomAktion_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            privtmrNachZoomAktion.Stop();
        }

        private void tmrAutoStart_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // nach 10 s automatisch zum nächsten Schritt
            tmrAutoStart.Stop();
            this.Dispatcher.BeginInvoke((Action)(() => ChangeState()));
        }

        /// <summary>
        /// Tracheostoma-Assistent: zum nächsten Schritt wechseln oder den aktuellen Schritt wiederholen
        /// </summary>
        private void ChangeState(bool inbSchrittWiederholen)
        {
            if (!inbSchrittWiederholen)
            {
                // A finished run starts again at SystemTest and skips NotInitialized.
                if (TracheostomaStates.eStates.Finished == privTracheostomaState)
                {
                    // Neue Messung starten
                    privTracheostomaState = TracheostomaStates.eStates.SystemTest;
                }
                else if (TracheostomaStates.eStates.NotInitialized <= privTracheostomaState && TracheostomaStates.eStates.Finished > privTracheostomaState)
                {
                    privTracheostomaState++;
                }
                else
                {
                    // NotAvailable and every state after Finished restart at NotInitialized.
                    privTracheostomaState = TracheostomaStates.eStates.NotInitialized;
                }
            }

            // This also runs when the step is repeated, so each entry or repeat starts a new
            // activity thread.
            if (TracheostomaStates.eStates.SystemConfiguration == privTracheostomaState)
            {
                // SystemConfiguration wartet auf die laufende Aktivitätsanzeige
                thShowActivityRun = true;
                thShowActivity = new System.Threading.Thread(thShowActivityFunction);
                thShowActivity.Start();
            }

            StateMachineUIUpdate();
        }

        private void PatientenEingabe_LostFocus(object sender, RoutedEventArgs e)
        {
            // Names made only of spaces do not count, and a birth date is required.
            privbWeiterSchaltenMöglich = ("" != tbNachname.Text.Trim()) && ("" != tbVorname.Text.Trim()) && dpGeburtsDatum.SelectedDate.HasValue;

            if (TracheostomaStates.eStates.SystemTest == privTracheostomaState)
            {
                imgNextButton.IsEnabled = privbWeiterSchaltenMöglich;
                imgNextButton.Visibility = privbWeiterSchaltenMöglich ? Visibility.Visible : Visibility.Hidden;
            }
        }

        #region Werkzeugleiste

        private void privbtnLadeVergangeneGDUSBAufzeichnung_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (System.Windows.Forms.FolderBrowserDialog dlgVerzeichnis = new System.Windows.Forms.FolderBrowserDialog())
                {
                    dlgVerzeichnis.Description = Properties.Resources.DatenLaden;
                    dlgVerzeichnis.ShowNewFolderButton = false;
                    dlgVerzeichnis.SelectedPath = Properties.Settings.Default.settingLetztesSpeicherVerzeichnis;

                    if (System.Windows.Forms.DialogResult.OK == dlgVerzeichnis.ShowDialog())
                    {
                        // erst nach dem Laden wieder freigeben
                        privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = false;
                        // Called here on the GUI thread, the loader's dispatcher calls run only
                        // after every file has been read.
                        LadeVergangeneGDUSBAufzeichung(dlgVerzeichnis.SelectedPath);
                    }
                }
            }
            catch (Exception exc)
            {
                privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = true;
                StackTrace st = new StackTrace(true);
                ExceptionInfo(st, exc, true);
            }
        }

        /// <summary>
        /// Thread: lädt jede Aufzeichnung (serial.db3 mit serial.se3) des Verzeichnisses als Kurve ins Diagramm
        /// </summary>
        private void LadeVergangeneGDUSBAufzeichung(object inobjPfadZuDenDaten)
        {
            try
            {
                string strPfad = (string)inobjPfadZuDenDaten;
                DateTime dtStart = DateTime.MaxValue;
                DateTime dtStopp = DateTime.MinValue;
                int i32AnzahlKurven = 0;

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (privbTracheostomaGUI == false)
                    {
                        lStatus.Visibility = Visibility.Visible;
                        lStatus.Content = Properties.Resources.ErstelleKurven;
                    }
                }));

                // Sorting by path keeps the order of curves, and so their default colours, stable
                // by file name.
                string[] arrDatenBanken = Directory.GetFiles(strPfad, "*.db3");
                Array.Sort(arrDatenBanken);
                foreach (string strDatenBank in arrDatenBanken)
                {
                    // "*.db3" findet unter Windows auch "*.db3-journal"
                    if (".db3" != Path.GetExtension(strDatenBank).ToLowerInvariant())
                    {
                        continue;
                    }

                    string strSerienNummer = Path.GetFileNameWithoutExtension(strDatenBank);
                    string strEinstellungen = Path.ChangeExtension(strDatenBank, ".se3");
                    string strBezeichnung = strSerienNummer;
                    // The default colour depends on the position in the sorted list; a colour in
                    // the .se3 overrides it.
                    System.Drawing.Color clrFarbe = MainWindow.NächsteFarbe(i32AnzahlKurven);
                    PointPairList lstPunkte = new PointPairList();
                    System.Collections.Generic.List<TextObj> lstKommentare = new System.Collections.Generic.List<TextObj>();
                    clKurvenWerte clWerte = new clKurvenWerte();

                    #region Farbe und Bezeichnung aus der .se3
                    // The .se3 is optional and only its first row is read. A colour name that does
                    // not parse keeps the default, and an empty name keeps the serial number.
                    if (File.Exists(strEinstellungen))
                    {
                        using (SQLiteConnection conn = new SQLiteConnection(String.Format("Data Source={0}", strEinstellungen)))
                        {
                            conn.Open();
                            using (SQLiteCommand sqCommand = new SQLiteCommand("SELECT \"kurvenfarbe\", \"kurvenbezeichnung\" FROM einstellungen;", conn))
                            using (SQLiteDataReader sqReader = sqCommand.ExecuteReader())
                            {
                                if (sqReader.Read())
                                {
                                    System.Drawing.KnownColor kcFarbe;
                                    if (!sqReader.IsDBNull(0) && Enum.TryParse(sqReader.GetString(0), out kcFarbe))
                                    {
                                        clrFarbe = System.Drawing.Color.FromKnownColor(kcFarbe);
                                    }
                                    if (!sqReader.IsDBNull(1) && "" != sqReader.GetString(1))
                                    {
                                        strBezeichnung = sqReader.GetString(1);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Messwerte und Kommentare aus der .db3
                    using (SQLiteConnection conn = new SQLiteConnection(String.Format("Data Source={0};Version=3;New=True;Compress=False;UTF8Encoding=True;Cache Size=5000", strDatenBank)))
                    {
                        conn.Open();

                        long i64IDMin = 0;
                        long i64IDMax = 0;
                        using (SQLiteCommand sqCommand = new SQLiteCommand("SELECT MIN(\"id\"), MAX(\"id\") FROM messwerte;", conn))
                        using (SQLiteDataReader sqReader = sqCommand.ExecuteReader())
                        {
                            // An empty table gives NULL for MIN, so both ids stay 0 and the step
                            // becomes 1.
                            if (sqReader.Read() && !sqReader.IsDBNull(0))
                            {
                                i64IDMin = sqReader.GetInt64(0);
                                i64IDMax = sqReader.GetInt64(1);
                            }
                        }

                        // wie beim Zoomen: höchstens etwa 4000 Bereiche, je Bereich MIN/AVG/MAX der gültigen Werte oder ein Fehlerpunkt
                        long i64Schritt = Math.Max(1, (i64IDMax - i64IDMin) / 4000);
                        // Starting at -1 makes the first row open a new range. Example: ids
                        // 1..100001 give a step of 100000 / 4000 = 25 ids per range, and fewer
                        // than 4000 ids give a step of 1.
                        long i64Bereich = -1;
                        int i32Anzahl = 0;
                        double dblMin = 0, dblSumme = 0, dblMax = 0;
                        DateTime dtBereich = DateTime.MinValue;
                        object[] objFehler = null;
                        DateTime dtFehler = DateTime.MinValue;

                        using (SQLiteCommand sqCommand = new SQLiteCommand("SELECT \"id\", \"zeit\", \"messwert\", \"messwertfehlercode\", \"kommentar\", \"kommentarpositionx\", \"kommentarpositiony\" FROM messwerte ORDER BY \"id\";", conn))
                        using (SQLiteDataReader sqReader = sqCommand.ExecuteReader())
                        {
                            while (true)
                            {
                                // After the last row the loop runs once more with bGelesen false
                                // to close the last open range.
                                bool bGelesen = sqReader.Read();
                                long i64ID = bGelesen ? sqReader.GetInt64(0) : 0;

                                // Bereich abschliessen
                                if (!bGelesen || (i64ID - i64IDMin) / i64Schritt != i64Bereich)
                                {
                                    if (0 < i32Anzahl)
                                    {
                                        // All three points of a range share the time of its first
                                        // valid value. The export recognises a range by three
                                        // points with the same X, so keep this order and count.
                                        lstPunkte.Add(dtBereich.ToOADate(), dblMin);
                                        lstPunkte.Add(dtBereich.ToOADate(), dblSumme / i32Anzahl);
                                        lstPunkte.Add(dtBereich.ToOADate(), dblMax);
                                    }
                                    else if (null != objFehler)
                                    {
                                        PointPair ppFehler = new PointPair(dtFehler.ToOADate(), double.NaN);
                                        ppFehler.Tag = objFehler;
                                        lstPunkte.Add(ppFehler);
                                    }
                                    i64Bereich = (i64ID - i64IDMin) / i64Schritt;
                                    i32Anzahl = 0;
                                    objFehler = null;
                                }
                                if (!bGelesen)
                                {
                                    break;
                                }

                                // Stored times are taken as UTC; the axis label and the export
                                // convert them to local time.
                                DateTime dtZeit = DateTime.SpecifyKind(sqReader.GetDateTime(1), DateTimeKind.Utc);
                                double dblWert = sqReader.GetDouble(2);
                                int i32FehlerCode = sqReader.GetInt32(3);

                                // MinValue marks a start time that has not been set yet.
                                if (dtZeit < clWerte.StartZeit || DateTime.MinValue == clWerte.StartZeit)
                                {
                                    clWerte.StartZeit = dtZeit;
                                }
                                if (dtZeit > clWerte.StoppZeit)
                                {
                                    clWerte.StoppZeit = dtZeit;
                                }

                                // Error code 0 marks a valid measurement, and only those feed the
                                // min, average and max.
                                if (0 == i32FehlerCode)
                                {
                                    if (0 == i32Anzahl)
                                    {
                                        dtBereich = dtZeit;
                                        dblMin = dblWert;
                                        dblMax = dblWert;
                                        dblSumme = 0;
                                    }
                                    dblMin = Math.Min(dblMin, dblWert);
                                    dblMax = Math.Max(dblMax, dblWert);
                                    dblSumme += dblWert;
                                    i32Anzahl++;

                                    if (double.IsNaN(clWerte.MinWert) || dblWert < clWerte.MinWert)
                                    {
                                        clWerte.MinWert = dblWert;
                                        clWerte.MinWertZeitPunkt = dtZeit;
                                    }
                                    if (double.IsNaN(clWerte.MaxWert) || dblWert > clWerte.MaxWert)
                                    {
                                        clWerte.MaxWert = dblWert;
                                        clWerte.MaxWertZeitPunkt = dtZeit;
                                    }
                                }
                                else if (null == objFehler)
                                {
                                    //Element 0 enthält den Fehlercode, Element 1 den Zusatzwert
                                    objFehler = new object[] { i32FehlerCode, dblWert };
                                    dtFehler = dtZeit;
                                }

                                #region Kommentar als TextObj mit Pfeil auf den Messwertpunkt
                                if (!sqReader.IsDBNull(4) && "" != sqReader.GetString(4))
                                {
                                    double dblTextX = dtZeit.ToOADate();
                                    double dblTextY = dblWert;
                                    // The stored position is used only when both X and Y are
                                    // present; otherwise the text sits on the measurement point.
                                    if (!sqReader.IsDBNull(5) && !sqReader.IsDBNull(6))
                                    {
                                        dblTextX = sqReader.GetDouble(5);
                                        dblTextY = sqReader.GetDouble(6);
                                    }

                                    TextObj txtKommentar = new TextObj(sqReader.GetString(4), dblTextX, dblTextY, CoordType.AxisXYScale);
                                    txtKommentar.IsClippedToChartRect = true;
                                    txtKommentar.ZOrder = ZOrder.A_InFront;
                                    txtKommentar.FontSpec.FontColor = System.Drawing.Color.Red;
                                    txtKommentar.Location.AlignH = AlignH.Center;
                                    txtKommentar.Location.AlignV = AlignV.Top;

                                    ArrowObj aoPfeil = new ArrowObj(dblTextX, dblTextY, dtZeit.ToOADate(), dblWert);
                                    aoPfeil.Location.CoordinateFrame = CoordType.AxisXYScale;
                                    aoPfeil.Tag = new PointPair(dtZeit.ToOADate(), dblWert);
                                    aoPfeil.Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                                    aoPfeil.ZOrder = ZOrder.E_BehindCurves;
                                    // The text carries its arrow in Tag, and both are added to the
                                    // chart together below.
                                    txtKommentar.Tag = aoPfeil;

                                    lstKommentare.Add(txtKommentar);
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion

                    // A file without rows leaves the time range unchanged but is still counted as
                    // a curve.
                    if (DateTime.MinValue != clWerte.StartZeit)
                    {
                        if (clWerte.StartZeit < dtStart)
                        {
                            dtStart = clWerte.StartZeit;
                        }
                        if (clWerte.StoppZeit > dtStopp)
                        {
                            dtStopp = clWerte.StoppZeit;
                        }
                    }
                    i32AnzahlKurven++;

                    // Diagramm nur im GUI-Thread ändern
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // Einheit und Dezimalpunkt: vom angeschlossenen Gerät, sonst die Einheit der Y-Achse
                            if (zcChart.GraphPane.YAxis.Tag is EASYBusEinheiten.eEASYBusEinheiten)
                            {
                                clWerte.EASYBusEinheit = (EASYBusEinheiten.eEASYBusEinheiten)zcChart.GraphPane.YAxis.Tag;
                            }
                            foreach (object objGerät in tvVerfuegbareGDUSBs.Items)
                            {
                                GDUSB1000UC.GDUSB1000UserControl ucGerät = objGerät as GDUSB1000UC.GDUSB1000UserControl;
                                // ein Gerät, dessen Seriennummer nie gelesen wurde (Sensormodul antwortet nicht), hat keine: überspringen
                                if (null != ucGerät && null != ucGerät.GDUSB1000Eigenschaften
                                    && ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == ucGerät.GDUSB1000Eigenschaften.SerienNummerLesen(out _)
                                    && strSerienNummer == clEASYBusSerienNummern.SerienNummerAlsString(ucGerät.SerienNummer))
                                {
                                    int i32DezimalPunktPosition;
                                    EASYBusEinheiten.eEASYBusEinheiten eEinheit;
                                    ucGerät.GDUSB1000Eigenschaften.AnzeigeDezimalpunktPosition(out i32DezimalPunktPosition);
                                    ucGerät.GDUSB1000Eigenschaften.AnzeigeEinheitLesen(out eEinheit);
                                    clWerte.DezimalPunktPosition = i32DezimalPunktPosition;
                                    clWerte.EASYBusEinheit = eEinheit;
                                }
                            }

                            LineItem Kurve = zcChart.GraphPane.AddCurve(strBezeichnung, lstPunkte, clrFarbe, SymbolType.None);
                            // The curve name holds the .db3 path of its file.
                            Kurve.Name = strDatenBank;
                            Kurve.Tag = clWerte;

                            foreach (TextObj txtKommentar in lstKommentare)
                            {
                                // die Verbindung zur Kurve, damit der Kommentar später in die SQLite-Datenbank eingetragen werden kann
                                txtKommentar.Link.Tag = Kurve;
                                zcChart.GraphPane.GraphObjList.Add(txtKommentar);
                                zcChart.GraphPane.GraphObjList.Add((ArrowObj)txtKommentar.Tag);
                            }
                        }
                        catch (Exception exc)
                        {
                            StackTrace st = new StackTrace(true);
                            ExceptionInfo(st, exc, true);
                        }
                    }));
                }

                // This is queued after the per-curve calls at the same priority, so the axis is
                // set only after every curve has been added.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        // Only true when at least one row was read; otherwise the axis range stays
                        // as it is.
                        if (dtStart <= dtStopp)
                        {
                            zcChart.GraphPane.XAxis.Scale.Min = dtStart.ToOADate();
                            zcChart.ScrollMinX = dtStart.ToOADate();
                            zcChart.GraphPane.XAxis.Scale.Max = dtStopp.ToOADate();
                            zcChart.ScrollMaxX = dtStopp.ToOADate();
                        }
                        zcChart.AxisChange();
                        zcChart.Invalidate();

                        privbtnAnsichtExportieren.IsEnabled = (0 < i32AnzahlKurven);
                        privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = true;
                        if (privbTracheostomaGUI == false)
                        {
                            lStatus.Visibility = Visibility.Hidden;
                        }

                        if (0 == i32AnzahlKurven)
                        {
                            MessageBox.Show(Properties.Resources.DatenLadenKeineDatenVorhanden, Properties.Resources.DatenLaden);
                        }
                    }
                    catch (Exception exc)
                    {
                        StackTrace st = new StackTrace(true);
                        ExceptionInfo(st, exc, true);
                    }
                }));
            }
            catch (ThreadAbortException)
            {
                // Window_Closing bricht das Laden ab
            }
            catch (Exception exc)
            {
                StackTrace st = new StackTrace(true);
                ExceptionInfo(st, exc, true);
                // The button is enabled again after a failed load, because the final dispatcher
                // call never ran.
                this.Dispatcher.BeginInvoke((Action)(() => privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = true));
            }
        }

        /// <summary>
        /// Schreibt die Kurven im sichtbaren Zeitbereich in eine CSV-Datei (Format aus den settingExport*-Einstellungen)
        /// </summary>
        private void privbtnAnsichtExportieren_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlgExport = new Microsoft.Win32.SaveFileDialog();
                dlgExport.Title = Properties.Resources.ExportSpeichernUnter;
                dlgExport.Filter = "CSV (*.csv)|*.csv";
                dlgExport.DefaultExt = ".csv";
                dlgExport.InitialDirectory = Properties.Settings.Default.settingLetztesSpeicherVerzeichnis;

                // ShowDialog returns null or false unless the user confirms.
                if (true == dlgExport.ShowDialog(this))
                {
                    string strSpalte = Properties.Settings.Default.settingExportSpaltenTrennZeichen;
                    string strText = Properties.Settings.Default.settingExportZeichenTrennZeichen;
                    // The numbers use the invariant format with the configured decimal separator,
                    // whatever the program culture.
                    NumberFormatInfo nfiZahl = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                    nfiZahl.NumberDecimalSeparator = Properties.Settings.Default.settingExportDezimalTrennZeichen;

                    // Only points inside the visible X range are written.
                    double dblVon = zcChart.GraphPane.XAxis.Scale.Min;
                    double dblBis = zcChart.GraphPane.XAxis.Scale.Max;

                    using (StreamWriter swExport = new StreamWriter(dlgExport.FileName, false, Encoding.UTF8))
                    {
                        swExport.WriteLine(String.Format("{1}{2}{1}{0}{1}{3}{1}{0}{1}{4}{1}", strSpalte, strText,
                            Properties.Resources.Bezeichnung, Properties.Resources.Uhrzeit, zcChart.GraphPane.YAxis.Title.Text));

                        foreach (CurveItem crvItem in zcChart.GraphPane.CurveList)
                        {
                            for (int i32Punkt = 0; i32Punkt < crvItem.Points.Count; i32Punkt++)
                            {
                                PointPair ppPunkt = crvItem.Points[i32Punkt];
                                // drei Punkte (MIN, Mittelwert, MAX) eines Bereichs: eine Zeile mit dem Mittelwert
                                if (i32Punkt + 2 < crvItem.Points.Count && crvItem.Points[i32Punkt + 2].X == ppPunkt.X)
                                {
                                    // A range is written as one line holding its average, and its
                                    // other two points are skipped.
                                    ppPunkt = crvItem.Points[i32Punkt + 1];
                                    i32Punkt += 2;
                                }
                                if (ppPunkt.X < dblVon || ppPunkt.X > dblBis)
                                {
                                    continue;
                                }

                                // Zeit wie im Diagramm in Ortszeit
                                DateTime dtZeit = DateTime.SpecifyKind(DateTime.FromOADate(ppPunkt.X), DateTimeKind.Utc).ToLocalTime();
                                string strZeit;
                                // The OADate is that of the local time and is written without text
                                // separators.
                                if (Properties.Settings.Default.settingExportZeitFormatWindowsOADate)
                                {
                                    strZeit = dtZeit.ToOADate().ToString(nfiZahl);
                                }
                                else
                                {
                                    strZeit = String.Format("{0}{1}{0}", strText, dtZeit.ToString(Properties.Settings.Default.settingExportZeitFormat));
                                }

                                // Fehlerpunkte (NaN) ohne Wert
                                string strWert = double.IsNaN(ppPunkt.Y) ? "" : ppPunkt.Y.ToString(nfiZahl);

                                // Only the label and a formatted time are enclosed in the text
                                // separator; the value is written bare.
                                swExport.WriteLine(String.Format("{1}{2}{1}{0}{3}{0}{4}", strSpalte, strText, crvItem.Label.Text, strZeit, strWert));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                StackTrace st = new StackTrace(true);
                ExceptionInfo(st, exc, true);
            }
        }

        private void privbtnAnsichtExportieren_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            wpfExportEinstellungen dlgExportEinstellungen = new wpfExportEinstellungen();
            dlgExportEinstellungen.Owner = this;
            dlgExportEinstellungen.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // der Dialog übernimmt die Werte bei OK in die Einstellungen, gespeichert wird hier
            if (true == dlgExportEinstellungen.ShowDialog())
            {
                // Settings are saved only when the dialog closes with OK.
                Properties.Settings.Default.Save();
            }
        }

        private void privbtnInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                wpfSystemInformationen dlgSystemInformationen = new wpfSystemInformationen(privstrManufacturer, privstrProduktName, privVDateiVersion, privstrTargetDir);
                dlgSystemInformationen.Owner = this;
                dlgSystemInformationen.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dlgSystemInformationen.ShowDialog();
            }
            catch (Exception exc)
            {
                StackTrace st = new StackTrace(true);
                ExceptionInfo(st, exc, true);
            }
        }

        #endregion
    }
}
