/*
 * Modal message box through which the converters tell the user that an ID field is out of range.
 * It maps its own button and icon names onto a Windows Forms MessageBox.
 */
using System.Windows.Forms;

namespace ManagerCenter.Base
{
    public class CYMessageBox
    {
        /// <summary>
        /// OK and btnOK show one OK button; AffirmCancle shows OK and Cancel.
        /// </summary>
        public enum CYButtons
        {
            OK,
            btnOK,
            AffirmCancle
        }

        /// <summary>
        /// Error shows the error icon; icoWarning and Warning show the warning icon.
        /// </summary>
        public enum CYIcon
        {
            Error,
            icoWarning,
            Warning
        }

        public static DialogResult Show(string text, string caption, CYButtons buttons, CYIcon icon)
        {
            return MessageBox.Show(text, caption,
                buttons == CYButtons.AffirmCancle ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK,
                icon == CYIcon.Error ? MessageBoxIcon.Error : MessageBoxIcon.Warning);
        }
    }
}
