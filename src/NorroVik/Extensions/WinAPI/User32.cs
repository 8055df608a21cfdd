using System;
using System.Runtime.InteropServices;

namespace NorroVik.Extensions.WinAPI
{
    /// <summary>
    /// Wrappers over Windows user32 calls; they work only on Windows.
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// Result of a user interaction with a dialog box.
        /// </summary>
        public enum MessageBoxResult : int
        {
            /// <summary>
            /// Abort button was selected.
            /// </summary>
            Abort = 3,

            /// <summary>
            /// Cancel button was selected.
            /// </summary>
            Cancel = 2,

            /// <summary>
            /// Continue button was selected.
            /// </summary>
            Continue = 11,

            /// <summary>
            /// Ignore button was selected.
            /// </summary>
            Ignore = 5,

            /// <summary>
            /// No button was selected.
            /// </summary>
            No = 7,

            /// <summary>
            /// OK button was selected.
            /// </summary>
            Ok = 1,

            /// <summary>
            /// Retry button was selected.
            /// </summary>
            Retry = 4,

            /// <summary>
            /// Yes button was selected.
            /// </summary>
            Yes = 6
        }

        /// <summary>
        /// Buttons for a message box.
        /// </summary>
        public enum MessageBoxButtons : int
        {
            /// <summary>
            /// Displays Abort, Retry, Ignore
            /// </summary>
            AbortRetryIgnore = 0x00000002,

            /// <summary>
            /// Displays Cancel, Try, Ignore
            /// </summary>
            CancelTryIgnore = 0x00000006,

            /// <summary>
            /// Displays Help button
            /// </summary>
            Help = 0x00004000,

            /// <summary>
            /// Displays OK button
            /// </summary>
            Ok = 0x00000000,

            /// <summary>
            /// Displays OK, Cancel
            /// </summary>
            OkCancel = 0x00000001,

            /// <summary>
            /// Displays Retry, Cancel
            /// </summary>
            RetryCancel = 0x00000005,

            /// <summary>
            /// Displays Yes, No
            /// </summary>
            YesNo = 0x00000004,

            /// <summary>
            /// Displays Yes, No, Cancel
            /// </summary>
            YesNoCancel = 0x00000003
        }

        /// <summary>
        /// Icons for a message box.
        /// </summary>
        public enum MessageBoxIcon : uint
        {
            /// <summary>
            /// Displays exclamation-point icon
            /// </summary>
            Warning = 0x00000030,

            /// <summary>
            /// Displays icon consisting of letter "i" in a circle
            /// </summary>
            Information = 0x00000040,

            /// <summary>
            /// Displays icon consisting of question mark in a circle
            /// </summary>
            Question = 0x00000020,

            /// <summary>
            /// Displays stop-sign icon
            /// </summary>
            Error = 0x00000010
        }

        /// <summary>
        /// Default button for a message box.
        /// </summary>
        public enum MessageBoxDefaultButton : uint
        {
            /// <summary>
            /// Makes button 1 the default button.
            /// </summary>
            Button1 = 0x00000000,

            /// <summary>
            /// Makes button 2 the default button.
            /// </summary>
            Button2 = 0x00000100,

            /// <summary>
            /// Makes button 3 the default button.
            /// </summary>
            Button3 = 0x00000200,

            /// <summary>
            /// Makes button 4 the default button.
            /// </summary>
            Button4 = 0x00000300
        }

        /// <summary>
        /// Modal type for a message box.
        /// </summary>
        public enum MessageBoxModal : uint
        {
            /// <summary>
            /// The user must respond to the message box before continuing work in the
            /// current application. Process is hindered.
            /// </summary>
            Application = 0x00000000,

            /// <summary>
            /// All applications are hindered until the user responds to the message box.
            /// </summary>
            System = 0x00001000,

            /// <summary>
            /// Same as Application
            /// </summary>
            Task = 0x00002000
        }

        /// <summary>
        /// The ANSI entry point, so text outside the system code page may not display correctly.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int MessageBoxA(IntPtr hWnd, string lpText, string lpCaption, uint uType);

        [DllImport("user32.dll", SetLastError = false)]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("User32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect,
            bool bErase);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr dc);

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Shows a Managed MessageBox.
        /// </summary>
        /// <param name="text">A <see cref="System.String"/> that specifies the text to display.</param>
        /// <param name="caption">A <see cref="System.String"/> that specifies the title bar caption to display.</param>
        /// <param name="buttons"><see cref="NorroVik.Extensions.WinAPI.User32.MessageBoxButtons"/></param>
        /// <param name="icon"><see cref="NorroVik.Extensions.WinAPI.User32.MessageBoxIcon"/></param>
        /// <param name="button"><see cref="NorroVik.Extensions.WinAPI.User32.MessageBoxDefaultButton"/></param>
        /// <param name="modal"><see cref="NorroVik.Extensions.WinAPI.User32.MessageBoxModal"/></param>
        /// <returns>Used in checking.</returns>
        public static MessageBoxResult MessageBox(string text, string caption = "\0", MessageBoxButtons buttons = MessageBoxButtons.Ok,
            MessageBoxIcon icon = MessageBoxIcon.Information, MessageBoxDefaultButton button = MessageBoxDefaultButton.Button1,
            MessageBoxModal modal = MessageBoxModal.Application)
        {
            // The four option groups occupy separate bit ranges, so OR-ing them combines one
            // choice from each into the style flags; YesNo with Warning gives 0x34.
            return (MessageBoxResult)MessageBoxA(IntPtr.Zero, text, caption, (uint)buttons | (uint)icon | (uint)button | (uint)modal);
        }
    }
}
