/*
 * Tests the LibCommon Validation and Handler event handlers by calling them directly on new
 * TextBox instances, with no form shown or message loop running. Cancelled feeds a Validating
 * handler a text and reports whether it set CancelEventArgs.Cancel. Refused places the caret,
 * sends one key and reports whether the handler marked it Handled. Each fact lists inputs that
 * must pass and inputs that must be refused.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TorviRel.LibCommon;
using Xunit;

namespace TorviRel.Tests
{
    public class LibCommonRulesTests
    {
        private static bool Cancelled(CancelEventHandler validating, string text)
        {
            TextBox box = new TextBox { Text = text };
            CancelEventArgs e = new CancelEventArgs();
            validating(box, e);
            // A handler refuses the text by setting Cancel; if it leaves Cancel false, the text is
            // accepted.
            return e.Cancel;
        }

        // Types key into a box whose caret stands at caretIndex; true when the handler refuses it.
        private static bool Refused(KeyPressEventHandler keyPress, string text, int caretIndex, char key)
        {
            TextBox box = new TextBox { Text = text };
            // The caret position matters to the integer handler, which judges the text the key
            // would produce at that point, not the text alone.
            box.SelectionStart = caretIndex;
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            keyPress(box, e);
            return e.Handled;
        }

        [Fact]
        public void UintValidationAcceptsOnlyNonNegativeInt32()
        {
            // Surrounding spaces are tolerated. "3000000000" would fit a uint but is above
            // Int32.MaxValue (2147483647), so it is refused.
            Assert.False(Cancelled(Validation.uintTextBox_Validating, " 42 "));
            Assert.True(Cancelled(Validation.uintTextBox_Validating, "-1"));
            Assert.True(Cancelled(Validation.uintTextBox_Validating, "3000000000"));
            Assert.True(Cancelled(Validation.uintTextBox_Validating, "abc"));
        }

        [Fact]
        public void FolderNameValidationRefusesReservedCharacters()
        {
            Assert.False(Cancelled(Validation.folderNameTextBox_Validating, "Reports 2024"));
            Assert.True(Cancelled(Validation.folderNameTextBox_Validating, "a/b"));
            Assert.True(Cancelled(Validation.folderNameTextBox_Validating, "what?"));
        }

        [Fact]
        public void PasswordValidationNeedsFourLettersOrDigits()
        {
            Assert.False(Cancelled(Validation.passwordTextBox_Validating, "abC9"));
            // "ab_cd" fails because the underscore is neither a letter nor a digit; "ab1" fails
            // because it has only three characters.
            Assert.True(Cancelled(Validation.passwordTextBox_Validating, "ab_cd"));
            Assert.True(Cancelled(Validation.passwordTextBox_Validating, "ab1"));
            // A password from the library's own generator must pass the same rule, here at eight
            // characters.
            Assert.False(Cancelled(Validation.passwordTextBox_Validating, Util.GetRandomPasswordString(8)));
        }

        [Fact]
        public void FolderNameKeyPressRefusesForbiddenKeys()
        {
            Assert.True(Refused(Handler.folderNameTextBox_KeyPress, "", 0, '*'));
            Assert.True(Refused(Handler.folderNameTextBox_KeyPress, "", 0, '\\'));
            Assert.False(Refused(Handler.folderNameTextBox_KeyPress, "", 0, 'x'));
        }

        [Fact]
        public void IntegerKeyPressKeepsDigitsWithoutLeadingZeroWithinInt32()
        {
            Assert.False(Refused(Handler.integerTextBox_KeyPress, "12", 2, '3'));
            // '\b' is backspace, which must stay allowed so the user can delete digits.
            Assert.False(Refused(Handler.integerTextBox_KeyPress, "12", 2, '\b'));
            Assert.True(Refused(Handler.integerTextBox_KeyPress, "12", 2, 'a'));
            // A '0' at caret 0 of "12" would give "012", which has a leading zero.
            Assert.True(Refused(Handler.integerTextBox_KeyPress, "12", 0, '0'));
            // A '5' after a lone "0" would give "05", also a leading zero.
            Assert.True(Refused(Handler.integerTextBox_KeyPress, "0", 1, '5'));
            // Appending 0 to 2147483647 gives 21474836470, which is past Int32.MaxValue, so the
            // key is refused before the text can overflow.
            Assert.True(Refused(Handler.integerTextBox_KeyPress, "2147483647", 10, '0'));
        }
    }
}
