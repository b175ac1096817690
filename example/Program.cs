/*
 * Example: Example.exe <Class> <ID bytes in hex> [Type Num]; Type and Num follow a full six-byte ID.
 * prints the IP that the class gives for the ID, the ID it gives back for that IP and, with Type
 * and Num, the multicast IP. Example.exe tabs opens three owner-drawn tab headers.
 */
using System;
using System.Windows.Forms;
using ManagerCenter.Confige;

namespace Example
{
    class Program
    {
        /// <summary>
        /// STAThread is needed because ShowTabs runs a Windows Forms message loop on this thread.
        /// Main returns 0 on success and 1 for bad usage or an unknown class name.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // The tabs mode is tested before the argument count, because a single argument would
            // otherwise fail that count check.
            if (args.Length == 1 && args[0] == "tabs")
            {
                ShowTabs();
                return 0;
            }
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example.exe <Class> <ID bytes in hex> [Type Num] | tabs");
                return 1;
            }
            // The ID is the next six arguments, zero-filled when fewer are given; Type and Num follow it.
            byte[] id = new byte[6];
            // The loop stops at index 6, so args[1] to args[6] fill id[0] to id[5]. Each argument
            // is parsed as hex, so "61" gives 0x61; text that is not hex, or does not fit in a
            // byte, throws from Convert.ToByte.
            for (int i = 1; i < args.Length && i <= 6; i++)
            {
                id[i - 1] = Convert.ToByte(args[i], 16);
            }
            // Exactly nine arguments are needed: the class, six ID bytes, Type and Num. With eight
            // arguments args[7] is ignored, and with ten or more no multicast address is computed.
            bool multicast = args.Length == 9;
            int type = multicast ? int.Parse(args[7]) : 0;
            int num = multicast ? int.Parse(args[8]) : 0;
            // group stays null unless a multicast address is computed, and the Header case never
            // sets it, so Header prints no multicast line even with nine arguments.
            byte[] ip, back, group = null;
            switch (args[0])
            {
#pragma warning disable 618
                // Warning 618, use of an obsolete member, is silenced only around the static
                // Header calls.
                case "Header":
                    ip = Header.Change_IDToIP(id);
                    // The reverse call gets a copy of ip, so the IP printed below is what
                    // Change_IDToIP returned, whatever the reverse conversion does with its
                    // argument.
                    back = Header.Change_IPToID((byte[])ip.Clone());
                    break;
#pragma warning restore 618
                case "IPIDH":
                    IPIDH h = new IPIDH();
                    ip = h.Change_IDToIP(id);
                    back = h.Change_IPToID((byte[])ip.Clone());
                    if (multicast) group = h.Get_MulticastIP(type, num, id);
                    break;
                case "IPIDH_1":
                    IPIDH_1 h1 = new IPIDH_1();
                    ip = h1.Change_IDToIP(id);
                    back = h1.Change_IPToID((byte[])ip.Clone());
                    if (multicast) group = h1.Get_MulticastIP(type, num, id);
                    break;
                case "IPIDDravevio":
                    IPIDDravevio d = new IPIDDravevio();
                    ip = d.Change_IDToIP(id);
                    back = d.Change_IPToID((byte[])ip.Clone());
                    if (multicast) group = d.Get_MulticastIP(type, num, id);
                    break;
                case "IPIDDravevio_Mode_80x32":
                    IPIDDravevio_Mode_80x32 d80 = new IPIDDravevio_Mode_80x32();
                    ip = d80.Change_IDToIP(id);
                    back = d80.Change_IPToID((byte[])ip.Clone());
                    if (multicast) group = d80.Get_MulticastIP(type, num, id);
                    break;
                case "IPIDUMD":
                    IPIDUMD u = new IPIDUMD();
                    ip = u.Change_IDToIP(id);
                    back = u.Change_IPToID((byte[])ip.Clone());
                    if (multicast) group = u.Get_MulticastIP(type, num, id);
                    break;
                // Returning here lets the compiler accept the uses of ip and back after the
                // switch, since every other case assigns both.
                default:
                    Console.Error.WriteLine("unknown class " + args[0]);
                    return 1;
            }
            // Joining the bytes prints them in decimal, so { 10, 30, 197, 1 } is printed as
            // 10.30.197.1.
            Console.WriteLine("IP: " + string.Join(".", ip));
            // BitConverter writes "61-12-03-05-02-01"; replacing the dashes gives the same spaced
            // hex form as the input arguments, which makes the round trip easy to compare.
            Console.WriteLine("ID: " + BitConverter.ToString(back).Replace("-", " "));
            if (group != null)
            {
                Console.WriteLine("Multicast IP: " + string.Join(".", group));
            }
            return 0;
        }

        /// <summary>
        /// OwnerDrawFixed makes the TabControl raise DrawItem for each tab header. The handler is
        /// given the TabControl itself rather than sender. Application.Run blocks until the form is
        /// closed.
        /// </summary>
        static void ShowTabs()
        {
            Form form = new Form { Text = "TabControlServeH", Width = 400, Height = 200 };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill, DrawMode = TabDrawMode.OwnerDrawFixed };
            tabs.TabPages.Add("First");
            tabs.TabPages.Add("Second");
            tabs.TabPages.Add("Third");
            TabControlServeH serve = new TabControlServeH();
            tabs.DrawItem += (sender, e) => serve.TabControl_DrawItem(tabs, e);
            form.Controls.Add(tabs);
            Application.Run(form);
        }
    }
}
