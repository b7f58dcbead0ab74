/*
 * A tab control drawn entirely with the current theme instead of native visuals. It paints the
 * background, a bordered surface frame around the page area, and flat tabs, with an accent strip
 * on the selected tab. Tabs have a fixed size that changes only when UpdateItemSize is called, for
 * example after tab titles or the font change.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ApiClient.Themes
{
    public class ThemedTabControl : TabControl
    {
        public ThemedTabControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SizeMode = TabSizeMode.Fixed;
        }

        public void UpdateItemSize()
        {
            int w = 0;
            foreach (TabPage tp in TabPages)
                w = Math.Max(w, TextRenderer.MeasureText(tp.Text, Font).Width);
            // Width is the longest title plus 28 px, and height is the height of "Ag" plus 14 px.
            // Example: a longest title 60 px wide and "Ag" 20 px tall give 88 x 34 tabs.
            var size = new Size(w + 28, TextRenderer.MeasureText("Ag", Font).Height + 14);
            if (ItemSize != size) ItemSize = size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var theme = ThemeManager.Current;
            var g = e.Graphics;
            g.Clear(theme.Background);

            if (TabCount > 0)
            {
                var rect = DisplayRectangle;
                // Grows the page area by 4 px on each side to form a frame, clipped to the client
                // area so the border stays inside the control.
                rect.Inflate(4, 4);
                rect.Intersect(ClientRectangle);
                using var fill = new SolidBrush(theme.Surface);
                using var pen = new Pen(theme.Border);
                g.FillRectangle(fill, rect);
                // Subtracting 1 from width and height keeps the outline's right and bottom edges
                // inside rect.
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }

            for (int i = 0; i < TabCount; i++)
            {
                var r = GetTabRect(i);
                var selected = i == SelectedIndex;
                using var brush = new SolidBrush(selected ? theme.Surface : theme.Background);
                g.FillRectangle(brush, r);

                if (selected)
                {
                    using var indicator = new SolidBrush(theme.Accent);
                    // A 2 px accent strip along the selected tab's top edge.
                    g.FillRectangle(indicator, r.X, r.Y, r.Width, 2);
                }

                TextRenderer.DrawText(g, TabPages[i].Text, Font, r,
                    selected ? theme.Text : theme.MutedText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
