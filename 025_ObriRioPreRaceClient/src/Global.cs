/*
 * Starts the Windows Forms program through the Visual Basic application framework so that only one
 * instance runs. The first launch builds MainForm, hands it the command-line arguments and opens a
 * competition unless the form has asked to close at once. Later launches forward their arguments
 * to the running form's ProcessParameters on that form's thread.
 */
using System;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using Microsoft.VisualBasic.ApplicationServices;

namespace ObriRio.PreRaceClient
{
    internal class Global
    {
        [STAThread]
        public static void Main(string[] args)
        {
            PreraceClientApp app = new PreraceClientApp();
            app.Run(args);
        }

        public class PreraceClientApp : WindowsFormsApplicationBase
        {
            public PreraceClientApp()
            {
                // With this set, launching the program again does not start a second app;
                // StartupNextInstance fires in this instance instead.
                this.IsSingleInstance = true;
                this.EnableVisualStyles = true;
                this.ShutdownStyle = ShutdownMode.AfterMainFormCloses;
                this.StartupNextInstance += SIApp_StartupNextInstance;
            }

            protected override void OnCreateMainForm()
            {
                this.MainForm = new MainForm();

                // Copy the parsed command line args to the custom MainForm that was just created
                ((MainForm)this.MainForm).Args = new string[this.CommandLineArgs.Count];
                this.CommandLineArgs.CopyTo(((MainForm)this.MainForm).Args, 0);
                // OpenCompetition is skipped when the form has flagged closeProgramImmediately, so
                // the window can close without loading a competition.
                if (!((MainForm)this.MainForm).closeProgramImmediately)
                {
                    ((MainForm)this.MainForm).OpenCompetition();
                }
            }

            protected void SIApp_StartupNextInstance(object sender, StartupNextInstanceEventArgs eventArgs)
            {
                string[] args = new string[eventArgs.CommandLine.Count];
                // Copied into a plain array so the arguments can be passed through Invoke to
                // ProcessParameters.
                eventArgs.CommandLine.CopyTo(args, 0);
                //reactivate and update the existing window
                this.MainForm.Invoke(new MainForm.ProcessParametersDelegate(((MainForm)this.MainForm).ProcessParameters), this.MainForm, args);
            }
        }
    }
}
