// Stand-in: steht für die Kurven und Punktlisten der Diagrammbibliothek ZedGraph.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZedGraph
{
    public abstract class CurveItem
    {
        protected CurveItem(string inBezeichnung, IPointList inPunkte, Color inFarbe)
        {
            Label = new Label { Text = inBezeichnung };
            Points = inPunkte;
            Line = new Line { Color = inFarbe };
        }

        // Schlüssel der Kurve in CurveList: der Pfad der .db3-Datei
        public string Name { get; set; }
        public Label Label { get; }
        public IPointList Points { get; }
        public object Tag { get; set; }
        public bool IsY2Axis { get; set; }
        public Line Line { get; }

        public Color Color
        {
            get { return Line.Color; }
            set { Line.Color = value; }
        }

        public void AddPoint(double x, double y)
        {
            (Points as IPointListEdit)?.Add(x, y);
        }

        public void Clear()
        {
            (Points as IPointListEdit)?.Clear();
        }
    }

    public class LineItem : CurveItem
    {
        internal LineItem(string label, IPointList points, Color color) : base(label, points, color)
        {
        }
    }

    // Linie einer Kurve oder eines LineObj
    public class Line
    {
        public Color Color { get; set; }
        public float Width { get; set; } = 1;
        public DashStyle Style { get; set; }
    }

    public class CurveList : List<CurveItem>
    {
        /// <summary>
        /// Die Kurve mit diesem Namen (Pfad der .db3-Datei), sonst null.
        /// </summary>
        public CurveItem this[string name]
        {
            // This stub matches a curve by Name with exact case, whereas ZedGraph's CurveList
            // compares the label text and ignores case; both give null when nothing matches.
            get { return Find(ciKurve => ciKurve.Name == name); }
        }
    }

    public interface IPointList
    {
        PointPair this[int index] { get; }
        int Count { get; }
    }

    public interface IPointListEdit : IPointList
    {
        void Add(double x, double y);
        void RemoveAt(int index);
        void Clear();
    }

    public class PointPairList : List<PointPair>, IPointListEdit
    {
        public void Add(double x, double y)
        {
            Add(new PointPair(x, y));
        }
    }

    public class PointPair
    {
        public PointPair(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// X and Y are read-only here, whereas ZedGraph's PointPair lets them be set.
        /// </summary>
        public double X { get; }
        public double Y { get; }
        // Fehlerpunkte: object[] { Fehlercode, erweiterter Fehlercode }
        public object Tag { get; set; }
    }

    public enum SymbolType
    {
        None
    }
}
