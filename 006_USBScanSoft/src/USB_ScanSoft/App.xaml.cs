/*
 * Starts the WPF application by hand and registers assembly-load and shutdown handlers on the
 * domain and the application before the application is built. Each assembly load is turned into a
 * status line for the splash screen that Application_Startup shows. Every caught exception goes to
 * ExceptionInfo. ExceptionInfo builds one text for the exception and all its inner exceptions, can
 * show it in a message box, and appends it to Logfile.log in the entry assembly's folder. If
 * building that report fails, a second message box describes that failure instead.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Diagnostics;
using System.Security.Permissions;
using System.IO;
using System.Timers;
namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// App Klasse
    /// Stellt die Globalen Events dieser App bereit
    /// </summary>
    public partial class App : Application
    {
        [System.STAThreadAttribute()]
        public static void Main()
        {
            try
            {
                // These handlers are attached before the App object exists, so assemblies loaded
                // during InitializeComponent and Run also produce splash screen status lines.
                AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
                AppDomain.CurrentDomain.DomainUnload += new EventHandler(CurrentDomain_DomainUnload);
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

                USBMehrfachAusleseSoftware.App app = new USBMehrfachAusleseSoftware.App();
                app.Exit += new ExitEventHandler(App_Exit);
                app.SessionEnding += new SessionEndingCancelEventHandler(App_SessionEnding);
                // InitializeComponent applies the App.xaml settings and must run before Run. Run
                // blocks until the application shuts down, so an exception that escapes the
                // message loop lands in the catch below.
                app.InitializeComponent();
                app.Run();
            }
            catch (Exception ex)
            {
                // The stack is captured here with file and line data. ExceptionInfo falls back to
                // its first frame when the exception itself carries no frames.
                StackTrace stMethoden = new StackTrace(true);
                ExceptionInfo(stMethoden, ex, true);
            }
        }

        private static void App_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            return;
        }

        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {

            return;
        }

        private static void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            return;
        }

        private static void App_Exit(object sender, ExitEventArgs e)
        {

            return;
        }
        /// <summary>
        /// Löst ein Event aus, wenn  ein Assembly geladen wird
        /// </summary>
        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            try
            {
                // dynamische und aus dem Speicher geladene Assemblies haben keine Datei
                FileInfo fiAssembly = (args.LoadedAssembly.IsDynamic || args.LoadedAssembly.Location == "") ? null : new FileInfo(args.LoadedAssembly.Location);
                string strStatusText = string.Format("Lade {0} Version {1}.{2}.{3}.{4} ...",
                    args.LoadedAssembly.GetName().Name,
                    args.LoadedAssembly.GetName().Version.Major,
                    args.LoadedAssembly.GetName().Version.Minor,
                    args.LoadedAssembly.GetName().Version.Build,
                    args.LoadedAssembly.GetName().Version.Revision);

                wpfStatusSpashScreen.Loading(strStatusText);
            }
            catch (Exception ex)
            {
                // A failure while building the status text is reported with a message box. Because
                // this handler runs for every load, more such message boxes can follow.
                StackTrace stMethoden = new StackTrace(true);
                ExceptionInfo(stMethoden, ex, true);
            }
        }
        /// <summary>
        /// Zeigt den Application Splashscreen
        /// </summary>

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                wpfStatusSpashScreen.ShowSplashScreen();
            }
            catch (System.Exception ex)
            {
                StackTrace stMethoden = new StackTrace(true);
                ExceptionInfo(stMethoden, ex, true);
            }
        }

        /// <summary>
        /// Stellt alle Informationen des Exceptions bereit
        /// </summary>


        internal static void ExceptionInfo(StackTrace instStackTrace, System.Exception inexcException, bool inbZeigeMeldungsFenster)
        {
            try
            {
                // The log file sits next to the entry assembly, so its path depends on where the
                // program was started from, not on the working directory.
                FileInfo fiInfo = new FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
                string Verzeichnis = fiInfo.DirectoryName;
                string FileName = Verzeichnis + @"\Logfile.log";
                if (!System.IO.File.Exists(FileName))
                {
                    System.IO.FileStream fs = System.IO.File.Create(FileName);
                    fs.Close();
                    fs.Dispose();
                }
                //Alle Inner Exceptions in den Log File schreiben
                Exception ex = inexcException;
                int i = 0;
                string ExceptionString = "Exception\r\n";

                StackFrame sFrame;

                // Walks the chain from the outermost to the innermost exception and writes one
                // block per exception. For one exception with a single inner exception, that gives
                // two blocks joined by a dashed "Inner Exception" line and closed by one line of
                // asterisks.
                while (ex != null)
                {
                    string FunctionName;
                    string NamespaceName;
                    string FileLine;
                    string param;
                    // Frame 0 of the exception's own trace is the method that threw it. An
                    // exception that was never thrown has no frames, so the caller's captured
                    // frame is used instead.
                    sFrame = new StackTrace(ex, true).GetFrame(0) ?? instStackTrace.GetFrame(0);
                    FunctionName = string.Format("\"{0}\" in {1}", sFrame.GetMethod().Name, sFrame.GetMethod().Module.ScopeName);
                    NamespaceName = sFrame.GetMethod().DeclaringType.Namespace;
                    try
                    {
                        // CompilerServices Error werfen beim Zugriff auf Parameter
                        param = sFrame.GetMethod().GetGenericArguments().ToString();
                    }
                    catch { };

                    string strexcInformationen = ex.StackTrace ?? "";
                    strexcInformationen.IndexOf("line");
                    // This gives 0 when no debug symbols with line data are available for the
                    // frame.
                    FileLine = sFrame.GetFileLineNumber().ToString();

                    ExceptionString += String.Format("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now) + "\r\n";
                    ExceptionString += String.Format("Message: {0}", ex.Message) + "\r\n";
                    ExceptionString += String.Format("StackTrace: {0}", ex.StackTrace) + "\r\n";
                    ExceptionString += String.Format("Source: {0}", ex.Source) + "\r\n";
                    ExceptionString += String.Format("Function Name: \"{0}\"", FunctionName) + "\r\n";
                    ExceptionString += String.Format("Namespace Name: \"{0}\"", NamespaceName) + "\r\n";
                    ExceptionString += String.Format("Exception in Line {0}", FileLine) + "\r\n";

                    ex = ex.InnerException;
                    if (ex == null)
                    {
                        ExceptionString += "*********************************************************" + "\r\n";
                    }
                    else
                    {
                        ExceptionString += "---------------------------------------------------------" + "\r\n" + "Inner Exception" + "\r\n";
                    }
                    i++;

                }

                // Meldung im Programm anzeigen
                if (inbZeigeMeldungsFenster == true)
                {
                    ex = inexcException;
                    string Caption;
                    Caption = string.Format("Unhandled Exception in {0}", ex.Source);
                    System.Windows.MessageBox.Show(ExceptionString, Caption);
                }
                // The writer opens in append mode, so earlier reports stay in the file. Because
                // MessageBox.Show blocks, the report is only written after the user closes the
                // box.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(FileName, true))
                {
                    sw.Write(ExceptionString);
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
                // This runs when the report itself cannot be built or written, for example when
                // the log folder is not writable. It shows the new failure and its inner chain,
                // not the original exception, and writes nothing to the log.
                string Caption;
                string Meldung;
                Caption = "Could not build Exception Info!";
                Meldung = string.Format("\tException\r\n{0}\r\n-----------------------------------------\r\n\tStackTrace\r\n{1}\r\n-----------------------------------------\r\n\tTargetSite:\r\n{2}", ex.Message, ex.StackTrace, ex.TargetSite);

                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Meldung += string.Format("\r\n------------------------------------------------------------------------------\r\n\tInnerException\r\n{0}\r\n------------------------------------------------------------------------------\r\n\tStackTrace\r\n{1}\r\n------------------------------------------------------------------------------\r\n\tTargetSite\r\n{2}", ex.Message, ex.StackTrace, ex.TargetSite);
                }

                System.Windows.MessageBox.Show(Meldung, Caption);
            }

        }
    }
}
