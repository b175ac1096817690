/*
 * Checks two pieces of shared configuration. Setting the static Config.SoftType to a known variant
 * name must store that name and select that variant's ten-byte PublicHead, and an unknown name
 * must throw ArgumentException and leave both unchanged. TabControlServeH's draw handler must
 * paint the selected tab header differently from the others. Config keeps its values between
 * tests, so the tests that read it set SoftType first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ManagerCenter.Confige;
using Xunit;

namespace ManagerCenter.Confige.Tests
{
    public class ConfigTests
    {
        [Theory]
        [InlineData("Dravevio", new byte[] { 0x47, 0x56, 0x53, 0x38, 0x30, 0x31, 0xA5, 0xA5, 0xA5, 0xA5 })]
        [InlineData("UMT", new byte[] { 0x47, 0x56, 0x53, 0xCC, 0xCE, 0xCF, 0xCE, 0xCF, 0xC8, 0x00 })]
        [InlineData("H", new byte[] { 0x47, 0x56, 0x53, 0x47, 0x56, 0x53, 0xA5, 0xA5, 0xA5, 0xA5 })]
        public void SoftType_SetsTheVariantsPublicHead(string variant, byte[] head)
        {
            Config.SoftType = variant;
            Assert.Equal(variant, Config.SoftType);
            // Assert.Equal on two byte arrays compares them element by element, so each byte of
            // the head must match the expected one.
            Assert.Equal(head, Config.PublicHead);
        }

        [Fact]
        public void SoftType_Unknown_ThrowsAndKeepsVariantAndHead()
        {
            // A known value is set first, so the check below does not depend on which test ran
            // before.
            Config.SoftType = "UMT";
            byte[] head = Config.PublicHead;
            Assert.Throws<ArgumentException>(() => Config.SoftType = "X");
            Assert.Equal("UMT", Config.SoftType);
            // Assert.Same checks the reference, so a rejected name must not replace PublicHead
            // even with an equal copy.
            Assert.Same(head, Config.PublicHead);
        }
    }

    public class TabControlServeHTests
    {
        [Fact]
        public void TabControlDrawItem_FillsSelectedHeaderWithGradient_AndOthersWithControlColour()
        {
            using (TabControl tabs = new TabControl { DrawMode = TabDrawMode.OwnerDrawFixed, Size = new Size(300, 100) })
            using (Bitmap bitmap = new Bitmap(300, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                tabs.TabPages.Add("First");
                tabs.TabPages.Add("Second");
                tabs.CreateControl();
                Rectangle selected = tabs.GetTabRect(0);
                Rectangle other = tabs.GetTabRect(1);
                TabControlServeH serve = new TabControlServeH();
                // The draw calls go to the Graphics of an off-screen bitmap, so the test can read
                // pixels without showing a window; tab 0 is passed as Selected and tab 1 as None.
                serve.TabControl_DrawItem(tabs, new DrawItemEventArgs(g, tabs.Font, selected, 0, DrawItemState.Selected));
                serve.TabControl_DrawItem(tabs, new DrawItemEventArgs(g, tabs.Font, other, 1, DrawItemState.None));

                Color control = SystemColors.Control;
                // Pixels one step inside the corner keep clear of the header border. The colours
                // are compared through ToArgb because Color equality also compares how the colour
                // was named, and SystemColors.Control would not equal a plain pixel colour with
                // the same channels.
                Color otherCorner = bitmap.GetPixel(other.Left + 1, other.Top + 1);
                Assert.Equal(control.ToArgb(), otherCorner.ToArgb());
                Color topLeft = bitmap.GetPixel(selected.Left + 1, selected.Top + 1);
                Color bottomRight = bitmap.GetPixel(selected.Right - 2, selected.Bottom - 2);
                Assert.NotEqual(control.ToArgb(), topLeft.ToArgb());
                // A gradient needs two opposite corners of the selected header to differ, while a
                // flat fill would make them equal.
                Assert.NotEqual(topLeft.ToArgb(), bottomRight.ToArgb());
            }
        }
    }
}
