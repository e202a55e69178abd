/*
 * Static helpers for the add-in's interface and data handling: a message box wrapper, readable
 * byte sizes, random alphanumeric passwords from a cryptographic generator, a reference rectangle
 * for placing windows, a visibility check covering this process's controls and native windows, and
 * reading a COM stream attachment as UTF-8 text. No state is shared between them, so they can be
 * called in any order.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace TorviRel.LibCommon
{
    public class Util
    {
        public delegate Drive GetDriveInstanceDel();

        public delegate void ShowMessageDel(string message, string caption, MessageBoxIcon icon);

        public static void ShowMessage(string message, string caption, MessageBoxIcon icon)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
        }

        public static string GetFileSizeString(long bytes)
        {
            string[] units = new string[] { "B", "KB", "MB", "GB" };
            double size = bytes;
            int unit = 0;
            // Divides by 1024 until the value is under 1024 or GB is reached, so 1536 gives 1.5
            // KB, 500 stays 500 B, and 2 TB shows as 2048 GB.
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            // The 0.## pattern keeps at most two decimals and drops trailing zeros, so exactly
            // 1024 prints as 1 KB.
            return string.Format("{0:0.##} {1}", size, units[unit]);
        }

        public static string GetRandomPasswordString(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            byte[] data = new byte[length];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(data);
            }
            StringBuilder password = new StringBuilder(length);
            foreach (byte b in data)
            {
                // Each random byte picks a character by its value modulo the 62-character set:
                // byte 200 gives index 14, the letter o. A length of 0 gives an empty string.
                password.Append(chars[b % chars.Length]);
            }
            return password.ToString();
        }

        public static Rectangle GetActiveRectangle()
        {
            Form activeForm = Form.ActiveForm;
            if (activeForm != null)
            {
                return activeForm.Bounds;
            }
            // ActiveForm is null when no form of this application is active, so the primary
            // screen's working area is used instead.
            return Screen.PrimaryScreen.WorkingArea;
        }

        [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
        private static extern bool NativeIsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// Whether the window is visible: a control of this process answers itself, any other
        /// window (such as Outlook's own) is asked of Windows.
        /// </summary>
        public static bool IsWindowVisible(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            return control != null ? control.Visible : NativeIsWindowVisible(hWnd);
        }

        /// <summary>
        /// Reads the whole attachment stream handed as the attachment's MAPIOBJECT as UTF-8 text.
        /// </summary>
        public static string GetAttachContent(object mapiObject)
        {
            IStream stream = (IStream)mapiObject;
            System.Runtime.InteropServices.ComTypes.STATSTG stat;
            stream.Stat(out stat, 1);
            // Rewinds first so the whole stream is read, whatever position it was left at.
            stream.Seek(0, 0, IntPtr.Zero);
            byte[] data = new byte[stat.cbSize];
            IntPtr bytesRead = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                int total = 0;
                while (total < data.Length)
                {
                    byte[] buffer = new byte[data.Length - total];
                    stream.Read(buffer, buffer.Length, bytesRead);
                    int count = Marshal.ReadInt32(bytesRead);
                    // A zero count ends the loop, so a stream shorter than its reported size
                    // cannot spin forever; any unread tail stays zero bytes.
                    if (count <= 0) break;
                    Array.Copy(buffer, 0, data, total, count);
                    total += count;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(bytesRead);
            }
            return Encoding.UTF8.GetString(data);
        }
    }
}
