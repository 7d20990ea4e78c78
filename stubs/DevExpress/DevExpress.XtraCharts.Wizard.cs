// Stand-in for the DevExpress.XtraCharts.Wizard namespace (DevExpress WinForms chart wizard), which is
// not to be had here. Written from the callers in this repository ("chart properties" command of the
// AQ/AQS products): the wizard's pages and groups can be unregistered and axis-page tabs hidden, and
// ShowDialog opens a small dialog for what is left: the chart title (chart page), the legend (legend
// page) and the axis titles and logarithmic scales (axis page). OK applies the edits to the chart.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraCharts.Wizard
{
    /// <summary>
    /// Imitates the DevExpress chart wizard with one small dialog: ShowDialog offers the chart
    /// title, legend visibility and, for an XYDiagram, the X and Y axis titles and logarithmic
    /// flags, each only while its page is registered, and writes them to the chart on OK.
    /// DevExpress shows a full wizard with pages for the chart's parts; this stub has none of the
    /// other settings.
    /// </summary>
    public enum AxisPageTab { AxisLabels, ConstantLines, GridLines, Numeric, Strips, Option, General, Constant_Lines, Scale_Break }

    public class WizardPageBase
    {
        internal WizardPageBase() { }
        internal bool Registered = true;
    }

    public class WizardAxisPage : WizardPageBase
    {
        internal WizardAxisPage() { HiddenPageTabs = new List<AxisPageTab>(); }

        /// <summary>
        /// Nothing in this stub reads this list, so the axis fields appear whatever tabs it holds,
        /// whereas DevExpress hides the listed tabs of the axis page.
        /// </summary>
        public List<AxisPageTab> HiddenPageTabs { get; private set; }
    }

    public class WizardGroup
    {
        internal WizardGroup() { }
        internal bool Registered = true;

        public void UnregisterPage(WizardPageBase page)
        {
            if (page != null) page.Registered = false;
        }
    }

    public class ChartWizard
    {
        private readonly ChartControl chart;

        public ChartWizard(ChartControl chart)
        {
            this.chart = chart;
            ConstructionGroup = new WizardGroup();
            PresentationGroup = new WizardGroup();
            ChartPage = new WizardPageBase();
            DiagramPage = new WizardPageBase();
            PanePage = new WizardPageBase();
            SeriesViewPage = new WizardPageBase();
            SeriesLabelsPage = new WizardPageBase();
            LegendPage = new WizardPageBase();
            AxisPage = new WizardAxisPage();
        }

        public WizardGroup ConstructionGroup { get; private set; }
        public WizardGroup PresentationGroup { get; private set; }
        public WizardPageBase ChartPage { get; private set; }
        public WizardPageBase DiagramPage { get; private set; }
        public WizardPageBase PanePage { get; private set; }
        public WizardPageBase SeriesViewPage { get; private set; }
        public WizardPageBase SeriesLabelsPage { get; private set; }
        public WizardPageBase LegendPage { get; private set; }
        public WizardAxisPage AxisPage { get; private set; }

        public void UnregisterGroup(WizardGroup group)
        {
            if (group != null) group.Registered = false;
        }

        /// <summary>
        /// Only PresentationGroup is checked, so unregistering ConstructionGroup changes nothing
        /// here. Unregistering DiagramPage, PanePage, SeriesViewPage or SeriesLabelsPage changes
        /// nothing either, since this stub has no fields for them.
        /// </summary>
        private bool Shows(WizardPageBase page)
        {
            return page.Registered && PresentationGroup.Registered;
        }

        public DialogResult ShowDialog()
        {
            XYDiagram diagram = chart.Diagram as XYDiagram;
            using (Form form = new Form())
            {
                form.Text = "Chart Wizard";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;

                TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(10), AutoSize = true };
                table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260));

                TextBox chartTitle = null, xTitle = null, yTitle = null;
                CheckBox legend = null, xLog = null, yLog = null;

                if (Shows(ChartPage))
                {
                    chartTitle = AddText(table, "Chart title:", chart.Titles.Count > 0 ? chart.Titles[0].Text : "");
                }
                if (Shows(LegendPage))
                {
                    legend = AddCheck(table, "Show legend", chart.Legend.Visible);
                }
                if (Shows(AxisPage) && diagram != null)
                {
                    xTitle = AddText(table, "X axis title:", diagram.AxisX.Title.Text);
                    xLog = AddCheck(table, "X axis logarithmic", diagram.AxisX.Logarithmic);
                    yTitle = AddText(table, "Y axis title:", diagram.AxisY.Title.Text);
                    yLog = AddCheck(table, "Y axis logarithmic", diagram.AxisY.Logarithmic);
                }

                FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(6) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.Add(table);
                form.Controls.Add(buttons);
                form.ClientSize = new Size(420, Math.Max(120, table.RowCount * 30 + 70));

                DialogResult result = form.ShowDialog();
                if (result != DialogResult.OK) return result;

                if (chartTitle != null)
                {
                    if (chart.Titles.Count == 0 && chartTitle.Text.Length > 0) chart.Titles.Add(new ChartTitle());
                    if (chart.Titles.Count > 0)
                    {
                        chart.Titles[0].Text = chartTitle.Text;
                        chart.Titles[0].Visible = chartTitle.Text.Length > 0;
                    }
                }
                if (legend != null) chart.Legend.Visible = legend.Checked;
                if (diagram != null && xTitle != null)
                {
                    diagram.AxisX.Title.Text = xTitle.Text;
                    diagram.AxisX.Title.Visible = xTitle.Text.Length > 0;
                    diagram.AxisX.Logarithmic = xLog.Checked;
                    diagram.AxisX.LogarithmicBase = 10;
                    diagram.AxisY.Title.Text = yTitle.Text;
                    diagram.AxisY.Title.Visible = yTitle.Text.Length > 0;
                    diagram.AxisY.Logarithmic = yLog.Checked;
                    diagram.AxisY.LogarithmicBase = 10;
                }
                return result;
            }
        }

        private static TextBox AddText(TableLayoutPanel table, string caption, string value)
        {
            table.RowCount++;
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 7, 3, 3) });
            TextBox box = new TextBox { Text = value ?? "", Dock = DockStyle.Fill };
            table.Controls.Add(box);
            return box;
        }

        private static CheckBox AddCheck(TableLayoutPanel table, string caption, bool value)
        {
            table.RowCount++;
            table.Controls.Add(new Label { Text = "", AutoSize = true });
            CheckBox box = new CheckBox { Text = caption, Checked = value, AutoSize = true };
            table.Controls.Add(box);
            return box;
        }
    }
}
