/*
 * Starts the Windows Forms application with Form1 as its main window, after loading the embedded
 * HidNet.dll resource through EmbeddedAssembly and hooking AssemblyResolve so that the runtime
 * asks EmbeddedAssembly.Get for any assembly it cannot find on its own.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace DalnoRel
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string resource = "DalnoRel.HidNet.dll";
            EmbeddedAssembly.Load(resource, "HidNet.dll");
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return EmbeddedAssembly.Get(args.Name);
        }
    }
}
