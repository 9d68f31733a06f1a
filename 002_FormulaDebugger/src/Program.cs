/*
 * Starts the debugger UI: it finds the folder holding the running executable, hands that path to
 * the main form as DllPath and runs the form's message loop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace FormulaDebugger
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            var binPath = new FileInfo(Assembly.GetEntryAssembly().Location).Directory;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var form = new DebuggerForm();
            form.DllPath = binPath.FullName;
            Application.Run(form);
        }
    }
}
