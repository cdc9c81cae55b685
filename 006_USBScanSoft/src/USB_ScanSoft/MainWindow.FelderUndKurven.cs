/*
 * Holds the chart, device and CPU-monitor state of the main window and the code that uses it. Each
 * device gets a ZedGraph curve named by its .db3 path, with a colour picked from the current curve
 * count. Each incoming measurement is appended to that curve: a device error becomes a NaN point,
 * and the list is trimmed once it passes 2000 points. A System.Timers timer samples the processor
 * counter every 1500 ms and hands the value to a progress bar through the Dispatcher.
 * SpracheÄndern relabels buttons, tabs, labels and axis titles on the UI thread, and
 * WerksDatenWiederherstellen replays a semicolon-separated file to the device over a serial port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;

using System.Windows.Controls.Primitives;

using System.Globalization;
using System.Windows.Forms.Integration;

using System.Data.SQLite;

using System.ComponentModel;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Threading;

using GDUSB1000;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusBefehle;
using EASYBusEigenschaften;
using ManagedEASYBus.EASYBusPegelWandler;
using GDUSBBackgroundWorker = GDUSB1000.GDUSBBackgroundWorker;

using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using ZedGraph;
using System.ComponentModel.Design;


namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        #region Legende

        MainWindow.cl_LegendenEinstellungen priv_LegendenEinstellungen;

        //--------------------------------------------------------------------
        // Membervariablen:
        //--------------------------------------------------------------------

        /// <summary>
        /// CPU Überwachung verwenden, wenn aktiv
        /// </summary>
        private bool privbVerwendeCPULastÜberwachung = true;


        /// <summary>
        /// Wie viele verhalb des zweiten Cursors liegende Sekunden sollen in das Exportfile geschrieben werden.
        /// </summary>
        private int privi32ZeitFensterInSekunden = 10;


        /// <summary>
        /// Set only through ZoomAktivieren, which also copies it into the enabled state of the two
        /// zoom buttons.
        /// </summary>
        private bool priv_b_ZoomAktiv = false;

        string priv_str_NameDerGewähltenDatenSerie = "";


        /// <summary>
        /// Chart with one LineItem per device in GraphPane.CurveList. A curve is found by its Name,
        /// the .db3 path built in NeueWerteSerieHinzufügen and WertePaarHinzufügen, and
        /// CurveList.Count also picks the colour of the next curve.
        /// </summary>
        private ZedGraph.ZedGraphControl zcChart;


        /// <summary>
        /// Created on the first measurement that arrives while privbTracheostomaGUI is set, and fed
        /// every measured value with its time from then on.
        /// </summary>
        private clAtemperiodeErmitteln privAtemperiodeErmitteln;

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// double Auslastung
        /// </summary>
        private double privdblCPUAuslastung = 0d;


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// bool WerteWurdenHinzugefügt
        /// </summary>
        private bool privbWerteHinzugefuegt = false;

        /// <summary>
        /// Windows-Forms Timer zur zyklischen Aufzeichnungsüberwachung
        /// </summary>
        System.Windows.Forms.Timer tmrZähler = new System.Windows.Forms.Timer();



        /// <summary>
        /// zuletzt ermittelte CPU-Last
        /// </summary>
        private double dblCPULast = 100d;

        /// <summary>
        /// windows-Performance-Counter zur Ermittlung der CPU-Last
        /// </summary>
        private System.Diagnostics.PerformanceCounter pfcCPULastÜberwachung = null;

        /// <summary>
        /// Zeitgeber der die CPU-Überwachung ausführt
        /// </summary>
        private System.Timers.Timer tmrCPULastÜberwachung = null;
        /// <summary>
        /// This button field and the seven after it are matched by Name in SpracheÄndern to find
        /// the toolbar buttons to relabel.
        /// </summary>
        private System.Windows.Controls.Button privbtnSucheVorhandeneGDUSB;
        private System.Windows.Controls.Button privbtnStarteGDUSBAufzeichnung;
        private System.Windows.Controls.Button privbtnLadeVergangeneGDUSBAufzeichnung;
        private System.Windows.Controls.Button privbtnAnsichtExportieren;
        /// <summary>
        /// This button and privbtnZoomZurück are enabled only while ZoomAktivieren has zoom
        /// switched on.
        /// </summary>
        private System.Windows.Controls.Button privbtnZoomRückgängig;
        private System.Windows.Controls.Button privbtnZoomZurück;
        private System.Windows.Controls.Button privbtnAufzeichnungBeenden;
        private System.Windows.Controls.Button privbtnInfo;

        //--------------------------------------------------
        /// <summary>
        /// wo die Applikation abgelegt ist, für spätere Verwendung
        /// </summary>
        private string privstrApplikationsVerzeichnis = "";

        /// <summary>
        /// für die Abfrage der Datei/Assembly Version
        /// </summary>
        private System.Version privDateiVersion;

        /// <summary>
        /// Both due time and period are Timeout.Infinite, so the timer never fires until Change is
        /// called on it. Because a field initializer cannot use instance members, the callback
        /// tmrNachZoomAktion_tick has to be static.
        /// </summary>
        System.Threading.Timer tmrNachZoomAktion = new System.Threading.Timer(new TimerCallback(tmrNachZoomAktion_tick), null, Timeout.Infinite, Timeout.Infinite);

        private System.Windows.Controls.ComboBox privcbSprachAuswahlBox;


        #region Multilanguage-Support

        /// <summary>
        /// When set, WertePaarHinzufügen feeds the breathing-period detection and writes the large
        /// pressure readout in lsAktuellerDruckwert.
        /// </summary>
        private bool privbTracheostomaGUI;

        private bool privbZeitPunkteMüssenNochEingetragenWerden = false;


        private string privstrTargetDir;
        private string privstrManufacturer;
        private string privstrProduktName;
        private System.Version privVDateiVersion;
        private string privstrDateiName;

        private LineObj privloXCross;
        private LineObj privloYCross;

        private bool privbVerwendeSoftwareStartZeit = false;


        private pDatenEingabe privPageDatenEingabe;
        private pDiagramm privPageDiagramm;




        #endregion   // MultilanguageSupport


        /// <summary>
        /// Zeigt an wie viele GDUSB-Aufzeichnungs-Threads aktiv sind
        /// </summary>
        private int privi32LaufendeGDUSBAufzeichnungen = 0;


        /// <summary>
        /// Wird benötigt um das Aufzeichnungsverzeichnis nach Direktorywechseln wiederherstellen zu können
        /// </summary>
        private string privstrLetztesVerzeichnisFürAufzeichnung="";


        MainWindow.AufzeichnungGestartetEventHandler privAufzeichnungGestartetHandler;
        private MainWindow.tAufzeichnungGestartet cbAufzeichnungGestartetCallback = null;


        MainWindow.AufzeichnungBeendetEventHandler privAufzeichnungBeendetHandler;


        /// <summary>
        /// Static, so one worker reference is shared by every MainWindow instance.
        /// </summary>
        static System.ComponentModel.BackgroundWorker bgwGDUSBSuchenUndAuflisten = null;


        #region Zoom_Funktionen


        /// <summary>
        /// WertePaarHinzufügen reads element 0 for the decimal-point position and the unit of the
        /// pressure readout, so the array must hold at least one entry while the tracheostoma GUI
        /// is active.
        /// </summary>
        private GDUSBBackgroundWorker.clGDUSBEinlesen[] privArrGDUSB1000;

        #endregion
        #region GDUSB1000-Verwaltung
        private bool privbLiveAnzeige;
        private bool privbMausCrossHairWirdBerechnet;
        private bool privbTextObjDragAndDrop;
        private TextObj privtoTextObjDragAndDrop;
        #endregion
        private bool privbHZoom = false;
        private bool privbVZoom = false;
        private bool privbMouseWheelZoom;


        private List<wpfModulGroßAnzeige> ModulGrossAnzeigen;


        private Thread privthLadeDaten;
        private bool privbArbeiteAktionAb;
        private System.Timers.Timer privtmrNachZoomAktion;

        //Tracheostoma suspend open / resume
        private TracheostomaStates.eStates privTracheostomaState = TracheostomaStates.eStates.NotAvailable;
        private ulong privui64NormalBreathingStart = 0,
        privui64ForcedBreathingStart = 0,
        privui64SwallowingStart = 0,
        privui64NormalBreathingStopp = 0,
        privui64ForcedBreathingStopp = 0,
        privui64SwallowingStopp = 0;

        #endregion
        private System.Timers.Timer tmrAutoStart = null;
        private int i32State = 0;


        #region resume program after standyby
        Thread thShowActivity;



        #region istaktivobject;
        private bool privbWeiterSchaltenMöglich = true;
        #endregion
        #endregion

        /// <summary>
        /// Maps a curve index to a line colour: indices 0 to 5 each get their own colour, and
        /// anything else, negative values included, gets Gray. For example, a seventh device (index
        /// 6) is drawn gray.
        /// </summary>
        private static System.Drawing.Color NächsteFarbe(int i32Index)
        {
            // Every case, including default, overwrites this start value, so Black is never
            // returned.
            System.Drawing.Color retFarbe = System.Drawing.Color.Black;

            switch (i32Index)
            {
                case 0:
                    retFarbe = System.Drawing.Color.Blue;
                    break;
                case 1:
                    retFarbe = System.Drawing.Color.YellowGreen;
                    break;
                case 2:
                    retFarbe = System.Drawing.Color.Red;
                    break;
                case 3:
                    retFarbe = System.Drawing.Color.DarkBlue;
                    break;
                case 4:
                    retFarbe = System.Drawing.Color.DarkGreen;
                    break;
                case 5:
                    retFarbe = System.Drawing.Color.DarkRed;
                    break;
                default:
                    retFarbe = System.Drawing.Color.Gray;
                    break;
            }
            return retFarbe;
        }

        /// <summary>
        /// Diese Routine erstellt automatisch eine neue Wertereihe für ein Gerät
        /// </summary>
        /// <param name="in_EASYBusSerienNummer"></param>
        /// <param name="in_dblMin"></param>
        /// <param name="in_dblMax"></param>
        private void NeueWerteSerieHinzufügen(UInt32 inui32EASYBusSerienNummer, DateTime indtStartZeit, double indblMinAnzeigeWert, double indblMaxAnzeigeWert)
        {
            // Adds an empty curve for one device; the values arrive later through
            // WertePaarHinzufügen. The start time and display range parameters do not take part in
            // building the curve.
            try
            {

                // The curve key is "<last save directory>\<serial number as string>.db3".
                // WertePaarHinzufügen builds the same string to look the curve up, so the two
                // expressions must stay identical or measurements will find no curve.
                string str_DateiName = $"{USBMehrfachAusleseSoftware.Properties.Settings.Default.settingLetztesSpeicherVerzeichnis}\\{ManagedEASYBus.EASYBusSerienNummern.clEASYBusSerienNummern.SerienNummerAlsString(inui32EASYBusSerienNummer)}.db3";

                // The count is read before the curve is added. The first device gets index 0
                // (Blue), and the third gets index 2 (Red).
                System.Drawing.Color Farbe = MainWindow.NächsteFarbe(zcChart.GraphPane.CurveList.Count);
                
                // PointPairList implements IPointListEdit, which is the type WertePaarHinzufügen
                // requires before it appends values.
                PointPairList list1 = new PointPairList();



                // AddCurve first uses the path as the label. The Name is then set to the path for
                // lookup, and the label is replaced by the plain serial number that the legend
                // shows.
                LineItem Kurve = zcChart.GraphPane.AddCurve(str_DateiName, list1, Farbe, ZedGraph.SymbolType.None);
                Kurve.Name = str_DateiName;
                Kurve.Label.Text = ManagedEASYBus.EASYBusSerienNummern.clEASYBusSerienNummern.SerienNummerAlsString(inui32EASYBusSerienNummer);

                
                LegendenErneuern("Sensorliste");
            }
            catch (Exception e)
            {
                // Any exception is reported through ExceptionInfo with the current stack trace and
                // not rethrown, so the caller carries on without the curve.
                var st = new StackTrace(true);
                ExceptionInfo(st, e, true);
            }
        }

        /// <summary>
        /// Diesr Routine schliesst eine Wertereihe ab 
        /// </summary>
        /// <param name="in_EASYBusSerienNummer"></param>
        /// <param name="in_TimeStart"></param>
        /// <param name="in_TimeStopp"></param>
        /// <param name="in_dblMin"></param>
        /// <param name="in_dblMittelwert"></param>
        /// <param name="in_dblMax"></param>
        private void WerteSerieAbschliessen(UInt32 inui32EASYBusSerienNummer, DateTime indtStartZeit, DateTime indtStoppZeit, double indblMinWert, double indblMittelWert, double indblMaxWert)
        {
        }


        /// <summary>
        /// Diese Routine schickt immer 3 Werte, min/max/av in den Graph.
        /// Aktuell sind alle auf der selben Farbe und man kann nicht genau sehen wieso der Wert so springt.
        /// 
        /// Ich schlage vor, der Mittelwert ist schwarz, der Minimalwert rot und der Maximalwert blau.
        /// </summary>
        /// <param name="inui32EASYBusSerienNummer"></param>
        /// <param name="indtZeit"></param>
        /// <param name="indblMesswert"></param>
        /// <param name="indblMinWert"></param>
        /// <param name="indblMaxWert"></param>
        /// <param name="inERRCode"></param>
        /// <param name="indblERRCode"></param>
        private void WertePaarHinzufügen(UInt32 inui32EASYBusSerienNummer, DateTime indtZeit, double indblMesswert, double indblMinWert, double indblMaxWert, ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inEASYBusFehlerCode, double indblErweiterterFehlerCode)
        {
            // Appends one measurement, optionally with its min and max, to the device's curve. It
            // rejects out-of-order times and keeps the point list bounded.
            try
            {

                // This runs before the curve lookup and the error check, so period detection also
                // receives values that arrive with an error code or for devices without a curve.
                if (privbTracheostomaGUI)
                {
                    // The detector is created and initialised lazily, only once, on the first
                    // value.
                    if (privAtemperiodeErmitteln == null)
                    {
                        privAtemperiodeErmitteln = new clAtemperiodeErmitteln();
                        privAtemperiodeErmitteln.Init();

                    }

                    privAtemperiodeErmitteln.NeuerWerteIndex(indblMesswert, indtZeit);
                }
                


                // Same key expression as in NeueWerteSerieHinzufügen; if no curve carries this
                // name, the measurement is dropped without notice.
                string str_DateiName = $"{USBMehrfachAusleseSoftware.Properties.Settings.Default.settingLetztesSpeicherVerzeichnis}\\{ManagedEASYBus.EASYBusSerienNummern.clEASYBusSerienNummern.SerienNummerAlsString(inui32EASYBusSerienNummer)}.db3";

                // With no curves at all, nothing is drawn. The trimming below is also skipped in
                // that case.
                if (zcChart.GraphPane.CurveList.Count > 0)
                {
                    //aus der Linie fügen wir die Daten hinzu in Abhängigkeit von der Messkurve:
                    //die Messkurve enthält die Daten:
                    if (zcChart.GraphPane.CurveList[str_DateiName] is LineItem myCurve)
                    {
                        //die IPointList gibt an in welcher Form die Daten strukturiert sind.
                        //PointPairList verwendet man für unsere _vielen_ Daten.
                        if (myCurve.Points is IPointListEdit list)
                        {
                            //wenn noch nie ein Wert eingetragen wurde, oder der Letze Wert vor der Aktuellen Zeit eingetragen wurde.
                            bool bErlaubeEintrag = true;
                            // X values are OLE automation dates, in days. A time strictly earlier
                            // than the last stored X is rejected, while an equal time is accepted.
                            // For example, with last X 45000.50, a value at 45000.40 is skipped.
                            if(0<list.Count && list[list.Count-1].X > indtZeit.ToOADate())
                            {
                                bErlaubeEintrag = false;
                            }


                            #region Ausgabe

                            // Only an accepted value changes the list or the readout; the trimming
                            // loop below runs either way.
                            if (bErlaubeEintrag)
                            {
                                // den "Error" einmalig bei der Ausgabe abchecken
                                privbWerteHinzugefuegt = true; // nie wieder false
                                ManagedEASYBus.EASYBusFehlerMeldungen.SprachAusgabe.Text(inEASYBusFehlerCode, indblErweiterterFehlerCode);

                                // On any device error the Y value is NaN, so no number from the
                                // error sample reaches the curve.
                                if (inEASYBusFehlerCode != ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER)
                                {
                                //Test eingefügt um die Fehlermeldung "Aufzeichnung beendet" abzufangen,
                                //denn sonst wird ein unendliches Signal im Diagramm sichtbar.
                                list.Add(indtZeit.ToOADate(), double.NaN);
                                    if (inEASYBusFehlerCode == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_ROSEN_AUFZEICHNUNG_BEENDET)
                                    {
                                        
                                        if ((double)ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.AufzeichnungBeendet == indblErweiterterFehlerCode || 32755 == indblErweiterterFehlerCode)
                                        {
                                            string strFehler = ManagedEASYBus.Properties.Resources.AufzeichnungBeendet;
                                        }
                                    }
                                    // The NaN point just added keeps the error code and the
                                    // extended code in its Tag, so the reason for the missing
                                    // value stays attached to that point.
                                    list[list.Count - 1].Tag = new object[] { inEASYBusFehlerCode, indblErweiterterFehlerCode };
                                }
                                else
                                {
                                    double proz1, proz2;
                                    // proz1 is how far the measured value lies above the minimum,
                                    // in percent. For example, Mess 10.5 with Min 10 gives
                                    // 100*(1.05-1) = 5, so the minimum is plotted. A Min of 0
                                    // gives an infinite ratio and is plotted, while 0/0 gives NaN,
                                    // which fails the comparison.
                                    proz1 = 100d * (Math.Abs((indblMesswert / indblMinWert)) - 1d);
                                    //hier der Test, ist ein echtes Minimum/Maximum
                                    if (proz1 >= 5d) list.Add(indtZeit.ToOADate(), indblMinWert);

                                    // Same test for the maximum: Max 11 with Mess 10 gives 10,
                                    // which is at least 5, so the maximum is plotted. Min, max and
                                    // measured value then share one X, which draws a vertical
                                    // spike, and the measured value ends up last.
                                    proz2 = 100d * (Math.Abs((indblMaxWert / indblMesswert)) - 1d);
                                    if (proz2 >= 5d) list.Add(indtZeit.ToOADate(), indblMaxWert);

                                    // The measured value is added last, so its X is the one the
                                    // time check compares against on the next call.
                                    list.Add(indtZeit.ToOADate(), indblMesswert);
                                }
                                // hier tragen wir jetzt auch den aktuellen Druck, für die "Sehr große Darstellung"
                                // und für die Tracheostoma-Anzeige ein.
                                if (privbTracheostomaGUI && ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER == inEASYBusFehlerCode)
                                {

                                    // The decimal-point position comes from device 0's
                                    // display-range minimum, whatever serial number this value
                                    // belongs to.
                                    int ganzzahl;
                                    privArrGDUSB1000[0].GDUSB1000Abstrahierung.AnzeigeBereichMin.DezimalPunktPosition(out ganzzahl);

                                // Formats the value with that number of decimals and appends
                                // device 0's unit for the large readout.
                                lsAktuellerDruckwert.Content = $"{ManagedEASYBus.EASYBusHilfsFunktionen.FloatAlsTextGenerieren(indblMesswert, ganzzahl)} {privArrGDUSB1000[0].GDUSB1000Abstrahierung.AnzeigeBereichEinheit}";
                                }
                            }
                            //wir entfernen auch die alten werte
                            int anz = 0;
                            // Removes at most 11 of the oldest points per call, so one call takes
                            // a list of 2020 down to 2009. A long overshoot shrinks over several
                            // calls.
                            while (list.Count > 2000)
                            {
                                list.RemoveAt(0);
                                anz += 1;
                                if (10 < anz) break;
                            }


                            #endregion
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported with the stack trace and not rethrown, so one faulty
                // sample does not stop the caller's feed.
                var st = new StackTrace(true);
                ExceptionInfo(st, e, true);
            }
        }
        #region Legenden-Beschriftung
        public void LegendenErneuern(String in_str_Überschrift)
        {
        }
        #endregion
        #region Zoomen

        /// <summary>
        /// Um aus dem Zoommodus wieder heraus zu kommen.
        /// </summary>
        private void ZoomAktivieren(Boolean inbTrueOrFalse)
        {
            // Switching zoom off also resets the zoom level through ZoomStufeÄndern(0); switching
            // it on only sets the flag.
            priv_b_ZoomAktiv = inbTrueOrFalse;

            if (false == inbTrueOrFalse)
            {
                priv_b_ZoomAktiv = false;

                ZoomStufeÄndern(0);
            }
            else
            {
                priv_b_ZoomAktiv = true;
            }

            // Both zoom buttons follow the flag, so they are clickable only while a zoom is
            // active.
            privbtnZoomRückgängig.IsEnabled = priv_b_ZoomAktiv;
            privbtnZoomZurück.IsEnabled = priv_b_ZoomAktiv;
        }



        #endregion

        ////////////////////////
        /////// Datenquelle ///-- sys
        ///////////////////////
        #region Zaubertrick
        //--------------------------------------------------
        private void priv_Chart_FormatNumber(object sender, System.Windows.Forms.DataVisualization.Charting.FormatNumberEventArgs e)
        {
            // Only DateTime axis values are reformatted; all other numbers keep the chart's
            // default text.
            if ((System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime == e.ValueType))
            {
                // FromOADate returns a DateTime of Kind Unspecified, which ToLocalTime treats as
                // UTC, so the label is shifted by the local offset. The \r\n puts the date and the
                // time on two lines.
                e.LocalizedValue = DateTime.FromOADate(e.Value).ToLocalTime().ToString("yyyy-MM-dd\r\nHH:mm:ss.fff");
            }
        }
        #endregion
        //--------------------------------------------------
        private void priv_Chart_CustomizeLegend(object sender, System.Windows.Forms.DataVisualization.Charting.CustomizeLegendEventArgs e)
        {
            // Delete items which are unwanted. Derive this from series names:
            // ...from desire: PointWaveForm_C1Data001   (series name for seriesare as followed: SERIENNUMMER)
            for (Int32 i = e.LegendItems.Count - 1; i >= 0; i--)
            {
                // Remove(8) keeps the first eight characters of the series name, and only items
                // whose prefix contains the fixed marker stay in the legend. The loop runs
                // backwards so that removing an item does not skip the next one.
                if (!e.LegendItems[i].SeriesName.Remove(8).Contains("g9ud1xd"))
                {
                    e.LegendItems.Remove(e.LegendItems[i]);
                }
            }
        }


        /// <summary>
        /// Diese Funktion fängt auch die Sync-Messages ab!
        /// </summary>
        private void priv_Chart_AxisViewChanged(object sender, System.Windows.Forms.DataVisualization.Charting.ViewEventArgs e)
        {

        }

        #region CPU-Last in ProgressBar Controlanzeigen
        /// <summary>
        /// Hier werden .Net-Performance-Counter zur Anzeige der aktuellen CPU-Last verwendet
        /// </summary>
        private void InitialisiereCPULastÜberwachung()
        {
            // Starts at 100 so that the first real sample always differs from it and is shown on
            // the progress bar.
            dblCPULast = 100.0;


            /// Performance Counter die zum Zeitpunkt der Registrierunsvergabe verfügbar 
            /// sind werden ausgeben.
            /// se "perfmon.exe" für Performance Counter sind, ansonsten wirft der Aufruf eine
            /// Ausnahme
            /// Was für Counter verfügbar sind, zeigt "abrufbare Leistungsindikatoren"
            ///aus: http://support.microsoft.com/kb/300956/de

            pfcCPULastÜberwachung = new PerformanceCounter();

            //Kategoriename der Kategorie, für die Möglichkeiten von Perfmon abzurufen
            //Objekt, mit dem ein Leistungsindikator verwaltet wird
            //geben Sie für den Leistungsindikatornamen "% Processor Time" ein.
            pfcCPULastÜberwachung.CategoryName = "Processor";
            
            //den genauen Leistungsindikator
            pfcCPULastÜberwachung.CounterName = "% Processor Time";

            //Instanzen – In Fällen, in denen eine Kategorie über mehrere Instanzen verfügt.
            //geben Sie für den Instanznamen _Total ein.
            pfcCPULastÜberwachung.InstanceName = "_Total";

            //NextValue erfasst einen Messwert mithilfe des Leistungsindikators.
            //Es wird ein Leistungsindikatormesswert ermittelt, wobei nicht disponiert wird
            //(dies wäre aber nötig um im ms-Bereich einen Schritt zu zaubern).
            pfcCPULastÜberwachung.NextValue();            
                      

            
            //Es können eine Reihe von Zeitgeber verwendet werden ohne, 
            //dass sich diese gegenseitig beeinflussen. Wichtig ist zu
            //beachten, dass der 'Zeitgeber' keine Garantie über eine
            //gleichbleibende Zeitfrequenz gibt!
            tmrCPULastÜberwachung = new System.Timers.Timer();

            // !!! CPU Last wird durch öfteren Aufrufe n!!! erhöht
            // Intervall auf 1500 ms setzen um dagegen zu wirken.
            tmrCPULastÜberwachung.Interval = 1500;


            //Wird ausgelöst wenn das Intervall abgelaufen ist
            tmrCPULastÜberwachung.Elapsed +=
                new System.Timers.ElapsedEventHandler(tmrCPULastÜberwachung_Elapsed);


            // The NextValue call above primes the counter: a rate counter's first sample returns
            // 0, so from here on each timer tick reads the load over the last interval. Elapsed
            // runs on a thread-pool thread, not on the UI thread.
            tmrCPULastÜberwachung.Start();
        }


        /// <summary>
        /// Ereignisbehandlung von tmrCPULastÜberwachung (System.Timers.Timer) 
        /// CPU Last wird von Elapsed ausgelöst (in Zeitintervallen)
        /// </summary>
        private void tmrCPULastÜberwachung_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {

            // Does nothing until InitialisiereCPULastÜberwachung has created the counter.
            if (pfcCPULastÜberwachung != null)
            {
                //defensiv gegen hängende Verbindung/Ressourcentechnisches Manager vergegenwärtigen,
                if (psi32UpdateTimer < 3)
                {
                    // Each increment is matched by exactly one decrement: either in the else
                    // branch, or in the finally of the queued UI action. This way no more than
                    // about three updates queue up when the UI thread is slow.
                    Interlocked.Increment(ref psi32UpdateTimer);   // Timer-Threads und UI-Thread zählen gleichzeitig
                    //Nimmt einen Messwert des Wertes, den diese Instanz darstellt, an
                    Double dblVal = pfcCPULastÜberwachung.NextValue();


                    //aktuellen Wert mit dem alten vergleichen, ob er verändert wurde
                    if (dblCPULast != dblVal)
                    {
                        // The queued action reads this field when it runs, not a copy taken now,
                        // so it shows the newest value even if later ticks have changed it.
                        dblCPULast = dblVal;

                        // The progress bar belongs to the UI thread, so the update is queued with
                        // BeginInvoke instead of being set from the timer thread.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // The cast to short truncates, so 37.8 becomes 37. Only values
                                // from 0 to 100 are written, and only when they differ from what
                                // the bar already shows.
                                if ((100 >= (short)dblCPULast && 0 <= (short)dblCPULast) && ((short)dblCPULast != (short)pbCPULast.Value))
                                {
                                    pbCPULast.Value = (short)dblCPULast;
                                }
                            }
                            catch (Exception ex)
                            {
                                var st = new StackTrace(true);
                                ExceptionInfo(st, ex, true);
                            }
                            finally
                            {
                                // Runs whether the update succeeded or threw, so the counter
                                // always goes down again.
                                Interlocked.Decrement(ref psi32UpdateTimer);
                            }
                        }));
                    }
                    else
                    {
                        // An unchanged reading queues no work, so the counter is released at once.
                        Interlocked.Decrement(ref psi32UpdateTimer);
                    }
                }
            }
        }
        
        #endregion


        #region Reagiert auf die SpracheÄndern() Message
        /// <summary>
        /// speichert die gewählte Sprache in den Einstellungen,
        /// und wird zudem im Tab "Sprache" aufgerufen und überschriebt
        /// ggf. die Einstellungen mit der gewählten Sprache
        /// </summary>
        public void SpracheÄndern()
        {
            //20151105: mit dem BeginInvoke lassen wir dies aus dem BackgroundWorker-Tread ausführen.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // All relabelling runs later on the UI thread, so SpracheÄndern returns before any
                // text has changed.
                try
                {


                    //ADDED 14042014: die Button in der ToolBar (toolBar1) verwenden wir für die Sprachauswahl
                    foreach (var element in toolBar1.Items)
                    {
                        // The exact type comparison skips classes derived from Button; only plain
                        // toolbar buttons are relabelled.
                        if (element.GetType() == typeof(System.Windows.Controls.Button))
                        {
                            System.Windows.Controls.Button be = element as System.Windows.Controls.Button;

                            // Only buttons whose content is a StackPanel hold the TextBlock to
                            // rewrite.
                            if (typeof(System.Windows.Controls.StackPanel) == be.Content.GetType())
                            {
                                StackPanel sp = be.Content as StackPanel;

                                foreach (System.Windows.UIElement ui in sp.Children)
                                {
                                    if (ui.GetType() == typeof(System.Windows.Controls.TextBlock))
                                    {
                                        TextBlock tb1 = ui as System.Windows.Controls.TextBlock;

                                        // Buttons are identified by comparing Name with the
                                        // fields, so each XAML button needs a unique Name that
                                        // matches its field.
                                        if (be.Name == privbtnSucheVorhandeneGDUSB.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            // Replacing each space with a line break puts every
                                            // word of the resource text on its own line inside the
                                            // narrow toolbar button.
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.SucheStarten.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnStarteGDUSBAufzeichnung.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungStarten.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnLadeVergangeneGDUSBAufzeichnung.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.DatenLaden.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnAnsichtExportieren.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.AnsichtExport.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnZoomRückgängig.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.ZoomRückgängig.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnZoomZurück.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.ZoomZurück.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnAufzeichnungBeenden.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungBeenden.Replace(" ", "\r\n"));
                                        }
                                        else if (be.Name == privbtnInfo.Name)
                                        {
                                            tb1.Inlines.Clear();
                                            tb1.Inlines.Add(USBMehrfachAusleseSoftware.Properties.Resources.SystemInfo.Replace(" ", "\r\n"));
                                        }
                                    }
                                }
                                //let's see whats in the listview and update the UserControl
                                if (null != tvVerfuegbareGDUSBs && 0 < tvVerfuegbareGDUSBs.Items.Count && (true == tvVerfuegbareGDUSBs.HasItems))
                            {
                                // This block sits inside the per-button loop, so the device list
                                // is relabelled once for each toolbar button with StackPanel
                                // content.
                                foreach (var item in tvVerfuegbareGDUSBs.Items)
                                {
                                    if (item.GetType() == typeof(GDUSB1000UC.GDUSB1000UserControl))
                                    {
                                        GDUSB1000UC.GDUSB1000UserControl ucGDUSB1000 = (GDUSB1000UC.GDUSB1000UserControl)item;

                                        // Each device user control relabels its own elements;
                                        // other items in the list are skipped.
                                        ucGDUSB1000.SpracheÄndern();
                                    }
                                }
                            }

                            }
                        }
                    }

                    //21032014 Tab-Beschriftung eingefügt
                    tIGDUSB1000Einstellungen.Header = USBMehrfachAusleseSoftware.Properties.Resources.Geräte;
                    // Tab headers come from the current resource culture, like the labels below.
                    tIGDUSB1000EchtzeitDiagramm.Header = USBMehrfachAusleseSoftware.Properties.Resources.Diagramm;


                    //14042014
                    lsGeburtsdatum.Content = USBMehrfachAusleseSoftware.Properties.Resources.Geburtsdatum;
                    // Patient-data labels get their captions from the application's resources,
                    // while the offset label just below takes its text from the ManagedEASYBus
                    // resources.
                    lsNachname.Content = USBMehrfachAusleseSoftware.Properties.Resources.Nachname;
                    lsVorname.Content = USBMehrfachAusleseSoftware.Properties.Resources.Vorname;

                    lOffsetCorrection.Content = ManagedEASYBus.Properties.Resources.OffsetKorrektur;


                    //14042014 
                    lsPeriodenInformation.Content = USBMehrfachAusleseSoftware.Properties.Resources.ErkannteAtemperioden;




                    // The status text is cleared only while it is visible.
                    if (null != lStatus && Visibility.Visible == lStatus.Visibility)
                    {
                        lStatus.Content = "";
                    }

                    if (null != zcChart)
                    {
                        if(null != zcChart.GraphPane.YAxis.Tag)
                        {
                            // The Y axis Tag holds the unit enum, so the title can be rebuilt in
                            // the new language. A null Tag leaves the title as it is.
                            zcChart.GraphPane.YAxis.Title.Text = ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.Texte( (ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten)zcChart.GraphPane.YAxis.Tag);
                            
                        }
                        if (null != zcChart.GraphPane.XAxis.Tag)
                        {
                            // The X axis Tag holds the measurement-type enum and is translated the
                            // same way.
                            zcChart.GraphPane.XAxis.Title.Text = ManagedEASYBus.EASYBusMessArten.SprachAusgabe.Texte((ManagedEASYBus.EASYBusMessArten.eEASYBusMessArten)zcChart.GraphPane.XAxis.Tag);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors while relabelling are reported and not rethrown, so a missing control
                    // does not stop the caller.
                    var st = new StackTrace(true);
                    ExceptionInfo(st, e, true);
                }
            }));
        }
        #endregion


        /// <summary>
        /// Ist im Geätewechsler notwendig
        /// </summary>
        public void WerksDatenWiederherstellen()
        {
            // Sends stored values back to the device over a serial port. The steps must follow the
            // file's line order, and the first error reply stops the whole run.
            clEASYBusDatenPaket packToSend = new clEASYBusDatenPaket();
            clEASYBusDatenPaket packReceived = new clEASYBusDatenPaket();

            //needed members
            int i32Ordinal = 0;
            double dblDataValue = 0d;


            // Serial interface 1 at 4800 baud. The port is opened once here and closed in finally,
            // whatever happens.
            clEASYBusKommunikation ComPort = new ManagedEASYBus.clEASYBusKommunikation();

            ComPort.BaudRate(4800);
            ComPort.InitialisiereSerielleSchnittstelle(1);
            ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen errorRes = ComPort.PortOeffnen();

            // Antwort des Geräts prüfen: ein Fehler bricht ab und wird gemeldet, statt von der nächsten Antwort überschrieben zu werden
            ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen AntwortPrüfen(ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen ineFehler)
            {
                // Any code other than FEHLER_KEIN_FEHLER throws. Control then jumps to the catch
                // below, which reports it, and finally closes the port, so no later packet is sent
                // after an error reply.
                if (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER != ineFehler)
                {
                    throw new Exception(string.Format("Werksdaten nicht vollständig wiederhergestellt, das Gerät meldet: {0}", ineFehler));
                }
                return ineFehler;
            }

            // The body runs only if the port opened without error and reports itself open.
            // Otherwise the method only closes the port.
            try
            {
                //send initialising commands
                if (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER == errorRes && true == ComPort.ComPortIstGeoeffnet())
                {
                    string str = "";


                    int pass = 0;

                    // The first unlock key is tried first. The second key is tried only if the
                    // device answers with FEHLER_ROSEN_SCHLÜSSEL_UNGÜLTIG; any other error skips
                    // the import.
                    pass = unchecked((int)0xA0900000);
                    errorRes = ComPort.InterneProgrammierungFreigeben(pass, 0xFFFFFFFD);

                    if (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_ROSEN_SCHLÜSSEL_UNGÜLTIG == errorRes)
                    {
                        pass = unchecked((int)0xA0900017);
                        errorRes = ComPort.InterneProgrammierungFreigeben(pass, 0xFFFFFFFD);
                    }







                    // Without a successful unlock, nothing is read from the file.
                    if (ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER == errorRes)
                    {

                        //import from file

                        using (StreamReader stream = new StreamReader("C:\\GMUD MP Daten\\A09 00017.dat"))
                    {
                            //daten auslesen

                            string rdline = "";

                            // The first two lines have the form "ordinal;value", and the value is
                            // parsed with invariant culture, so it must use '.' as the decimal
                            // point. They go to address 253 as commands 4032 and 4033. A full run
                            // reads 2 + up to 22 + up to 9 + 4 = 37 lines.
                            rdline = stream.ReadLine().Replace("\r\n", "");
                            string[] values = rdline.Split(';');
                            i32Ordinal = Convert.ToInt32(values[0]);
                            dblDataValue = Convert.ToDouble(values[1], NumberFormatInfo.InvariantInfo);

                            // The packet object is filled again before every send, and the reply
                            // is read straight after, so each command is confirmed before the next
                            // line is read.
                            packToSend.EASYBusDatenPaket(253, (eEASYBusBefehl)(4032), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());



                            rdline = stream.ReadLine().Replace("\r\n", "");
                            values = rdline.Split(';');
                            i32Ordinal = Convert.ToInt32(values[0]);
                            dblDataValue = Convert.ToDouble(values[1], NumberFormatInfo.InvariantInfo);

                            packToSend.EASYBusDatenPaket(253, (eEASYBusBefehl)(4033), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());


                            // Up to 22 lines, i from 8 to 29, in the form "a;b": 256+a is sent as
                            // the value and b as the ordinal with command 4095 to address 253. For
                            // example, "3;17" sends 259 with ordinal 17.
                            for (int i = 8; i < 30; i++)
                            {
                                    if (!stream.EndOfStream)
                                    {

                                        rdline = stream.ReadLine().Replace("\r\n", "");
                                        values = rdline.Split(';');
                                        dblDataValue = 256 + Convert.ToInt32(values[0]);
                                        i32Ordinal = Convert.ToInt32(values[1]);
                                        packToSend.EASYBusDatenPaket(253, (eEASYBusBefehl)(4095), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                                        ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                                        packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                                   errorRes = AntwortPrüfen(packReceived.FehlerCode());
                                        // Each reply is appended to str as "i;integer value"
                                        // followed by a line break.
                                        str = str + string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}\r\n", (int)packReceived.FehlerCode(), i, (short)packReceived.IntegerWert());

                                    }

                            }



                            // Two fixed 4095 commands follow the loop: value 260 with ordinal 0,
                            // then value 510 with ordinal 253, both to address 253.
                            dblDataValue = 260d;
                            i32Ordinal = 0;
                            packToSend.EASYBusDatenPaket(253, (eEASYBusBefehl)(4095), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());



                            dblDataValue = 510d;
                            i32Ordinal = 253;
                            packToSend.EASYBusDatenPaket(253, (eEASYBusBefehl)(4095), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());


                            // Up to 9 lines, i from 0 to 8, with the same "a;b" to 256+a mapping,
                            // sent to address 1 as EASYBusHEXSeriennummerLesen. Here the replies
                            // are appended without a line break.
                            for (int i = 0; i <= 8; i++)
                            {
                                    if (!stream.EndOfStream)
                                    {

                                        rdline = stream.ReadLine().Replace("\r\n", "");
                                        values = rdline.Split(';');
                                        dblDataValue = 256 + Convert.ToInt32(values[0]);
                                        i32Ordinal = Convert.ToInt32(values[1]);
                                        packToSend.EASYBusDatenPaket(1, eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                                        ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                                        packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                                   errorRes = AntwortPrüfen(packReceived.FehlerCode());
                                        str = str + string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)packReceived.FehlerCode(), i, (short)packReceived.IntegerWert());

                                    }

                            }




                            // The last four lines switch back to "ordinal;value", column order
                            // reversed compared with the loops. They go to address 1 as commands
                            // 4032, 4033, 3970 and 3971.
                            rdline = stream.ReadLine().Replace("\r\n", "");
                            values = rdline.Split(';');
                            i32Ordinal = Convert.ToInt32(values[0]);
                            dblDataValue = Convert.ToDouble(values[1], NumberFormatInfo.InvariantInfo);

                            // Same commands 4032 and 4033 as the first two lines, but now to
                            // address 1 instead of 253.
                            packToSend.EASYBusDatenPaket(1, (eEASYBusBefehl)(4032), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());


         


                            rdline = stream.ReadLine().Replace("\r\n", "");
                            values = rdline.Split(';');
                            i32Ordinal = Convert.ToInt32(values[0]);
                            dblDataValue = Convert.ToDouble(values[1], NumberFormatInfo.InvariantInfo);

                            packToSend.EASYBusDatenPaket(1, (eEASYBusBefehl)(4033), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());

                           


                            rdline = stream.ReadLine().Replace("\r\n", "");
                            values = rdline.Split(';');
                            i32Ordinal = Convert.ToInt32(values[0]);
                            dblDataValue = Convert.ToDouble(values[1], NumberFormatInfo.InvariantInfo);

                            // Command 3970 for address 1 with the third of the four closing lines.
                            packToSend.EASYBusDatenPaket(1, (eEASYBusBefehl)(3970), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());

                            




                            rdline = stream.ReadLine().Replace("\r\n", "");
                            values = rdline.Split(';');
                            i32Ordinal = Convert.ToInt32(values[0]);
                            dblDataValue = Convert.ToDouble(values[1], NumberFormatInfo.InvariantInfo);

                            // Command 3971 with the last line; this is the final packet of a
                            // complete run.
                            packToSend.EASYBusDatenPaket(1, (eEASYBusBefehl)(3971), dblDataValue, i32Ordinal, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.Sendepegel_EASY_BUS);
                            ComPort.SendeDatenPaketUeberSchnittstelle(ref packToSend);
                            packReceived = ComPort.HoleDatenPaketVonSchnittstelle(ref packToSend);

                            errorRes = AntwortPrüfen(packReceived.FehlerCode());
                        }

                    }
                    // Normal close after a full run or a failed unlock; finally closes the port
                    // again in every case.
                    errorRes = ComPort.PortSchliessen();



                }



            }
            catch (Exception exc)
            {
                // Errors are reported with the stack trace and not rethrown, so the caller cannot
                // tell a completed restore from an aborted one.
                var st = new StackTrace(true);
                ExceptionInfo(st, exc, true);
            }
            finally
            {
                // auch wenn die Datei fehlt oder zu kurz ist, eine Zeile nicht lesbar ist oder das Gerät einen Fehler meldet
                ComPort.PortSchliessen();
            }

        }
    }
}
