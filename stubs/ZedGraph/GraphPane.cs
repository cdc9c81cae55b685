// Stand-in: steht für GraphPane, Achsen und Skalen der Diagrammbibliothek ZedGraph.
// Die Umrechnung Skalenwert <-> Pixel geht linear über die Diagrammfläche: das Steuerelement ohne den Streifen links für die Y-Achse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZedGraph
{
    /// <summary>
    /// A plain list here; in ZedGraph, MasterPane is itself a pane that keeps its GraphPanes in
    /// PaneList.
    /// </summary>
    public class MasterPane : List<GraphPane>
    {
    }

    public class GraphPane
    {
        // Fangradius in Pixeln für FindNearestPoint/FindNearestObject
        private const double privdblFangRadius = 7;
        // Breite des Streifens links der Diagrammfläche, in dem die Y-Achse liegt
        private const int privi32YAchsenBreite = 60;
        private readonly Control privctlDiagramm;

        internal GraphPane(Control inDiagramm)
        {
            privctlDiagramm = inDiagramm;
        }

        public CurveList CurveList { get; } = new CurveList();
        public GraphObjList GraphObjList { get; } = new GraphObjList();
        public XAxis XAxis { get; } = new XAxis();
        public X2Axis X2Axis { get; } = new X2Axis();
        public YAxis YAxis { get; } = new YAxis();
        public Y2Axis Y2Axis { get; } = new Y2Axis();
        public Label Title { get; } = new Label();
        public Legend Legend { get; } = new Legend();
        public ZoomStateStack ZoomStack { get; } = new ZoomStateStack();
        public bool IsFontsScaled { get; set; }

        /// <summary>
        /// symbolType is ignored here, whereas ZedGraph uses it for the symbol drawn at each point.
        /// </summary>
        public LineItem AddCurve(string label, IPointList points, Color color, SymbolType symbolType)
        {
            LineItem liKurve = new LineItem(label, points, color);
            CurveList.Add(liKurve);
            return liKurve;
        }

        // Diagrammfläche (Chart.Rect)
        internal Rectangle Diagrammfläche
        {
            get
            {
                Rectangle recFläche = privctlDiagramm.ClientRectangle;
                return Rectangle.FromLTRB(recFläche.Left + privi32YAchsenBreite, recFläche.Top, recFläche.Right, recFläche.Bottom);
            }
        }

        public PointF GeneralTransform(double x, double y, CoordType coord)
        {
            Rectangle recFläche = Diagrammfläche;
            Scale sklX = XAxis.Scale;
            Scale sklY = CoordType.AxisXY2Scale == coord ? Y2Axis.Scale : YAxis.Scale;
            return new PointF((float)(recFläche.Left + (x - sklX.Min) / (sklX.Max - sklX.Min) * recFläche.Width),
                              (float)(recFläche.Bottom - (y - sklY.Min) / (sklY.Max - sklY.Min) * recFläche.Height));
        }

        public void ReverseTransform(PointF ptF, out double x, out double y)
        {
            Rectangle recFläche = Diagrammfläche;
            x = XAxis.Scale.Min + (ptF.X - recFläche.Left) / recFläche.Width * (XAxis.Scale.Max - XAxis.Scale.Min);
            y = YAxis.Scale.Min + (recFläche.Bottom - ptF.Y) / recFläche.Height * (YAxis.Scale.Max - YAxis.Scale.Min);
        }

        /// <summary>
        /// Sucht den Kurvenpunkt, der dem Mauszeiger am nächsten liegt (innerhalb des Fangradius).
        /// </summary>
        public bool FindNearestPoint(PointF mousePt, out CurveItem nearestCurve, out int iNearest)
        {
            nearestCurve = null;
            iNearest = -1;
            double dblKleinsterAbstand = privdblFangRadius;
            foreach (CurveItem ciKurve in CurveList)
            {
                for (int i32Index = 0; i32Index < ciKurve.Points.Count; i32Index++)
                {
                    PointPair ppPunkt = ciKurve.Points[i32Index];
                    double dblAbstand = privAbstand(GeneralTransform(ppPunkt.X, ppPunkt.Y, ciKurve.IsY2Axis ? CoordType.AxisXY2Scale : CoordType.AxisXYScale), mousePt);
                    if (dblAbstand < dblKleinsterAbstand)
                    {
                        dblKleinsterAbstand = dblAbstand;
                        nearestCurve = ciKurve;
                        iNearest = i32Index;
                    }
                }
            }
            return null != nearestCurve;
        }

        /// <summary>
        /// Sucht zuerst ein sichtbares TextObj am Mauszeiger (index = Platz in GraphObjList),
        /// sonst links der Diagrammfläche die YAxis, sonst den nächsten Kurvenpunkt (Objekt = Kurve, index = Punkt).
        /// </summary>
        public bool FindNearestObject(PointF mousePt, Graphics g, out object nearestObj, out int index)
        {
            // The Graphics argument is unused, and only TextObj entries, the strip left of the
            // chart and curve points can be hit; ZedGraph also finds the legend, titles, other
            // axes and other graph objects.
            index = GraphObjList.FindIndex(goObjekt => goObjekt is TextObj && goObjekt.IsVisible && privAbstand(goObjekt.Location.Transform(this), mousePt) < privdblFangRadius);
            if (0 <= index)
            {
                nearestObj = GraphObjList[index];
                return true;
            }
            if (mousePt.X < Diagrammfläche.Left && privctlDiagramm.ClientRectangle.Contains(Point.Round(mousePt)))
            {
                nearestObj = YAxis;
                return true;
            }
            bool bGefunden = FindNearestPoint(mousePt, out CurveItem ciKurve, out index);
            nearestObj = ciKurve;
            return bGefunden;
        }

        /// <summary>
        /// Setzt die Grenzen der automatisch skalierten Achsen auf den Bereich der Kurvenpunkte.
        /// </summary>
        internal void AchsenAnpassen()
        {
            // Each automatic limit becomes the exact smallest or largest point, with no margin or
            // rounding; ZedGraph's AxisChange widens limits to whole scale steps.
            List<PointPair> lstAlle = privPunkte(CurveList);
            privSkalaAnpassen(XAxis.Scale, lstAlle.Select(ppPunkt => ppPunkt.X));
            privSkalaAnpassen(YAxis.Scale, privPunkte(CurveList.Where(ciKurve => !ciKurve.IsY2Axis)).Select(ppPunkt => ppPunkt.Y));
            privSkalaAnpassen(Y2Axis.Scale, privPunkte(CurveList.Where(ciKurve => ciKurve.IsY2Axis)).Select(ppPunkt => ppPunkt.Y));
        }

        private static List<PointPair> privPunkte(IEnumerable<CurveItem> inKurven)
        {
            return inKurven.SelectMany(ciKurve => Enumerable.Range(0, ciKurve.Points.Count).Select(i32Index => ciKurve.Points[i32Index])).ToList();
        }

        private static void privSkalaAnpassen(Scale inSkala, IEnumerable<double> inWerte)
        {
            List<double> lstWerte = inWerte.Where(dblWert => !double.IsNaN(dblWert)).ToList();
            if (0 < lstWerte.Count)
            {
                if (inSkala.MinAuto)
                {
                    inSkala.dblMin = lstWerte.Min();
                }
                if (inSkala.MaxAuto)
                {
                    inSkala.dblMax = lstWerte.Max();
                }
            }
        }

        private static double privAbstand(PointF inA, PointF inB)
        {
            return Math.Sqrt((inA.X - inB.X) * (inA.X - inB.X) + (inA.Y - inB.Y) * (inA.Y - inB.Y));
        }
    }

    public class Legend
    {
        public bool IsVisible { get; set; } = true;
    }

    // Titel des Diagramms, der Achsen und Legendeneintrag einer Kurve
    public class Label
    {
        public string Text { get; set; }
        public bool IsVisible { get; set; } = true;
        public FontSpec FontSpec { get; } = new FontSpec();
    }

    public class FontSpec
    {
        public float Size { get; set; }
        public bool IsAntiAlias { get; set; }
        public Color FontColor { get; set; }
    }

    public class Axis
    {
        public delegate string ScaleFormatHandler(GraphPane pane, Axis axis, double val, int index);

        // Beschriftet die Skalenwerte; ohne Zeichnung wird es nicht ausgelöst.
        public event ScaleFormatHandler ScaleFormatEvent;

        public Scale Scale { get; } = new Scale();
        public Label Title { get; } = new Label();
        public object Tag { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsAxisSegmentVisible { get; set; } = true;
        public AxisType Type { get; set; }
    }

    public class XAxis : Axis
    {
    }

    public class X2Axis : Axis
    {
    }

    public class YAxis : Axis
    {
    }

    public class Y2Axis : Axis
    {
    }

    public class Scale
    {
        // Setzen von Min/Max schaltet die Automatik ab (wie in ZedGraph); AxisChange setzt die Felder
        internal double dblMin;
        internal double dblMax = 1;

        public double Min
        {
            get { return dblMin; }
            set { dblMin = value; MinAuto = false; }
        }

        public double Max
        {
            get { return dblMax; }
            set { dblMax = value; MaxAuto = false; }
        }

        public bool MinAuto { get; set; } = true;
        public bool MaxAuto { get; set; } = true;
        public bool MinorStepAuto { get; set; } = true;
        public bool MajorStepAuto { get; set; } = true;
        public string Format { get; set; }
        public DateUnit MajorUnit { get; set; }
        public FontSpec FontSpec { get; } = new FontSpec();
    }

    /// <summary>
    /// Ein Zustand des Zoomstapels: die Grenzen der X- und der Y-Achse.
    /// </summary>
    public class ZoomState
    {
        private readonly Scale privsklYAchse;

        /// <summary>
        /// Only the X and Y scales are saved; ZedGraph's ZoomState also saves the X2 and Y2 axes.
        /// </summary>
        internal ZoomState(GraphPane inPane)
        {
            xAxis = privSkalaKopieren(inPane.XAxis.Scale, new Scale());
            privsklYAchse = privSkalaKopieren(inPane.YAxis.Scale, new Scale());
        }

        public Scale xAxis { get; }

        internal void Anwenden(GraphPane inPane)
        {
            privSkalaKopieren(xAxis, inPane.XAxis.Scale);
            privSkalaKopieren(privsklYAchse, inPane.YAxis.Scale);
        }

        private static Scale privSkalaKopieren(Scale inQuelle, Scale inZiel)
        {
            inZiel.Min = inQuelle.Min;
            inZiel.Max = inQuelle.Max;
            inZiel.MinAuto = inQuelle.MinAuto;
            inZiel.MaxAuto = inQuelle.MaxAuto;
            return inZiel;
        }
    }

    public class ZoomStateStack : Stack<ZoomState>
    {
    }

    public enum AxisType
    {
        Date
    }

    public enum DateUnit
    {
        Millisecond
    }

    public enum CoordType
    {
        AxisXYScale,
        AxisXY2Scale
    }
}
