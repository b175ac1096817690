/*
 * Provides a TabControl DrawItem handler whose body draws nothing.
 */
using System.Windows.Forms;

namespace ManagerCenter.Confige
{
    public class TabControlServeDravevio
    {
        public void TabControl_DrawItem(TabControl tabcontrol, DrawItemEventArgs e)
        {
        }
    }
}
