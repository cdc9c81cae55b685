/*
 * Handles mouse presses and releases on the ZedGraph chart in the main window. A press hit-tests
 * the chart, and the button and the object found decide what happens: edit a curve's name and
 * colour, rescale the Y axis, edit or delete a comment label, annotate a curve point, or start
 * dragging a label. A release stores the dragged label's position. A curve's Name serves as the
 * path of its SQLite measurement file. Each label carries its links in tags: the TextObj's Tag is
 * its ArrowObj, the arrow's Tag is the labelled PointPair, and the label's Link.Tag is the
 * LineItem. Both handlers share privbArbeiteAktionAb as a busy flag, and the press handler arms
 * the drag fields that the release handler consumes and clears.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using System.IO.Ports;
using System.Globalization;
using System.Data.SQLite;

using ZedGraph;

namespace USBMehrfachAusleseSoftware
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns true when it acted, which tells ZedGraph that the event is handled and its own
        /// default mouse actions are skipped. The body runs only while privbArbeiteAktionAb is
        /// clear; otherwise it returns false at once. While privbLiveAnzeige is set, only the
        /// right-click curve settings and the axis scaling can be reached.
        /// </summary>
        private bool zcChart_MouseDownEvent(ZedGraphControl sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stays false when nothing was hit, the button has no action, or a dialog was
            // cancelled. For the left-click annotation it becomes true once the point index is
            // valid, even if the choice dialog is then cancelled.
            bool retVal = false;

            if (!this.privbArbeiteAktionAb)
            {
                try
                {
                    // The flag is set and the handler detached before any dialog opens. ShowDialog
                    // runs a nested message loop, so without this a second press could re-enter.
                    // The finally block undoes both steps.
                    this.privbArbeiteAktionAb = true;
                    this.zcChart.MouseDownEvent -= new ZedGraphControl.ZedMouseEventHandler(zcChart_MouseDownEvent);

                    object objGefunden;
                    int index;
                    bool liegtAufGraphObjekt;
                    using (System.Drawing.Graphics grDiagramm = this.zcChart.CreateGraphics())
                    {
                        // objGefunden receives the hit object and, for a curve, index receives the
                        // nearest point in its Points list. The Graphics from CreateGraphics
                        // serves only this call and is disposed right after it.
                        liegtAufGraphObjekt = this.zcChart.GraphPane.FindNearestObject(new System.Drawing.PointF(e.X, e.Y), grDiagramm, out objGefunden, out index);
                    }

                    // open de kurvenkonfiguration des aktuell betroffenen wertepaars
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        // Every branch below compares exact runtime types, so subclasses of
                        // LineItem, YAxis or TextObj fall through without any action.
                        if (liegtAufGraphObjekt)
                        {

                            // Right click on a curve: the dialog is seeded with the curve's
                            // clKurvenWerte, its current legend text and its colour.
                            if (typeof(LineItem) == objGefunden.GetType())
                            {
                                LineItem li = (LineItem)objGefunden;

                                // der Tag muss vom Typ MainWindow.clKurvenWerte sein
                                clKurvenWerte clWerte = null;
                                // Only a Tag whose exact type is clKurvenWerte is passed on. Any
                                // other Tag, or none, hands the dialog null.
                                if (null != li.Tag && typeof(MainWindow.clKurvenWerte) == li.Tag.GetType()) clWerte = li.Tag as MainWindow.clKurvenWerte;

                                wpfKurvenEinstellungÄndern dlgKurveneinstellungÄndern = new wpfKurvenEinstellungÄndern(clWerte);
                                dlgKurveneinstellungÄndern.KurvenBezeichnung = li.Label.Text;
                                dlgKurveneinstellungÄndern.KurvenFarbe = li.Color;
                                dlgKurveneinstellungÄndern.Owner = this;
                                dlgKurveneinstellungÄndern.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                                // ShowDialog returns bool?. Only an explicit true counts as
                                // confirmation; false or null leave the curve unchanged.
                                bool? result = dlgKurveneinstellungÄndern.ShowDialog();
                                if (null != result && true == result.Value)
                                {
                                    bool res = true;

                                    // The curve's Name holds the path of its .db3 measurement
                                    // file, and the settings live in a sibling file with the .se3
                                    // extension. For example, run1.db3 is checked as run1.se3. If
                                    // that file does not exist, the write is skipped and res stays
                                    // true, so the change is applied to the chart only.
                                    if (File.Exists(li.Name.Replace(".db3", ".se3")))
                                    {
                                        // curve_configuration
                                        System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection(String.Format("Data Source={0}.se3", li.Name.Replace(".db3", "")));
                                        System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand();
                                        cmd.Connection = conn;

                                        // The connection string rebuilds the same path by
                                        // stripping ".db3" from the name and appending ".se3".
                                        conn.Open();

                                        try
                                        {
                                            // The UPDATE has no WHERE clause, so it writes the
                                            // colour and the name into every row of einstellungen.
                                            // The colour is stored as the name of its KnownColor.
                                            cmd.CommandText = "UPDATE einstellungen SET kurvenfarbe = @kurvenfarbe, kurvenbezeichnung = @kurvenbezeichnung";
                                            cmd.Parameters.AddWithValue("@kurvenfarbe", dlgKurveneinstellungÄndern.KurvenFarbe.ToKnownColor().ToString());
                                            cmd.Parameters.AddWithValue("@kurvenbezeichnung", dlgKurveneinstellungÄndern.KurvenBezeichnung);
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (Exception te)
                                        {
                                            StackTrace traceTe = new StackTrace(true);
                                            // A failure is reported through ExceptionInfo and
                                            // clears res, so the chart keeps its old name and
                                            // colour. StackTrace(true) here captures this
                                            // handler's stack, not the exception's.
                                            ExceptionInfo(traceTe, te, true);
                                            res = false;
                                        }

                                        // Reached on both the success and the failure path,
                                        // because the catch ends without rethrowing.
                                        conn.Close();
                                        conn.Dispose();
                                        cmd.Dispose();
                                    }

                                    if (res)
                                    {
                                        // bRefresh makes the chart show its legend and redraw only
                                        // when the colour or the name actually changed. Example:
                                        // same name with a new colour gives one change and one
                                        // redraw.
                                        bool bRefresh = false;
                                        if (li.Color != dlgKurveneinstellungÄndern.KurvenFarbe)
                                        {
                                            li.Color = dlgKurveneinstellungÄndern.KurvenFarbe;
                                            bRefresh = true;
                                        }

                                        if (li.Label.Text != dlgKurveneinstellungÄndern.KurvenBezeichnung)
                                        {
                                            li.Label.Text = dlgKurveneinstellungÄndern.KurvenBezeichnung;
                                            bRefresh = true;
                                        }

                                        if (bRefresh)
                                        {
                                            // The legend is forced visible because the curve's
                                            // label text is what the legend shows.
                                            this.zcChart.GraphPane.Legend.IsVisible = true;
                                            this.zcChart.Invalidate();
                                        }
                                    }

                                    // Set for any confirmed dialog, including when writing the
                                    // settings file failed.
                                    retVal = true;
                                }
                            }
                            else if (typeof(YAxis) == objGefunden.GetType())
                            {
                                // Right click on a Y axis: its current limits seed the dialog.
                                // Autoscale counts as on only when both Min and Max are automatic.
                                YAxis y = (YAxis)objGefunden;

                                double min = y.Scale.Min;
                                double max = y.Scale.Max;
                                bool autoY = y.Scale.MinAuto & y.Scale.MaxAuto;

                                // The two enum arguments get their default values instead of a
                                // unit and a measurement type. Only the minimum, the maximum and
                                // the auto flag are read back.
                                wpfwMinMaxAchsenSkalierung dlg = new wpfwMinMaxAchsenSkalierung(min, max, autoY, default(ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten), default(ManagedEASYBus.EASYBusMessArten.eEASYBusMessArten));
                                dlg.Owner = this;
                                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                                bool? result = dlg.ShowDialog();
                                // The results go to the pane's YAxis rather than to the hit object
                                // y. The same auto flag is set on Min and Max, and the step sizes
                                // return to automatic.
                                if (null != result && true == result.Value)
                                {
                                    // neuen Werte in graph pane übernehmen
                                    this.zcChart.GraphPane.YAxis.Scale.Min = dlg.YMinWert;
                                    this.zcChart.GraphPane.YAxis.Scale.Max = dlg.YMaxWert;
                                    this.zcChart.GraphPane.YAxis.Scale.MinAuto = dlg.AutoScaleY;
                                    this.zcChart.GraphPane.YAxis.Scale.MaxAuto = dlg.AutoScaleY;
                                    this.zcChart.GraphPane.YAxis.Scale.MinorStepAuto = true;
                                    this.zcChart.GraphPane.YAxis.Scale.MajorStepAuto = true;
                                    // AxisChange recomputes the scale, including any auto limits,
                                    // before Invalidate triggers the redraw.
                                    this.zcChart.AxisChange();

                                    this.zcChart.Invalidate();

                                    retVal = true;
                                }
                            }
                            else if (false == this.privbLiveAnzeige && typeof(TextObj) == objGefunden.GetType())
                            {
                                // Right click on a comment label, outside live display only. This
                                // relies on the tag links set when the label was created. If Tag
                                // or the arrow's Tag is missing or of another type, an exception
                                // follows and the outer catch reports it.
                                TextObj toKommentar = (TextObj)objGefunden;
                                LineItem li = (LineItem)toKommentar.Link.Tag;
                                ArrowObj ao = (ArrowObj)toKommentar.Tag;
                                PointPair pp = (PointPair)ao.Tag;
                                // pp.X is an OLE Automation date. The ToLocalTime here is reversed
                                // by ToUniversalTime before the time becomes the database key.
                                DateTime dt = DateTime.FromOADate(pp.X).ToLocalTime();
                                wpfwTextLabelVerändern wtlv = new wpfwTextLabelVerändern();
                                wtlv.LabelText = toKommentar.Text;
                                wtlv.Owner = this;
                                wtlv.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                                bool? result = wtlv.ShowDialog();
                                if (null != result && true == result.Value)
                                {
                                    bool bNeedUpdate = false;

                                    // The label is kept only when deletion was not requested and
                                    // the new text is not empty. The chart is then touched only if
                                    // the text actually changed. Otherwise the else branch removes
                                    // the label.
                                    if (false == wtlv.TextLöschen && "" != wtlv.LabelText)
                                    {
                                        if (toKommentar.Text != wtlv.LabelText)
                                        {
                                            // Label in zg übernehmen
                                            toKommentar.Text = wtlv.LabelText;
                                            bNeedUpdate = true;
                                        }
                                    }
                                    else
                                    {
                                        // Deletion clears LabelText, so the update below writes an
                                        // empty comment for this timestamp. The arrow in Tag is
                                        // removed through a LineObj cast, which works because
                                        // ArrowObj derives from LineObj; the text itself is
                                        // removed after it.
                                        wtlv.LabelText = String.Empty;
                                        LineObj lo = (LineObj)toKommentar.Tag;
                                        this.zcChart.GraphPane.GraphObjList.Remove(lo);
                                        this.zcChart.GraphPane.GraphObjList.Remove(toKommentar);
                                        bNeedUpdate = true;
                                    }

                                    // Nothing is written when the text is unchanged, and retVal
                                    // then stays false.
                                    if (bNeedUpdate)
                                    {
                                        // Labelbeschriftung in DB updaten
                                        using System.Data.SQLite.SQLiteConnection dbcon = new System.Data.SQLite.SQLiteConnection(
                                            String.Format("Data Source={0};Version=3;New=True;Compress=False;UTF8Encoding=True;Cache Size=15000",
                                            li.Name));

                                        // The connection string points at li.Name, the curve's
                                        // measurement database.
                                        dbcon.Open();
                                        if (System.Data.ConnectionState.Open == dbcon.State)
                                        {
                                            // Only rows whose zeit equals the
                                            // millisecond-precision text built below are updated.
                                            string sql = "UPDATE messwerte SET kommentar = @kommentar WHERE zeit = @zeit;";
                                            using SQLiteCommand command = new SQLiteCommand(sql, dbcon);
                                            command.Parameters.AddWithValue("@kommentar", wtlv.LabelText);
                                            command.Parameters.AddWithValue("@zeit", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dt.ToUniversalTime()));
                                            command.ExecuteNonQuery();

                                            dbcon.Close();
                                        }
                                        dbcon.Dispose();

                                        this.zcChart.Invalidate();

                                        retVal = true;
                                    }
                                }
                            }
                        }
                    }

                    // Kurvenwerte abfragen
                    if (false == this.privbLiveAnzeige && e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        // Left click outside live display: on a curve it annotates a point, and on
                        // a TextObj it starts a drag.
                        if (liegtAufGraphObjekt)
                        {
                            if (typeof(LineItem) == objGefunden.GetType())
                            {
                                LineItem li = (LineItem)objGefunden;

                                // The clicked point needs a neighbour on each side, so index must
                                // lie in 1..Count-2. For example, with 10 points only indices 1 to
                                // 8 are accepted, and the first and last points are never
                                // annotated this way.
                                if (li.Points.Count > index && li.Points.Count > (index + 1) && 0 < index)
                                {
                                    string msg = "";

                                    TextObj txtOfLinePoint = null;

                                    PointPair ppCurrentPoint = li.Points[index];
                                    PointPair ppPreviousPoint = li.Points[index - 1];
                                    PointPair ppNextPoint = li.Points[index + 1];

                                    // The neighbours' times bound the window of database rows
                                    // lying between the previous and the next plotted point.
                                    DateTime dtP = DateTime.FromOADate(ppPreviousPoint.X);
                                    DateTime dtN = DateTime.FromOADate(ppNextPoint.X);
                                    DateTime dtC = DateTime.FromOADate(ppCurrentPoint.X);

                                    // The connection string points at li.Name, the curve's
                                    // measurement database.
                                    System.Data.SQLite.SQLiteConnection dbcon = new System.Data.SQLite.SQLiteConnection(String.Format("Data Source={0};Version=3;New=True;Compress=False;UTF8Encoding=True;Cache Size=5000", li.Name));
                                    dbcon.Open();
                                    if (System.Data.ConnectionState.Open == dbcon.State)
                                    {
                                        try
                                        {
                                            // Gives the lowest and highest id among the rows whose
                                            // zeit lies between the two neighbour times.
                                            string strSqlKommando = "SELECT\r\n" +
                                                                    "MIN(\"id\"),\r\n" +
                                                                    "MAX(\"id\")\r\n" +
                                                                    "FROM messwerte\r\n" +
                                                                    "WHERE \"zeit\" BETWEEN @von AND @bis;";
                                            using SQLiteCommand command = new SQLiteCommand(strSqlKommando, dbcon);
                                            command.Parameters.AddWithValue("@von", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dtP));
                                            command.Parameters.AddWithValue("@bis", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dtN));

                                            SQLiteDataReader reader = command.ExecuteReader();
                                            long low = 0;
                                            long high = 0;
                                            // The loop keeps the last row read; the aggregate
                                            // query yields a single row.
                                            while (reader.Read())
                                            {
                                                low = reader.GetInt64(0);
                                                high = reader.GetInt64(1);
                                            }
                                            reader.Close();
                                            // range chooses the path. If it is 1 or less (for
                                            // example low 100, high 101), the clicked point is
                                            // labelled directly. If it is larger (for example low
                                            // 100, high 160, range 60), the user chooses between
                                            // the window's minimum, the clicked value and its
                                            // maximum.
                                            long range = (high - low);
                                            if (range <= 1)
                                            {
                                                strSqlKommando = "SELECT\r\n" +
                                                                 "std.\"zeit\",\r\n" +
                                                                 "std.\"id\",\r\n" +
                                                                 "std.\"messwert\"\r\n" +
                                                                 "FROM messwerte std\r\n" +
                                                                 "WHERE \"zeit\" = @zeit;";
                                                // The same command is reused, and clearing the
                                                // parameters drops @von and @bis before @zeit is
                                                // bound.
                                                command.CommandText = strSqlKommando;
                                                command.Parameters.Clear();
                                                command.Parameters.AddWithValue("@zeit", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dtC));

                                                reader = command.ExecuteReader();
                                                DateTime dt = DateTime.MinValue;
                                                long id = 0;
                                                double wert = 0;

                                                // If no row has exactly this time, dt stays
                                                // DateTime.MinValue and wert stays 0, and the label
                                                // is placed there.
                                                while (reader.Read())
                                                {
                                                    dt = reader.GetDateTime(0);
                                                    id = reader.GetInt64(1);
                                                    wert = reader.GetDouble(2);
                                                }
                                                reader.Close();
                                                // ToLocalTime affects only the displayed text; the
                                                // label's position uses dt itself.
                                                msg = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\r\n{1}", dt.ToLocalTime(), wert);

                                                // - TextObj als MessagLabel am Punkt anlegen
                                                // - Pfeil vom TextObj zum angeklickten Kurvenpunkt hinzufügen
                                                // - dabei das label anzeigen a la "Zeitstempel\r\nGrösse"
                                                // - die Schriftfarbe rot
                                                txtOfLinePoint = new TextObj(msg, dt.ToOADate(), wert, CoordType.AxisXYScale);

                                                // Start of the arrow: the label anchor is turned
                                                // into pixels, moved 2 pixels down and turned back
                                                // into scale values x and y. The arrow therefore
                                                // begins just below the anchor, which with
                                                // AlignH.Center and AlignV.Top is the label's top
                                                // centre.
                                                System.Drawing.PointF pf_TxtPos = txtOfLinePoint.Location.Transform(this.zcChart.GraphPane);
                                                pf_TxtPos.Y = pf_TxtPos.Y + 2;
                                                // mit den transformierten Werten berechnen und von pixel nach scale konvertieren
                                                this.zcChart.GraphPane.ReverseTransform(pf_TxtPos, out double x, out double y);

                                                // - Clipping auf TextObj.GraphObj.IsClippedToChartRect
                                                txtOfLinePoint.IsClippedToChartRect = true;
                                                // The label is drawn in front and clipped to the
                                                // chart rectangle; the arrow below is drawn behind
                                                // the curves.
                                                txtOfLinePoint.ZOrder = ZOrder.A_InFront;
                                                txtOfLinePoint.FontSpec.FontColor = System.Drawing.Color.Red;

                                                txtOfLinePoint.Location.AlignH = AlignH.Center;
                                                txtOfLinePoint.Location.AlignV = AlignV.Top;
                                                this.zcChart.GraphPane.GraphObjList.Add(txtOfLinePoint);

                                                // der eigentliche Pfeil - wird immer an den angeklickte Punkt in der Kurve des ZedGraph-Diagramms gezeigt
                                                ArrowObj ptrOfLinePoint = new ArrowObj(x, y, ppCurrentPoint.X, ppCurrentPoint.Y);
                                                // In this path the arrow points at the plotted point
                                                // that was clicked, while the label sits at the time
                                                // and value read from the database.
                                                ptrOfLinePoint.Location.CoordinateFrame = CoordType.AxisXYScale;
                                                this.zcChart.GraphPane.GraphObjList.Add(ptrOfLinePoint);

                                                // These tags form the links that the right-click
                                                // edit and the release handler later cast back:
                                                // label to arrow, arrow to PointPair, and the
                                                // label's Link to the curve.
                                                txtOfLinePoint.Tag = ptrOfLinePoint;
                                                txtOfLinePoint.Link.Tag = li; // die Verbindung zur Kurve in der kann später der Kommentar in die SQLite-Datenbank eingetragen werden

                                                // der Messwertpunkt des Labels als PointPair des Pfeiles
                                                PointPair ppLblRef = new PointPair(dt.ToOADate(), wert);
                                                // The arrow's PointPair keeps the database time,
                                                // whose OA date later rebuilds the key for comment
                                                // and position updates.
                                                ptrOfLinePoint.Tag = ppLblRef;
                                                ptrOfLinePoint.Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                                                ptrOfLinePoint.ZOrder = ZOrder.E_BehindCurves;

                                                // Labelbeschriftung in DB eintragen
                                                strSqlKommando = "UPDATE messwerte SET kommentar = @kommentar WHERE zeit = @zeit;";
                                                // The new label text is stored at once as the
                                                // comment of the row at the clicked time dtC.
                                                command.CommandText = strSqlKommando;
                                                command.Parameters.Clear();
                                                command.Parameters.AddWithValue("@kommentar", txtOfLinePoint.Text);
                                                command.Parameters.AddWithValue("@zeit", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", DateTime.FromOADate(ppCurrentPoint.X)));
                                                command.ExecuteNonQuery();
                                            }
                                            else
                                            {
                                                // Minimum query: within ids low..high, it returns
                                                // the first row by id whose value equals the
                                                // smallest value among rows with messwertfehlercode
                                                // 0. Example: values 5, 3, 3, 7, all with code 0,
                                                // return the first row holding 3.
                                                strSqlKommando = "SELECT\r\n" +
                                                                 "std.\"zeit\",\r\n" +
                                                                 "std.\"id\",\r\n" +
                                                                 "std.\"messwert\"\r\n" +
                                                                 "FROM messwerte std\r\n" +
                                                                 "WHERE std.\"id\" BETWEEN @low AND @high\r\n" +
                                                                 "AND std.\"messwert\" = (\r\n" +
                                                                 "SELECT MIN(min.\"messwert\")\r\n" +
                                                                 "FROM messwerte min\r\n" +
                                                                 "WHERE min.\"id\" BETWEEN @low AND @high AND min.\"messwertfehlercode\" = 0)\r\n" +
                                                                 "ORDER BY std.\"id\"\r\n" +
                                                                 "ASC LIMIT 1;";
                                                command.CommandText = strSqlKommando;
                                                command.Parameters.Clear();
                                                command.Parameters.AddWithValue("@low", low);
                                                command.Parameters.AddWithValue("@high", high);
                                                reader = command.ExecuteReader();
                                                // These defaults remain if no row comes back. dtMin
                                                // starts at MaxValue, and dtMax below starts at
                                                // MinValue.
                                                DateTime dtMin = DateTime.MaxValue;
                                                long idMin = 0;
                                                double wertMin = 0;
                                                while (reader.Read())
                                                {
                                                    dtMin = reader.GetDateTime(0);
                                                    idMin = reader.GetInt64(1);
                                                    wertMin = reader.GetDouble(2);
                                                }
                                                reader.Close();
                                                strSqlKommando = "SELECT\r\n" +
                                                                 "std.\"zeit\",\r\n" +
                                                                 "std.\"id\",\r\n" +
                                                                 "std.\"messwert\"\r\n" +
                                                                 "FROM messwerte std\r\n" +
                                                                 "WHERE std.\"id\" BETWEEN @low AND @high\r\n" +
                                                                 "AND std.\"messwert\" = (\r\n" +
                                                                 "SELECT MAX(max.\"messwert\")\r\n" +
                                                                 "FROM messwerte max\r\n" +
                                                                 "WHERE max.\"id\" BETWEEN @low AND @high AND max.\"messwertfehlercode\" = 0)\r\n" +
                                                                 "ORDER BY std.\"id\"\r\n" +
                                                                 "ASC LIMIT 1;";
                                                // @low and @high remain bound from the minimum
                                                // query, so only the text changes for the maximum.
                                                command.CommandText = strSqlKommando;
                                                reader = command.ExecuteReader();
                                                DateTime dtMax = DateTime.MinValue;
                                                long idMax = 0;
                                                double wertMax = 0;
                                                while (reader.Read())
                                                {
                                                    dtMax = reader.GetDateTime(0);
                                                    idMax = reader.GetInt64(1);
                                                    wertMax = reader.GetDouble(2);
                                                }
                                                reader.Close();
                                                strSqlKommando = "SELECT\r\n" +
                                                                 "std.\"zeit\",\r\n" +
                                                                 "std.\"id\",\r\n" +
                                                                 "std.\"messwert\"\r\n" +
                                                                 "FROM messwerte std\r\n" +
                                                                 "WHERE \"zeit\" = @zeit;";
                                                // Reads the clicked point's own row by exact time,
                                                // as the single-row path does. Clearing removes @low
                                                // and @high first.
                                                command.CommandText = strSqlKommando;
                                                command.Parameters.Clear();
                                                command.Parameters.AddWithValue("@zeit", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dtC));

                                                reader = command.ExecuteReader();
                                                DateTime dtCur = DateTime.MinValue;
                                                long idCur = 0;
                                                double wertCur = 0;

                                                while (reader.Read())
                                                {
                                                    dtCur = reader.GetDateTime(0);
                                                    idCur = reader.GetInt64(1);
                                                    wertCur = reader.GetDouble(2);
                                                }
                                                reader.Close();

                                                // The dialog shows the three candidates with their
                                                // times. Its flags are checked in the order minimum,
                                                // cursor, maximum, so the first one set wins. If
                                                // none is set, the label goes to DateTime.MinValue
                                                // with value 0.
                                                wpfwMinMaxPunktAuswahl mmpd = new wpfwMinMaxPunktAuswahl(wertMin, dtMin, wertCur, dtCur, wertMax, dtMax);
                                                mmpd.ShowActivated = true;
                                                bool? res = mmpd.ShowDialog();
                                                // Only an explicit true creates a label. Otherwise
                                                // nothing is added, but retVal still becomes true
                                                // below.
                                                if (res == true)
                                                {
                                                    DateTime dt = DateTime.MinValue;
                                                    double wert = 0;
                                                    if (mmpd.MinWertGewählt)
                                                    {
                                                        dt = dtMin;
                                                        wert = wertMin;
                                                    }
                                                    else if (mmpd.CursorWertGewählt)
                                                    {
                                                        dt = dtCur;
                                                        wert = wertCur;
                                                    }
                                                    else if (mmpd.MaxWertGewählt)
                                                    {
                                                        dt = dtMax;
                                                        wert = wertMax;
                                                    }

                                                    msg = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\r\n{1}", dt.ToLocalTime(), wert);

                                                    // - TextObj als MessagLabel am gewählten Punkt anlegen
                                                    // - Pfeil vom TextObj zum gewählten Kurvenpunkt hinzufügen
                                                    // - dabei das label anzeigen a la "Zeitstempel\r\nGrösse"
                                                    // - die Schriftfarbe rot
                                                    txtOfLinePoint = new TextObj(msg, dt.ToOADate(), wert, CoordType.AxisXYScale);

                                                    // The arrow start is placed as in the single-row
                                                    // path: 2 pixels below the label anchor, converted
                                                    // back to scale values.
                                                    System.Drawing.PointF pf_TxtPos = txtOfLinePoint.Location.Transform(this.zcChart.GraphPane);
                                                    pf_TxtPos.Y = pf_TxtPos.Y + 2;
                                                    // mit den transformierten Werten berechnen und von pixel nach scale konvertieren
                                                    this.zcChart.GraphPane.ReverseTransform(pf_TxtPos, out double x, out double y);

                                                    // - Clipping auf TextObj.GraphObj.IsClippedToChartRect
                                                    txtOfLinePoint.IsClippedToChartRect = true;
                                                    txtOfLinePoint.ZOrder = ZOrder.A_InFront;
                                                    txtOfLinePoint.FontSpec.FontColor = System.Drawing.Color.Red;

                                                    txtOfLinePoint.Location.AlignH = AlignH.Center;
                                                    txtOfLinePoint.Location.AlignV = AlignV.Top;
                                                    this.zcChart.GraphPane.GraphObjList.Add(txtOfLinePoint);

                                                    // der eigentliche Pfeil - wird immer an den gewählten Punkt in der Kurve des ZedGraph-Diagramms gezeigt
                                                    ArrowObj ptrOfLinePoint = new ArrowObj(x, y, dt.ToOADate(), wert);
                                                    // Here the arrow points at the chosen database
                                                    // point, which need not be the clicked one.
                                                    ptrOfLinePoint.Location.CoordinateFrame = CoordType.AxisXYScale;
                                                    this.zcChart.GraphPane.GraphObjList.Add(ptrOfLinePoint);

                                                    // These are the same tag links as in the single-row
                                                    // path, needed by the edit and drag handlers.
                                                    txtOfLinePoint.Tag = ptrOfLinePoint;
                                                    txtOfLinePoint.Link.Tag = li; // die Verbindung zur Kurve in der kann später der Kommentar in die SQLite-Datenbank eingetragen werden

                                                    // der Messwertpunkt des Labels als PointPair des Pfeiles
                                                    PointPair ppLblRef = new PointPair(dt.ToOADate(), wert);
                                                    ptrOfLinePoint.Tag = ppLblRef;
                                                    ptrOfLinePoint.Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                                                    ptrOfLinePoint.ZOrder = ZOrder.E_BehindCurves;

                                                    // Labelbeschriftung in DB eintragen
                                                    strSqlKommando = "UPDATE messwerte SET kommentar = @kommentar WHERE zeit = @zeit;";
                                                    // The label text is stored as the comment of the
                                                    // chosen row, keyed by its time dt.
                                                    command.CommandText = strSqlKommando;
                                                    command.Parameters.Clear();
                                                    command.Parameters.AddWithValue("@kommentar", txtOfLinePoint.Text);
                                                    command.Parameters.AddWithValue("@zeit", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dt));
                                                    command.ExecuteNonQuery();
                                                }
                                            }
                                            // Disposes the last reader. The connection itself is
                                            // closed in finally.
                                            reader.Dispose();
                                        }
                                        catch (Exception te)
                                        {
                                            // StackTrace(te, true) captures the exception's own
                                            // stack. The error is reported and not rethrown, and
                                            // finally still closes the connection.
                                            StackTrace traceTe = new StackTrace(te, true);
                                            ExceptionInfo(traceTe, te, true);
                                        }
                                        finally
                                        {
                                            dbcon.Close();
                                        }
                                    }
                                    // retVal becomes true whenever the index check passed, whether
                                    // or not the connection opened or a label was made.
                                    dbcon.Dispose();
                                    retVal = true;
                                }
                            }
                            else if (typeof(TextObj) == objGefunden.GetType())
                            {
                                // Arms the drag for this TextObj. The release handler later
                                // follows its tags to find the curve and the measurement time.
                                this.privbTextObjDragAndDrop = true;
                                this.privtoTextObjDragAndDrop = (TextObj)objGefunden;

                                retVal = true;
                            }
                        }
                    }
                }
                catch (Exception te)
                {
                    // Any exception in the handler is reported here and swallowed; retVal keeps
                    // whatever value it had reached.
                    StackTrace traceTe = new StackTrace(true);
                    ExceptionInfo(traceTe, te, true);
                }
                finally
                {
                    // Runs on every exit path, so the handler is attached again and the busy flag
                    // cleared. Without it the chart would stop reacting to presses.
                    this.zcChart.MouseDownEvent += new ZedGraphControl.ZedMouseEventHandler(zcChart_MouseDownEvent);
                    this.privbArbeiteAktionAb = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Ends a label drag by storing the dragged label's Location in the curve's database. It
        /// returns true only when a drag was completed, and it ignores releases during live display
        /// or while the press handler is busy.
        /// </summary>
        private bool zcChart_MouseUpEvent(ZedGraphControl sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool retVal = false;

            if (false == this.privbLiveAnzeige && false == this.privbArbeiteAktionAb)
            {
                this.privbArbeiteAktionAb = true;

                try
                {
                    // Detached as in the press handler and reattached in finally.
                    this.zcChart.MouseUpEvent -= new ZedGraphControl.ZedMouseEventHandler(zcChart_MouseUpEvent);

                    // Other buttons, or a release with no drag armed, do nothing and return false;
                    // the drag state then stays as it is.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left && this.privbTextObjDragAndDrop)
                    {
                        // Follows the tags set when the label was created. pp.X is the OA date of
                        // the labelled measurement and yields the row key.
                        ArrowObj ao = (ArrowObj)this.privtoTextObjDragAndDrop.Tag;
                        PointPair pp = (PointPair)ao.Tag;
                        LineItem li = (LineItem)this.privtoTextObjDragAndDrop.Link.Tag;
                        DateTime dt = DateTime.FromOADate(pp.X);

                        // The connection string points at li.Name, the curve's measurement
                        // database.
                        System.Data.SQLite.SQLiteConnection dbcon = new System.Data.SQLite.SQLiteConnection(String.Format("Data Source={0};Version=3;New=True;Compress=False;UTF8Encoding=True;Cache Size=5000", li.Name));
                        dbcon.Open();
                        if (System.Data.ConnectionState.Open == dbcon.State)
                        {
                            try
                            {
                                // Stores the label's Location X and Y in its own coordinate frame,
                                // which is axis scale for labels created in this file.
                                string sqrCmd = "UPDATE messwerte SET\r\n" +
                                    "\"kommentarpositionx\" = @positionx,\r\n" +
                                    "\"kommentarpositiony\" = @positiony\r\n" +
                                    "WHERE \"zeit\" = @zeit";
                                using SQLiteCommand command = new SQLiteCommand(sqrCmd, dbcon);
                                command.Parameters.AddWithValue("@positionx", this.privtoTextObjDragAndDrop.Location.X);
                                command.Parameters.AddWithValue("@positiony", this.privtoTextObjDragAndDrop.Location.Y);
                                // Unlike the other key strings in this file, this one is formatted
                                // with InvariantCulture.
                                command.Parameters.AddWithValue("@zeit", String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}", dt));
                                command.ExecuteNonQuery();
                            }
                            catch (Exception te)
                            {
                                StackTrace traceTe = new StackTrace(true);
                                ExceptionInfo(traceTe, te, true);
                            }
                            // Reached whether or not the update failed, because the catch does not
                            // rethrow.
                            dbcon.Close();
                        }
                        dbcon.Dispose();

                        // Cleared whether or not the database update succeeded, so a later release
                        // does not repeat it.
                        this.privtoTextObjDragAndDrop = null;
                        this.privbTextObjDragAndDrop = false;
                        retVal = true;
                    }
                }
                catch (Exception te)
                {
                    StackTrace traceTe = new StackTrace(true);
                    ExceptionInfo(traceTe, te, true);
                }
                finally
                {
                    // Reattaches the handler and clears the busy flag on every exit path.
                    this.zcChart.MouseUpEvent += new ZedGraphControl.ZedMouseEventHandler(zcChart_MouseUpEvent);
                    this.privbArbeiteAktionAb = false;
                }
            }

            return retVal;
        }
    }
}
