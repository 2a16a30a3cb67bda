using System;
using System.IO;
using System.Threading;
using System.Xml;

namespace WebEcs
{
  public class CheckForUserAbort
  {
    #region Global Declarations *
    /// <summary>
    /// File whose presence asks the running session to stop.
    /// </summary>
    private const String WEB_ECS_ABORT_FILE = "c:\\norrimex\\ecs\\WebEcsAbort.txt";

    private WebEcsBase webEcsBase;
    #endregion
    #region Constructor *
    /// <summary>
    /// Starts the background thread that watches for the abort file while the session runs.
    /// </summary>
    public CheckForUserAbort(WebEcsBase webEcsBase, WebViewer webViewer)
    {
      this.webEcsBase = webEcsBase;

      Thread thAbort = new Thread(CheckAbortFile);
      thAbort.IsBackground = true;
      thAbort.Start();
    }
    #endregion
    #region Check Abort File *
    /// <summary>
    /// Once a second, until the session's capture log closes: when the abort file is there, delete
    /// it, log the abort and quit every open browser window, so the session's wait loop ends.
    /// </summary>
    private void CheckAbortFile()
    {
      while (true)
      {
        Thread.Sleep(1000);

        if (webEcsBase.XmlCaptureWriter.WriteState == WriteState.Closed)
        {
          return;
        }

        if (File.Exists(WEB_ECS_ABORT_FILE))
        {
          File.Delete(WEB_ECS_ABORT_FILE);
          webEcsBase.WriteActivityFile("User abort");
          webEcsBase.WriteCaptureFile("User abort", 1);

          foreach (SHDocVw.InternetExplorer explorer in new SHDocVw.ShellWindowsClass())
          {
            explorer.Quit();
          }
        }
      }
    }
    #endregion
  }
}
