// Stand-in: steht für das WinForms-Diagrammsteuerelement ZedGraphControl der Bibliothek ZedGraph.
// Hält nur die Daten, die das Programm liest und schreibt; gezeichnet wird nichts.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZedGraph
{
    public class ZedGraphControl : UserControl
    {
        public delegate bool ZedMouseEventHandler(ZedGraphControl sender, MouseEventArgs e);
        public delegate void ZoomEventHandler(ZedGraphControl sender, ZoomState oldState, ZoomState newState);
        public delegate void ScrollDoneHandler(ZedGraphControl sender, ScrollBar scrollBar, ScrollEventArgs e, ZoomState oldState, ZoomState newState);

        public event ZedMouseEventHandler MouseDownEvent;
        public event ZedMouseEventHandler MouseMoveEvent;
        public event ZedMouseEventHandler MouseUpEvent;
        public event ZoomEventHandler ZoomEvent;
        // Lösen die Bildlaufleisten aus, die der Stand-in nicht hat.
        public event ScrollDoneHandler ScrollDoneEvent;

        // Beginn eines Zoomrahmens (linke Maustaste), sonst null
        private Point? privptZoomBeginn;

        public ZedGraphControl()
        {
            GraphPane = new GraphPane(this);
            MasterPane = new MasterPane { GraphPane };
        }

        public GraphPane GraphPane { get; }
        public MasterPane MasterPane { get; }

        public bool IsEnableHZoom { get; set; }
        public bool IsEnableVZoom { get; set; }
        public bool IsEnableWheelZoom { get; set; }
        public bool IsEnableZoom
        {
            set
            {
                IsEnableHZoom = value;
                IsEnableVZoom = value;
            }
        }
        public bool IsEnableHEdit { get; set; }
        public bool IsEnableVEdit { get; set; }
        public bool IsShowContextMenu { get; set; }
        public bool IsShowHScrollBar { get; set; }
        public bool IsShowVScrollBar { get; set; }

        public double ScrollMinX { get; set; }
        public double ScrollMaxX { get; set; }
        public double ScrollMinY { get; set; }
        public double ScrollMaxY { get; set; }

        /// <summary>
        /// Berechnet die automatisch skalierten Achsen neu aus den Kurvenpunkten.
        /// </summary>
        public void AxisChange()
        {
            GraphPane.AchsenAnpassen();
        }

        /// <summary>
        /// Geht einen Zoomschritt zurück (oberster Eintrag des Zoomstapels).
        /// </summary>
        public void ZoomOut(GraphPane inPane)
        {
            if (0 < inPane.ZoomStack.Count)
            {
                privZoomZurücksetzen(inPane, inPane.ZoomStack.Pop());
            }
        }

        /// <summary>
        /// Geht zum Zustand vor dem ersten Zoom zurück (unterster Eintrag) und leert den Zoomstapel.
        /// </summary>
        public void ZoomOutAll(GraphPane inPane)
        {
            if (0 < inPane.ZoomStack.Count)
            {
                ZoomState zsErsterZustand = inPane.ZoomStack.ToArray()[inPane.ZoomStack.Count - 1];
                inPane.ZoomStack.Clear();
                privZoomZurücksetzen(inPane, zsErsterZustand);
            }
        }

        private void privZoomZurücksetzen(GraphPane inPane, ZoomState inNeuerZustand)
        {
            ZoomState zsAlterZustand = new ZoomState(inPane);
            inNeuerZustand.Anwenden(inPane);
            ZoomEvent?.Invoke(this, zsAlterZustand, inNeuerZustand);
        }

        /// <summary>
        /// Zieht die X-Achse auf den mit der Maus aufgezogenen Bereich, legt den alten Zustand auf den Zoomstapel und meldet ZoomEvent.
        /// </summary>
        private void privZoomen(Point inEnde)
        {
            Rectangle recFläche = GraphPane.Diagrammfläche;
            int i32EndeX = Math.Max(recFläche.Left, Math.Min(recFläche.Right, inEnde.X));
            // ein Klick ist kein Zoomrahmen
            if (Math.Abs(i32EndeX - privptZoomBeginn.Value.X) > 4)
            {
                GraphPane.ReverseTransform(privptZoomBeginn.Value, out double dblX1, out _);
                GraphPane.ReverseTransform(new PointF(i32EndeX, inEnde.Y), out double dblX2, out _);
                ZoomState zsAlterZustand = new ZoomState(GraphPane);
                GraphPane.ZoomStack.Push(zsAlterZustand);
                GraphPane.XAxis.Scale.Min = Math.Min(dblX1, dblX2);
                GraphPane.XAxis.Scale.Max = Math.Max(dblX1, dblX2);
                ZoomEvent?.Invoke(this, zsAlterZustand, new ZoomState(GraphPane));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            bool bBehandelt = null != MouseDownEvent && MouseDownEvent(this, e);
            if (!bBehandelt && MouseButtons.Left == e.Button && IsEnableHZoom && GraphPane.Diagrammfläche.Contains(e.Location))
            {
                privptZoomBeginn = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MouseMoveEvent?.Invoke(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MouseUpEvent?.Invoke(this, e);
            if (null != privptZoomBeginn && MouseButtons.Left == e.Button)
            {
                privZoomen(e.Location);
                privptZoomBeginn = null;
            }
        }
    }
}
