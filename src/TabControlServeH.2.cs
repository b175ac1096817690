/*
 * Owner-draws one tab per DrawItem call. The selected tab is filled with a diagonal gradient
 * between the highlight colours, and other tabs with the plain control colour. The page caption is
 * then drawn centred and black, using the control's own font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace ManagerCenter.Confige
{
    public class TabControlServeH
    {
        public void TabControl_DrawItem(TabControl tabcontrol, DrawItemEventArgs e)
        {
            Rectangle fullrect;
            RectangleF rect;
            Font currentFont;
            Brush bgBrush, textBrush;
            // Only the tab whose index equals SelectedIndex gets the bold font and the gradient.
            if (e.Index == tabcontrol.SelectedIndex)
            {
                currentFont = new Font(e.Font, FontStyle.Bold);
                // The brushes and fonts created here are disposed at the end of this method.
                bgBrush = new LinearGradientBrush(e.Bounds, SystemColors.Highlight, SystemColors.HighlightText, LinearGradientMode.BackwardDiagonal);
                textBrush = Brushes.Black;
            }
            else
            {
                currentFont = e.Font;
                bgBrush = new SolidBrush(SystemColors.Control);
                textBrush = new SolidBrush(Color.Black);
            }
            string tabname;
            tabname = tabcontrol.TabPages[e.Index].Text;

            StringFormat sf = new StringFormat();

            e.Graphics.FillRectangle(bgBrush, e.Bounds);
            Rectangle r = e.Bounds;

            // The caption is laid out in the GetTabRect rectangle, while the fill uses e.Bounds.
            fullrect = tabcontrol.GetTabRect(e.Index);
            rect = fullrect;



            Graphics g = e.Graphics;
            StringFormat stringFormat = new StringFormat();

            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Center;

            Font font = tabcontrol.Font;
            SolidBrush redSolidBrush = new SolidBrush(Color.Black);
            g.DrawString(tabcontrol.TabPages[e.Index].Text, font, redSolidBrush, rect, stringFormat);
            redSolidBrush.Dispose();
            stringFormat.Dispose();
            sf.Dispose();
            bgBrush.Dispose();
            // Brushes.Black is a shared system brush and must not be disposed, so only the
            // SolidBrush from the unselected branch is disposed.
            if (textBrush != Brushes.Black)
                textBrush.Dispose();
            // The unselected branch reuses e.Font, which belongs to the event args, so only the
            // bold copy is disposed.
            if (currentFont != e.Font)
                currentFont.Dispose();
        }
    }
}
