/*
 * Asks the user to confirm, then looks up a fixed list of uninstall entries under the local
 * machine registry hive and runs the uninstall command of each entry it finds, one at a time,
 * after hiding its own console window. For the database server entries it first deletes a Windows
 * service and uses the quiet uninstall command instead. Each command is split into an executable
 * and its arguments before being started and waited on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RemoveOldVersion {
  class Program {
    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    static void Main(string[] args) {
      Console.Title = "ObriRioPro - Uninstall";
      // The console window is found by the title just set, so the title must be assigned first.
      Program.setConsoleWindowVisibility(Console.Title, false);

      if (MessageBox.Show("Oletko varma että haluat poistaa?\n\nAre you sure you want to uninstall?", "ObriRio Pro", MessageBoxButtons.YesNo) == DialogResult.Yes) {
        RegistryKey rk = Registry.LocalMachine;
        string path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        List<RegistryKey> keys = new List<RegistryKey>();
        keys.Add(rk.OpenSubKey(path + "FBDBServer_2_0_is1"));
        keys.Add(rk.OpenSubKey(path + "FBDBServer_2_1_is1"));
        keys.Add(rk.OpenSubKey(path + "ObriRioPro_0_9_2_2008"));
        keys.Add(rk.OpenSubKey(path + "ObriRioPro_0_9_5_2008"));
        keys.Add(rk.OpenSubKey(path + "ObriRioPro_0_9_6_2008"));
        keys.Add(rk.OpenSubKey(path + "ObriRioPro_0_9_6_2008"));
        keys.Add(rk.OpenSubKey(path + "{7D650878-B61B-4D36-B5BD-851036C20130}"));

        foreach (RegistryKey key in keys) {
          // OpenSubKey returns null for entries that are not installed, and those entries are
          // skipped.
          if (key != null) {
            string fileName = (string)key.GetValue("UninstallString");

            if (key.Name.IndexOf("FBDBServer") != -1) {
              //Poistetaan palvelu vielä tässä kohtaa
              executeProcess("cmd.exe", @"/c sc delete FirebirdServerDefaultInstance");
              // This replaces the normal uninstall string; if the entry has no quiet variant,
              // fileName becomes null and nothing runs.
              fileName = (string)key.GetValue("QuietUninstallString");
            }

            if (fileName != null) {
              if (fileName.Length > 0) {
                try {
                  string f = "";
                  string a = "";

                  int pos = fileName.IndexOf("\"", 1);
                  if (pos != -1) {
                    f = fileName.Substring(0, pos + 1);
                    a = pos + 2 < fileName.Length ? fileName.Substring(pos + 2) : "";
                  } else {
                    pos = fileName.IndexOf(" ");
                    if (pos != -1) {
                      f = fileName.Substring(0, pos);
                      a = fileName.Substring(pos + 1);
                    }
                  }
                  executeProcess(f, a);
                } catch {

                }
              }
            }
          }
        }

        MessageBox.Show("Sovellusten poisto on suoritettu.\n\nSoftware uninstall is now completed.", "ObriRioPro");
      }
    }

    private static void executeProcess(string fileName, string arguments) {
      ProcessStartInfo psi = new ProcessStartInfo();
      psi.FileName = fileName;
      psi.Arguments = arguments;
      psi.RedirectStandardOutput = true;
      psi.RedirectStandardInput = true;
      psi.UseShellExecute = false;
      psi.CreateNoWindow = true;
      Process process = System.Diagnostics.Process.Start(psi);
      // Waiting here makes the uninstallers run one after another rather than in parallel.
      process.WaitForExit();
    }

    private static void setConsoleWindowVisibility(string title, bool visible) {
      IntPtr hWnd = FindWindow(null, title);
      if (hWnd != IntPtr.Zero) {
        if (!visible) {
          // 0 hides the window; 1 shows it normally.
          ShowWindow(hWnd, 0);
        } else {
          ShowWindow(hWnd, 1);
        }
      }
    }
  }
}
