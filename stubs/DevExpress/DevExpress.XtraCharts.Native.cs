// Stand-in for the DevExpress.XtraCharts.Native namespace (DevExpress WinForms charts), which is not
// to be had here. Written from the callers in this repository: IChartContainer and its Chart with
// Assign (used by the report to copy a ChartControl into an XRChart). Chart is also the model both
// ChartControl and XRChart draw, through ZedGraph.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraCharts;

namespace DevExpress.XtraCharts.Native
{
    using Z = ZedGraph;

    public interface IChartContainer
    {
        Chart Chart { get; }
    }

    /// <summary>The chart model shared by ChartControl and XRChart, and its ZedGraph renderer.</summary>
    public class Chart : ChartElement
    {
        internal Action ChangedCallback;

        internal Chart()
        {
            Series = new SeriesCollection(this);
            Titles = new ChartTitleCollection(this);
            Diagram = new XYDiagram { Owner = this };
            Legend = new Legend { Owner = this };
            SeriesTemplate = new Series();
        }

        internal SeriesCollection Series { get; private set; }
        internal ChartTitleCollection Titles { get; private set; }
        internal XYDiagram Diagram { get; private set; }
        internal Legend Legend { get; private set; }
        internal Series SeriesTemplate { get; private set; }
        internal ChartLayout LastLayout { get; private set; }

        internal override void Changed()
        {
            if (ChangedCallback != null) ChangedCallback();
        }

        /// <summary>Makes this chart a copy of another (titles, series with points, axes, legend).</summary>
        public void Assign(Chart other)
        {
            // Assign copies only the titles, series with their points, the diagram's axes, the
            // legend and the series template, and then remaps secondary axes. DevExpress's Assign
            // also carries over the chart's other settings, such as its appearance and palette,
            // which have no counterpart here.
            if (other == null || ReferenceEquals(other, this)) return;
            Titles.Clear();
            foreach (ChartTitle t in other.Titles) Titles.Add(t.CloneTitle());
            Series.Clear();
            foreach (Series s in other.Series) Series.Add((Series)s.Clone());
            Diagram.CopyFrom(other.Diagram);
            Legend.CopyFrom(other.Legend);
            SeriesTemplate = (Series)other.SeriesTemplate.Clone();
            // Series views that pointed at the other chart's secondary axes now point at ours.
            foreach (Series s in Series)
            {
                LineSeriesView lv = s.View as LineSeriesView;
                if (lv == null || lv.AxisY == null) continue;
                int idx = other.Diagram.SecondaryAxesY.IndexOf(lv.AxisY as SecondaryAxisY);
                lv.AxisY = idx >= 0 && idx < Diagram.SecondaryAxesY.Count ? (Axis)Diagram.SecondaryAxesY[idx] : null;
            }
            Changed();
        }

        internal Bitmap RenderBitmap(Size size, float scale)
        {
            int w = Math.Max(1, size.Width), h = Math.Max(1, size.Height);
            ChartLayout screenLayout = LastLayout;
            Bitmap bmp = new Bitmap((int)Math.Ceiling(w * scale), (int)Math.Ceiling(h * scale));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Drawn at the full pixel size with everything scaled up (no world transform:
                // libgdiplus does not transform clip regions).
                Render(g, new Rectangle(0, 0, bmp.Width, bmp.Height), scale);
            }
            LastLayout = screenLayout; // PointToDiagram keeps working on the control's own drawing
            return bmp;
        }

        /// <summary>
        /// Series without their own colour take a colour from this fixed table of twelve, by
        /// position in the series collection. DevExpress instead picks series colours from the
        /// chart's selected palette.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.FromArgb(79, 129, 189), Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89),
            Color.FromArgb(128, 100, 162), Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70),
            Color.FromArgb(44, 77, 117), Color.FromArgb(119, 44, 42), Color.FromArgb(95, 117, 48),
            Color.FromArgb(77, 59, 98), Color.FromArgb(39, 106, 124), Color.FromArgb(182, 87, 8)
        };

        private static float Px(Font f, Graphics g)
        {
            return f.SizeInPoints * g.DpiY / 72f;
        }

        private static void ApplyFont(Z.FontSpec fs, Font f, Graphics g)
        {
            if (f == null) return;
            fs.Family = f.FontFamily.Name;
            fs.Size = Px(f, g);
            fs.IsBold = f.Bold;
            fs.IsItalic = f.Italic;
            fs.Border.IsVisible = false;
            fs.Fill.IsVisible = false;
        }

        private static void SetupAxis(Z.Axis za, Axis2D a, Graphics g, bool qualitative, List<string> categories)
        {
            za.Title.Text = a.Title.Text ?? "";
            za.Title.IsVisible = a.Title.Visible && !string.IsNullOrEmpty(a.Title.Text);
            ApplyFont(za.Title.FontSpec, a.Title.Font, g);
            ApplyFont(za.Scale.FontSpec, a.Label.Font, g);
            // ZedGraph turns value-axis text by 90 degrees: its "upright" is 90 on the left, -90 on the right.
            za.Scale.FontSpec.Angle = za is Z.XAxis ? a.Label.Angle : za is Z.Y2Axis ? a.Label.Angle - 90 : a.Label.Angle + 90;
            za.Title.FontSpec.IsBold = false;
            if (qualitative)
            {
                za.Type = Z.AxisType.Text;
                za.Scale.TextLabels = categories.ToArray();
                za.MajorTic.IsBetweenLabels = true;
            }
            else
            {
                za.Type = a.Logarithmic ? Z.AxisType.Log : Z.AxisType.Linear;
                za.Scale.IsUseTenPower = false;
                za.Scale.MagAuto = false;
                if (a.Logarithmic) za.Scale.Format = "G6";
            }
            za.MajorTic.IsOpposite = false;
            za.MinorTic.IsOpposite = false;
            za.MajorGrid.IsZeroLine = false;
        }

        private sealed class PlotInfo
        {
            public Series Series;
            public Z.CurveItem Curve;
            public List<SeriesPoint> Points = new List<SeriesPoint>();
            public List<double> X = new List<double>();
            public List<double> Y = new List<double>();
            public List<double> Y2 = new List<double>(); // low end (stock) or NaN
            public bool IsBar, IsStock, IsLine;
            public int BarIndex;
            public float MarkerRadius;
            public Color StockColor;
            public bool ColorEach;
            public float StockWidth;
        }

        /// <summary>Draws the chart into bounds and returns where everything landed (for hit testing).</summary>
        internal ChartLayout Render(Graphics g, Rectangle bounds)
        {
            return Render(g, bounds, 1f);
        }

        private static Font Scaled(Font f, float scale)
        {
            return scale == 1f ? f : new Font(f.FontFamily, f.Size * scale, f.Style, f.Unit);
        }

        /// <summary>Draws the chart into bounds (sizes multiplied by scale) and returns where everything landed.</summary>
        internal ChartLayout Render(Graphics g, Rectangle bounds, float scale)
        {
            // The whole chart is drawn here through a ZedGraph GraphPane on GDI+, with the titles,
            // error bars, per-point bar colours and value labels painted by hand around it.
            // DevExpress draws with its own chart engine, so spacing, fonts and label placement
            // differ from a real ChartControl or XRChart.
            ChartLayout layout = new ChartLayout(bounds);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.FillRectangle(Brushes.White, bounds);

            RectangleF rest = new RectangleF(bounds.X + 4 * scale, bounds.Y + 4 * scale, Math.Max(10, bounds.Width - 8 * scale), Math.Max(10, bounds.Height - 8 * scale));

            // Titles: docked ones are stacked from the edge inwards in collection order.
            foreach (ChartTitle t in Titles)
            {
                if (!t.Visible || string.IsNullOrEmpty(t.Text)) continue;
                Font f = Scaled(t.Font ?? new Font("Tahoma", 12f), scale);
                using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    if (t.Dock == ChartTitleDockStyle.Left)
                    {
                        SizeF sz = g.MeasureString(t.Text, f, (int)Math.Max(1, rest.Height), sf);
                        RectangleF r = new RectangleF(rest.X, rest.Y, sz.Height, rest.Height);
                        System.Drawing.Drawing2D.GraphicsState st = g.Save();
                        g.TranslateTransform(r.X, r.Bottom);
                        g.RotateTransform(-90);
                        g.DrawString(t.Text, f, Brushes.Black, new RectangleF(0, 0, r.Height, r.Width), sf);
                        g.Restore(st);
                        layout.Regions.Add(new HitRegion(t, r));
                        rest.X += r.Width + 2 * scale;
                        rest.Width = Math.Max(10, rest.Width - r.Width - 2 * scale);
                    }
                    else
                    {
                        SizeF sz = g.MeasureString(t.Text, f, (int)Math.Max(1, rest.Width), sf);
                        float y = t.Dock == ChartTitleDockStyle.Bottom ? rest.Bottom - sz.Height : rest.Y;
                        RectangleF r = new RectangleF(rest.X, y, rest.Width, sz.Height);
                        g.DrawString(t.Text, f, Brushes.Black, r, sf);
                        layout.Regions.Add(new HitRegion(t, r));
                        if (t.Dock == ChartTitleDockStyle.Top) rest.Y += r.Height + 2 * scale;
                        rest.Height = Math.Max(10, rest.Height - r.Height - 2 * scale);
                    }
                }
            }

            Z.GraphPane pane = new Z.GraphPane(rest, "", "", "");
            layout.Pane = pane;
            pane.Title.IsVisible = false;
            pane.Border.IsVisible = false;
            pane.Fill = new Z.Fill(Color.White);
            pane.Chart.Fill = new Z.Fill(Color.White);
            pane.Chart.Border.Color = Color.Gray;
            // ZedGraph scales fonts, pens, symbols and ticks by rect length / (BaseDimension * 72):
            // choose BaseDimension so that factor is the wanted scale.
            float length = rest.Width;
            if (rest.Height > 0 && rest.Width / rest.Height > 1.5f) length = rest.Height * 1.5f;
            if (rest.Height > 0 && rest.Width / rest.Height < 1f / 1.5f) length = rest.Width * 1.5f;
            pane.IsFontsScaled = true;
            pane.IsPenWidthScaled = true;
            pane.BaseDimension = Math.Max(0.01f, length / (72f * scale));
            pane.Margin.All = 6;
            pane.BarSettings.Type = Z.BarType.Cluster;
            pane.BarSettings.MinClusterGap = 0.5f;

            // Argument axis: qualitative when the first series with points is (categories in order of appearance).
            bool qualitative = false;
            foreach (Series s in Series)
                if (s.Points.Count > 0) { qualitative = s.IsQualitative; break; }
            List<string> categories = new List<string>();
            Dictionary<string, int> catIndex = new Dictionary<string, int>();
            if (qualitative)
            {
                foreach (Series s in Series)
                    foreach (SeriesPoint p in s.Points)
                        if (!catIndex.ContainsKey(p.Argument))
                        {
                            catIndex[p.Argument] = categories.Count;
                            categories.Add(p.Argument);
                        }
                if (categories.Count == 0) qualitative = false;
            }

            SetupAxis(pane.XAxis, Diagram.AxisX, g, qualitative, categories);
            SetupAxis(pane.YAxis, Diagram.AxisY, g, false, null);
            pane.XAxis.MajorGrid.IsVisible = false;
            pane.YAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.Color = Color.LightGray;
            pane.YAxis.MajorGrid.DashOn = 1;
            pane.YAxis.MajorGrid.DashOff = 0;

            // Secondary value axes go to the right (ZedGraph's Y2 axes).
            Dictionary<Axis, int> y2Index = new Dictionary<Axis, int>();
            pane.Y2Axis.IsVisible = false;
            for (int i = 0; i < Diagram.SecondaryAxesY.Count; i++)
            {
                SecondaryAxisY a = Diagram.SecondaryAxesY[i];
                Z.Axis za = i == 0 ? (Z.Axis)pane.Y2Axis : pane.Y2AxisList[pane.Y2AxisList.Add(a.Name ?? "")];
                SetupAxis(za, a, g, false, null);
                za.IsVisible = false;
                y2Index[a] = i;
            }

            pane.Legend.IsVisible = false;
            pane.Legend.Position = Z.LegendPos.Right;
            pane.Legend.Border.Color = Color.Gray;
            ApplyFont(pane.Legend.FontSpec, Legend.Font, g);

            List<PlotInfo> plots = new List<PlotInfo>();
            int barCount = 0;
            foreach (Series s in Series) if (s.View is SideBySideBarSeriesView && s.Points.Count > 0) barCount++;

            int seriesIndex = 0;
            bool anyLegend = false;
            foreach (Series s in Series)
            {
                SeriesViewBase view = s.View;
                Color color = view.Color.IsEmpty ? Palette[seriesIndex % Palette.Length] : view.Color;
                seriesIndex++;
                if (s.Points.Count == 0) continue;

                PlotInfo info = new PlotInfo { Series = s };
                bool seriesQual = qualitative && s.IsQualitative;
                foreach (SeriesPoint p in s.Points)
                {
                    double x;
                    if (qualitative)
                    {
                        int ci;
                        if (seriesQual && catIndex.TryGetValue(p.Argument, out ci)) x = ci + 1;
                        else x = p.NumericArgument;
                    }
                    else x = p.NumericArgument;
                    if (double.IsNaN(x) || p.Values.Length == 0) continue;
                    info.Points.Add(p);
                    info.X.Add(x);
                    if (view is StockSeriesView)
                    {
                        double lo = p.Values[0], hi = p.Values.Length > 1 ? p.Values[1] : p.Values[0];
                        info.Y.Add(Math.Max(lo, hi));
                        info.Y2.Add(Math.Min(lo, hi));
                    }
                    else
                    {
                        info.Y.Add(p.Values[0]);
                        info.Y2.Add(double.NaN);
                    }
                }
                if (info.Points.Count == 0) continue;

                string legendLabel = s.ShowInLegend ? s.DisplayName : "";
                Z.CurveItem curve;
                if (view is StockSeriesView)
                {
                    // Drawn after the pane (see below); this invisible curve only makes the value
                    // range include both ends of every bar.
                    Z.PointPairList ppl = new Z.PointPairList();
                    for (int i = 0; i < info.X.Count; i++)
                    {
                        ppl.Add(info.X[i], info.Y[i]);
                        ppl.Add(info.X[i], info.Y2[i]);
                    }
                    Z.LineItem li = pane.AddCurve(legendLabel, ppl, color, Z.SymbolType.None);
                    li.Line.IsVisible = false;
                    info.IsStock = true;
                    info.StockColor = color;
                    info.StockWidth = Math.Max(1, ((StockSeriesView)view).LineThickness);
                    curve = li;
                }
                else if (view is SideBySideBarSeriesView)
                {
                    Z.PointPairList ppl = new Z.PointPairList();
                    for (int i = 0; i < info.X.Count; i++) ppl.Add(info.X[i], info.Y[i], i);
                    Z.BarItem bar = pane.AddBar(legendLabel, ppl, color);
                    // With ColorEach the bars are painted again below, each in its own palette colour.
                    bar.Bar.Fill = new Z.Fill(view.ColorEach ? Palette[0] : color);
                    info.ColorEach = view.ColorEach;
                    bar.Bar.Border.Color = ControlPaint.Dark(color);
                    info.IsBar = true;
                    info.BarIndex = plots.FindAll(pl => pl.IsBar).Count;
                    curve = bar;
                }
                else if (view is PointSeriesView)
                {
                    PointSeriesView pv = (PointSeriesView)view;
                    Z.PointPairList ppl = new Z.PointPairList(info.X.ToArray(), info.Y.ToArray());
                    Z.LineItem li = pane.AddCurve(legendLabel, ppl, color,
                        pv.PointMarkerOptions.Kind == MarkerKind.Triangle ? Z.SymbolType.Triangle : Z.SymbolType.Circle);
                    li.Line.IsVisible = false;
                    li.Symbol.Size = Math.Max(2, pv.PointMarkerOptions.Size);
                    li.Symbol.Fill = new Z.Fill(color);
                    info.MarkerRadius = li.Symbol.Size / 2f;
                    curve = li;
                }
                else
                {
                    LineSeriesView lv = (LineSeriesView)view;
                    Z.PointPairList ppl = new Z.PointPairList(info.X.ToArray(), info.Y.ToArray());
                    bool markers = lv.LineMarkerOptions.Visible;
                    Z.LineItem li = pane.AddCurve(legendLabel, ppl, color,
                        markers ? (lv.LineMarkerOptions.Kind == MarkerKind.Triangle ? Z.SymbolType.Triangle : Z.SymbolType.Circle) : Z.SymbolType.None);
                    li.Line.Width = Math.Max(1, lv.LineStyle.Thickness);
                    li.Symbol.Size = Math.Max(2, lv.LineMarkerOptions.Size);
                    li.Symbol.Fill = new Z.Fill(color);
                    if (lv.Kind == LineKind.Spline)
                    {
                        li.Line.IsSmooth = true;
                        li.Line.SmoothTension = 0.5f;
                    }
                    if (lv.Kind == LineKind.Area) li.Line.Fill = new Z.Fill(Color.FromArgb(140, color));
                    int yi;
                    if (lv.AxisY != null && y2Index.TryGetValue(lv.AxisY, out yi))
                    {
                        li.IsY2Axis = true;
                        li.YAxisIndex = yi;
                        pane.Y2AxisList[yi].IsVisible = true;
                    }
                    info.IsLine = true;
                    info.MarkerRadius = markers ? li.Symbol.Size / 2f : 0f;
                    curve = li;
                }
                curve.IsOverrideOrdinal = true;
                curve.Label.IsVisible = !string.IsNullOrEmpty(legendLabel);
                anyLegend |= curve.Label.IsVisible;
                info.Curve = curve;
                plots.Add(info);
            }
            pane.Legend.IsVisible = Legend.Visible && anyLegend;

            pane.AxisChange(g);
            pane.Draw(g);
            layout.ChartRect = pane.Chart.Rect;

            // Where the points landed, and their value labels.
            float categoryWidth = 0;
            if (qualitative)
                categoryWidth = Math.Abs(pane.XAxis.Scale.Transform(2.0) - pane.XAxis.Scale.Transform(1.0));
            else if (barCount > 0 && plots.Count > 0)
            {
                categoryWidth = float.MaxValue;
                foreach (PlotInfo pl in plots)
                    for (int i = 1; i < pl.X.Count; i++)
                    {
                        float d = Math.Abs(pane.XAxis.Scale.Transform(pl.X[i]) - pane.XAxis.Scale.Transform(pl.X[i - 1]));
                        if (d > 0) categoryWidth = Math.Min(categoryWidth, d);
                    }
                if (categoryWidth == float.MaxValue) categoryWidth = layout.ChartRect.Width / 4f;
            }
            float clusterWidth = categoryWidth / (1f + pane.BarSettings.MinClusterGap);

            foreach (PlotInfo pl in plots)
            {
                Z.Axis yAxis = pl.Curve.GetYAxis(pane);
                SeriesElementLayout sl = new SeriesElementLayout { Series = pl.Series, IsLine = pl.IsLine };
                for (int i = 0; i < pl.Points.Count; i++)
                {
                    if (!IsDrawable(pane.XAxis, pl.X[i]) || !IsDrawable(yAxis, pl.Y[i])) continue;
                    float px = pane.XAxis.Scale.Transform(pl.X[i]);
                    float py = yAxis.Scale.Transform(pl.Y[i]);
                    RectangleF hit;
                    if (pl.IsBar)
                    {
                        int nb = Math.Max(1, barCount);
                        float bw = clusterWidth / nb;
                        float left = px - clusterWidth / 2f + pl.BarIndex * bw;
                        float baseY = yAxis.Scale.Transform(Math.Max(yAxis.Scale.Min, Math.Min(0, yAxis.Scale.Max)));
                        if (yAxis.Type == Z.AxisType.Log) baseY = layout.ChartRect.Bottom;
                        hit = RectangleF.FromLTRB(left, Math.Min(py, baseY), left + bw, Math.Max(py, baseY));
                        string coords;
                        if (((Z.BarItem)pl.Curve).GetCoords(pane, i, out coords))
                        {
                            string[] c = coords.Split(',');
                            float l, t, r, b;
                            if (c.Length == 4 && float.TryParse(c[0], NumberStyles.Float, CultureInfo.InvariantCulture, out l)
                                && float.TryParse(c[1], NumberStyles.Float, CultureInfo.InvariantCulture, out t)
                                && float.TryParse(c[2], NumberStyles.Float, CultureInfo.InvariantCulture, out r)
                                && float.TryParse(c[3], NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                                hit = RectangleF.FromLTRB(Math.Min(l, r), Math.Min(t, b), Math.Max(l, r), Math.Max(t, b));
                        }
                        if (pl.ColorEach)
                        {
                            using (SolidBrush br = new SolidBrush(Palette[i % Palette.Length]))
                                g.FillRectangle(br, hit);
                            using (Pen pen = new Pen(ControlPaint.Dark(Palette[i % Palette.Length]), scale))
                                g.DrawRectangle(pen, hit.X, hit.Y, hit.Width, hit.Height);
                        }
                        px = hit.X + hit.Width / 2f;
                        py = hit.Top;
                    }
                    else if (pl.IsStock)
                    {
                        float low = IsDrawable(yAxis, pl.Y2[i]) ? yAxis.Scale.Transform(pl.Y2[i]) : layout.ChartRect.Bottom;
                        hit = RectangleF.FromLTRB(px - 5, Math.Min(py, low), px + 5, Math.Max(py, low));
                        if (pl.Y[i] != pl.Y2[i]) DrawErrorBar(g, layout.ChartRect, pl.StockColor, pl.StockWidth * scale, 4 * scale, px, py, low);
                    }
                    else
                    {
                        float r = Math.Max(4f, pl.MarkerRadius + 2f);
                        hit = new RectangleF(px - r, py - r, 2 * r, 2 * r);
                    }
                    sl.PointHits.Add(new KeyValuePair<SeriesPoint, RectangleF>(pl.Points[i], hit));
                    sl.Screen.Add(new PointF(px, py));

                    SeriesLabelBase lab = pl.Series.Label;
                    if (lab != null && lab.Visible && !pl.IsStock && layout.ChartRect.Contains(px, py))
                        DrawPointLabel(g, lab, pl.Series.PointOptions.ValueNumericOptions.FormatValue(pl.Y[i]), px, py, scale);
                }
                layout.Series.Add(sl);
            }

            // Error bars are drawn over the pane; markers of point series go back on top of them.
            if (plots.Exists(pl => pl.IsStock))
            {
                System.Drawing.Drawing2D.GraphicsState st = g.Save();
                g.SetClip(layout.ChartRect);
                foreach (PlotInfo pl in plots)
                    if (pl.Series.View is PointSeriesView)
                        pl.Curve.Draw(g, pane, pane.CurveList.IndexOf(pl.Curve), pane.CalcScaleFactor());
                g.Restore(st);
            }

            // Axes and their titles as hit regions.
            RectangleF cr = layout.ChartRect;
            RectangleF pr = pane.Rect;
            RectangleF legendRect = pane.Legend.IsVisible ? pane.Legend.Rect : RectangleF.Empty;
            float xTitleH = pane.XAxis.Title.IsVisible ? g.MeasureString(pane.XAxis.Title.Text, Scaled(Diagram.AxisX.Title.Font, scale)).Height : 0f;
            RectangleF xBand = RectangleF.FromLTRB(cr.Left, cr.Bottom, cr.Right, Math.Max(cr.Bottom + 1, pr.Bottom));
            if (xTitleH > 0)
                layout.Regions.Add(new HitRegion(Diagram.AxisX.Title, RectangleF.FromLTRB(xBand.Left, Math.Max(xBand.Top, xBand.Bottom - xTitleH - 2), xBand.Right, xBand.Bottom)));
            layout.Regions.Add(new HitRegion(Diagram.AxisX, RectangleF.FromLTRB(xBand.Left, xBand.Top - 2, xBand.Right, Math.Max(xBand.Top + 4, xBand.Bottom - xTitleH - 2))));
            float yTitleH = pane.YAxis.Title.IsVisible ? g.MeasureString(pane.YAxis.Title.Text, Scaled(Diagram.AxisY.Title.Font, scale)).Height : 0f;
            RectangleF yBand = RectangleF.FromLTRB(pr.Left, cr.Top, cr.Left, cr.Bottom);
            if (yTitleH > 0)
                layout.Regions.Add(new HitRegion(Diagram.AxisY.Title, RectangleF.FromLTRB(yBand.Left, yBand.Top, Math.Min(yBand.Right, yBand.Left + yTitleH + 2), yBand.Bottom)));
            layout.Regions.Add(new HitRegion(Diagram.AxisY, RectangleF.FromLTRB(Math.Min(yBand.Right - 4, yBand.Left + yTitleH + 2), yBand.Top, yBand.Right + 2, yBand.Bottom)));
            if (pane.Y2Axis.IsVisible && Diagram.SecondaryAxesY.Count > 0)
            {
                float right = legendRect.IsEmpty || legendRect.Left < cr.Right ? pr.Right - pane.Margin.Right : legendRect.Left;
                layout.Regions.Add(new HitRegion(Diagram.SecondaryAxesY[0], RectangleF.FromLTRB(cr.Right - 2, cr.Top, Math.Max(cr.Right + 4, right), cr.Bottom)));
            }
            if (!legendRect.IsEmpty) layout.Regions.Add(new HitRegion(Legend, legendRect));
            layout.Diagram = Diagram;
            LastLayout = layout;
            return layout;
        }

        private static bool IsDrawable(Z.Axis axis, double v)
        {
            if (double.IsNaN(v) || double.IsInfinity(v)) return false;
            return axis.Type != Z.AxisType.Log || v > 0;
        }

        private static void DrawErrorBar(Graphics g, RectangleF clip, Color color, float width, float cap, float x, float top, float bottom)
        {
            System.Drawing.Drawing2D.GraphicsState st = g.Save();
            g.SetClip(clip);
            using (Pen pen = new Pen(color, width))
            {
                g.DrawLine(pen, x, top, x, bottom);
                g.DrawLine(pen, x - cap, top, x + cap, top);
                g.DrawLine(pen, x - cap, bottom, x + cap, bottom);
            }
            g.Restore(st);
        }

        private static void DrawPointLabel(Graphics g, SeriesLabelBase lab, string text, float px, float py, float scale)
        {
            Font f = Scaled(lab.Font ?? new Font("Tahoma", 8.25f), scale);
            SizeF sz = g.MeasureString(text, f);
            float len = Math.Max(0, lab.LineLength) * scale;
            System.Drawing.Drawing2D.GraphicsState st = g.Save();
            g.TranslateTransform(px, py);
            g.RotateTransform(-lab.LabelAngle);
            if (len > 0) g.DrawLine(Pens.Gray, 0, 0, 0, -len);
            RectangleF r = new RectangleF(-sz.Width / 2f, -len - sz.Height, sz.Width, sz.Height);
            g.FillRectangle(Brushes.White, r);
            if (lab.Border.Visible) g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width, r.Height);
            g.DrawString(text, f, Brushes.Black, r.X, r.Y);
            g.Restore(st);
        }
    }

    internal sealed class HitRegion
    {
        public HitRegion(object obj, RectangleF rect) { Object = obj; Rect = rect; }
        public object Object;
        public RectangleF Rect;
    }

    internal sealed class SeriesElementLayout
    {
        public Series Series;
        public bool IsLine;
        public List<KeyValuePair<SeriesPoint, RectangleF>> PointHits = new List<KeyValuePair<SeriesPoint, RectangleF>>();
        public List<PointF> Screen = new List<PointF>();
    }

    /// <summary>Where a chart drawing put things: the ZedGraph pane, point rectangles, titles, axes.</summary>
    internal sealed class ChartLayout
    {
        public ChartLayout(Rectangle bounds) { Bounds = bounds; }

        public Rectangle Bounds;
        public Z.GraphPane Pane;
        public RectangleF ChartRect;
        public XYDiagram Diagram;
        public List<HitRegion> Regions = new List<HitRegion>();
        public List<SeriesElementLayout> Series = new List<SeriesElementLayout>();

        public RectangleF RectOf(object obj)
        {
            foreach (HitRegion r in Regions) if (ReferenceEquals(r.Object, obj)) return r.Rect;
            return RectangleF.Empty;
        }

        /// <summary>
        /// Hit testing works only from the rectangles and screen points saved by the last Render
        /// call. It reports a single object, series and point. DevExpress's hit information also
        /// covers parts this layout does not record, such as axis labels, the legend's items and
        /// the chart's own elements.
        /// </summary>
        public ChartHitInfo HitTest(Point p, Chart chart)
        {
            // Titles and legend lie outside the plot; then points (last drawn on top), then lines.
            foreach (HitRegion r in Regions)
                if ((r.Object is ChartTitle || r.Object is Legend) && r.Rect.Contains(p))
                    return new ChartHitInfo(p, r.Object, null, null);
            if (ChartRect.Contains(p))
            {
                for (int s = Series.Count - 1; s >= 0; s--)
                {
                    SeriesElementLayout sl = Series[s];
                    for (int i = sl.PointHits.Count - 1; i >= 0; i--)
                        if (sl.PointHits[i].Value.Contains(p))
                            return new ChartHitInfo(p, sl.Series, sl.Series, sl.PointHits[i].Key);
                }
                for (int s = Series.Count - 1; s >= 0; s--)
                {
                    SeriesElementLayout sl = Series[s];
                    if (!sl.IsLine) continue;
                    for (int i = 1; i < sl.Screen.Count; i++)
                        if (DistanceToSegment(p, sl.Screen[i - 1], sl.Screen[i]) <= 4f)
                            return new ChartHitInfo(p, sl.Series, sl.Series, null);
                }
                return new ChartHitInfo(p, Diagram, null, null);
            }
            foreach (HitRegion r in Regions)
                if (r.Object is AxisTitle && r.Rect.Contains(p)) return new ChartHitInfo(p, r.Object, null, null);
            foreach (HitRegion r in Regions)
                if (r.Object is Axis && r.Rect.Contains(p)) return new ChartHitInfo(p, r.Object, null, null);
            return new ChartHitInfo(p, chart, null, null);
        }

        private static float DistanceToSegment(Point p, PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float len2 = dx * dx + dy * dy;
            float t = len2 <= 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            float cx = a.X + t * dx - p.X, cy = a.Y + t * dy - p.Y;
            return (float)Math.Sqrt(cx * cx + cy * cy);
        }
    }
}
