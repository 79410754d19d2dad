/*
 * Shows a Windows Forms message box captioned "HO Recovery" with the given text, icon, buttons and
 * default button, and returns the button the user chose.
 */
using System.Windows.Forms;

namespace GinApps.Windows.Forms
{
    public static class WindowsHelper
    {
        public static DialogResult ShowMessage(string message, MessageBoxIcon icon,
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return MessageBox.Show(message, "HO Recovery", buttons, icon, defaultButton);
        }
    }
}
