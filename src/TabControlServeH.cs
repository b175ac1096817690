/*
 * Paints one header of an owner-drawn TabControl per call and belongs in its DrawItem event, which
 * WinForms raises only when DrawMode is OwnerDrawFixed. The selected tab gets a diagonal gradient
 * from Highlight to HighlightText over e.Bounds, and other tabs get a solid Control fill. The
 * caption is then drawn in black with the control's font, centered both ways.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ManagerCenter.Confige
{
    public class TabControlServeH
    {
        public void TabControl_DrawItem(TabControl tabcontrol, DrawItemEventArgs e)
        {
            Brush forebrush;
            Brush backbrush;
            Font tabfont;
            // SelectedIndex is -1 when no tab is selected, and then every tab takes the plain
            // branch.
            if (e.Index == tabcontrol.SelectedIndex)                                   //#tabcontrol.SelectedIndex当前选中项的索引，如果未选中，则为-1
            {
                //为选定的选项卡设置字体和画笔
                tabfont = new Font(e.Font, FontStyle.Bold);
                //#以Bold一样的字体初始化FONT，noBold及其他属性相同
                backbrush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, SystemColors.Highlight, SystemColors.HighlightText, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal);
                //#创建LinearGradientBrush，起始色为Highlight，中止色为HighlightText
                forebrush = Brushes.Black;
                //#创建新的画笔new SolidBrush（System.Drawing.Color）
            }
            else
            {
                tabfont = e.Font;
                backbrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Control);
                forebrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            }

            //为所有选项卡设置背景色
            e.Graphics.FillRectangle(backbrush, e.Bounds);

            // GetTabRect returns the rectangle of the tab being drawn, and centering on both axes
            // inside it places the caption mid-header.
            Rectangle _Rect = tabcontrol.GetTabRect(e.Index);
            RectangleF _Rectf = _Rect;
            Graphics g = e.Graphics;
            StringFormat _StringFormat = new StringFormat();
            _StringFormat.LineAlignment = StringAlignment.Center;
            _StringFormat.Alignment = StringAlignment.Center;
            Font _Font = tabcontrol.Font;
            SolidBrush _FontBrush = new SolidBrush(Color.Black);
            g.DrawString(tabcontrol.TabPages[e.Index].Text, _Font, _FontBrush, _Rectf, _StringFormat);
            // Release what was made for this call; Brushes.Black and e.Font are shared and stay.
            _FontBrush.Dispose();
            _StringFormat.Dispose();
            backbrush.Dispose();
            if (forebrush != Brushes.Black)
                forebrush.Dispose();
            if (tabfont != e.Font)
                tabfont.Dispose();
        }
    }
}
