using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TorviRel.LibCommon
{
    /// <summary>
    /// Each check has its own static ErrorProvider, so the markers for different checks never clear
    /// each other, and one provider serves every form that uses that check.
    /// </summary>
    public class Validation
    {
        static ErrorProvider intErrorProvider =
            new ErrorProvider();

        public static void uintTextBox_Validating(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            // Confirm that the value is an unsigned int.
            TextBox tb = ((TextBox)sender);
            int value;
            // Surrounding spaces are ignored, but anything outside 0 to Int32.MaxValue fails, so
            // values above Int32.MaxValue are rejected even though they fit a uint.
            if (!Int32.TryParse(tb.Text.Trim(), out value) || value < 0)
            {
                // Cancel the event and show the error.
                e.Cancel = true;
                // Setting e.Cancel keeps focus in the box until the text is valid.
                intErrorProvider.SetError(tb, TextResource.InvalidInteger);
            }
            else
            {
                // Clear the error if the text is valid.
                intErrorProvider.SetError(tb, String.Empty);
            }
        }

        static ErrorProvider folderNameErrorProvider =
            new ErrorProvider();

        public static void folderNameTextBox_Validating(
            object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Confirm that the folder name has no invalid characters 
            TextBox tb = (TextBox)sender;
            // A single match anywhere in the text fails the check, so an empty name passes.
            Regex r = new Regex(@"[\\/<>:""|?*\n]+");
            Match m = r.Match(tb.Text);

            if (m.Success)
            {
                e.Cancel = true;
                folderNameErrorProvider.SetError(tb, TextResource.InvalidFolderName);
            }
            else
            {
                // Clear the error if the data is valid.
                folderNameErrorProvider.SetError(tb, String.Empty);
            }
        }

        static ErrorProvider passwordErrorProvider =
            new ErrorProvider();

        public static void passwordTextBox_Validating(
            object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Confirm that the password is alphanumeric and long enough
            TextBox tb = (TextBox)sender;
            // Any character outside ASCII letters and digits fails, including spaces and accented
            // letters.
            Regex r = new Regex(@"[^a-zA-Z0-9]+");
            Match m = r.Match(tb.Text);

            if(m.Success)
            {
                e.Cancel = true;
                passwordErrorProvider.SetError(tb, TextResource.OnlyAlphanumeric);
            } else if(tb.Text.Length < 4)
            {
                e.Cancel = true;
                passwordErrorProvider.SetError(tb, TextResource.Need4to8Char);
            }
            else
            {
                // Clear the error if the data is valid.
                passwordErrorProvider.SetError(tb, String.Empty);
            }
        }
    }
}
