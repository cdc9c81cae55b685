// Stand-in: steht für die Grafikobjekte (Texte, Linien, Pfeile) der Diagrammbibliothek ZedGraph.
using System.Collections.Generic;
using System.Drawing;

namespace ZedGraph
{
    public class GraphObjList : List<GraphObj>
    {
    }

    public abstract class GraphObj
    {
        protected GraphObj(double inX, double inY, double inBreite, double inHöhe)
        {
            Location = new Location(inX, inY, inBreite, inHöhe, CoordType.AxisXYScale, AlignH.Center, AlignV.Center);
        }

        public Location Location { get; set; }
        public ZOrder ZOrder { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsClippedToChartRect { get; set; }
        public object Tag { get; set; }
        public Link Link { get; } = new Link();
    }

    public class TextObj : GraphObj
    {
        public TextObj(string text, double x, double y, CoordType coordType) : base(x, y, 0, 0)
        {
            Text = text;
            Location.CoordinateFrame = coordType;
        }

        public string Text { get; set; }
        public FontSpec FontSpec { get; } = new FontSpec();
    }

    public class LineObj : GraphObj
    {
        public LineObj() : base(0, 0, 0, 0)
        {
        }

        protected LineObj(double inX1, double inY1, double inX2, double inY2) : base(inX1, inY1, inX2 - inX1, inY2 - inY1)
        {
        }

        public Line Line { get; } = new Line();
    }

    public class ArrowObj : LineObj
    {
        public ArrowObj(double x1, double y1, double x2, double y2) : base(x1, y1, x2, y2)
        {
        }

        public bool IsArrowHead { get; set; } = true;
    }

    /// <summary>
    /// Lage eines Grafikobjekts: Punkt (X, Y) und Ausdehnung (Width, Height) im Koordinatensystem CoordinateFrame.
    /// </summary>
    public class Location
    {
        public Location(double x, double y, double width, double height, CoordType coordType, AlignH alignH, AlignV alignV)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            CoordinateFrame = coordType;
            AlignH = alignH;
            AlignV = alignV;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public CoordType CoordinateFrame { get; set; }
        public AlignH AlignH { get; set; }
        public AlignV AlignV { get; set; }

        public PointF Transform(GraphPane pane)
        {
            return pane.GeneralTransform(X, Y, CoordinateFrame);
        }
    }

    // Verbindung eines Grafikobjekts zu einer Kurve
    public class Link
    {
        public object Tag { get; set; }
    }

    public enum ZOrder
    {
        H_BehindAll,
        E_BehindCurves,
        D_BehindAxis,
        A_InFront
    }

    /// <summary>
    /// Only Center exists here; ZedGraph's AlignH also offers Left and Right, and its AlignV below
    /// also offers Bottom.
    /// </summary>
    public enum AlignH
    {
        Center
    }

    public enum AlignV
    {
        Center,
        Top
    }
}
