/*
 * Makes each TabControl page span the whole client rectangle: message 4904 is answered with 1
 * without the base handler, and DisplayRectangle returns ClientRectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HandyModule
{
    public class TablessControl : TabControl
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 4904)
            {
                m.Result = (IntPtr)1;
            }
            else
            {
                // Every other message gets the normal TabControl handling.
                base.WndProc(ref m);
            }
        }

        // The page fills the whole control, where no message 4904 comes (Mono).
        public override Rectangle DisplayRectangle => ClientRectangle;

        /// <summary>
        /// Sets flat-button tabs with zero padding and a fixed 8.25-point regular font.
        /// </summary>
        public TablessControl()
        {
            Appearance = TabAppearance.FlatButtons;
            Padding = new Point(0, 0);
            Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        }
    }
}
