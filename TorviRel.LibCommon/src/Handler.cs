using System;
using System.Windows.Forms;

namespace TorviRel.LibCommon
{
    public class Handler
    {
        public static void folderNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            char[] forbiddenChars = new char[] { '\\', '/', '<', '>', ':', '"', '|', '?', '*', '\n' };
            string chars = new string(forbiddenChars);
            int index = chars.IndexOf(e.KeyChar);
            if (index >= 0)
            {
                e.Handled = true;
            }
        }

        public static void integerTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allow Control to perform cut/copy/paste operations
            if (char.IsControl(e.KeyChar))
            {
                return;
            }
            TextBox senderTextBox = sender as TextBox;
            if (char.IsDigit(e.KeyChar))
            {
                // Do not allow the first char to be a '0'
                if (senderTextBox.Text.Length > 0)
                {
                    if (senderTextBox.Text[0] == '0' && senderTextBox.SelectionStart == 1)
                    {
                        e.Handled = true;
                    }
                    // A zero in front is refused unless it replaces the whole text
                    if (senderTextBox.SelectionStart == 0 && e.KeyChar == '0' && senderTextBox.SelectionLength < senderTextBox.Text.Length)
                    {
                        e.Handled = true;
                    }
                }
                // Simulate key press on the textbox, then parse its value if it's a valid integer
                string input = senderTextBox.Text.Remove(senderTextBox.SelectionStart, senderTextBox.SelectionLength);
                input = input.Insert(senderTextBox.SelectionStart, e.KeyChar.ToString());
                int val;
                if (!int.TryParse(input, out val))
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
