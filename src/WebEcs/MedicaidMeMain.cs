using System;
using System.Windows.Forms;
using System.Collections;
using mshtml;
using System.IO;
using WebEcs;

namespace WebEcs
{
  public class MedicaidMeMain : WebEcsBase
  {
    #region Global Declarations *
    /// <summary>
    /// Counters for the viewer; this class only declares them.
    /// </summary>
    public int iViewerFilesUploaded;
    public int iViewerFilesDownloaded;

    public IeDriver ieDriver;
    public WebDriverEx webDriver;
    public WebViewer webViewer;
    public WebScript webScript;
    public AutoDialog.AutoIePopUp autoIePopUp;
    public CheckForUserAbort checkUserAbort;
    #endregion
    #region Main Method (Entry Point) *
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
      // Visual styles and text rendering must be set before any window is created, so these calls
      // come first.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // All work runs inside the constructor; Main returns once the constructor finishes and
      // QuitWebAgent has run.
      new MedicaidMeMain();
    }

    /// <summary>
    /// Runs the whole session: load settings, prepare folders and registry, open the browser, wait
    /// until that browser window closes, then quit.
    /// </summary>
    public MedicaidMeMain()
    {
      WriteActivityFile("Medicaid ME Web ECS Started");
      WriteCaptureFile("Medicaid ME Web ECS Started", 1);

      sUsername = "USERNAME_PLACEHOLDER";
      sPassword = "PASSWORD_PLACEHOLDER";
      sRunMode = "0";
      sTransmitMode = "0";
      sDownloadFrom = "01192015";
      sDownloadThru = "01192015";

      // Fixed browser version used by the base class.
      iIeVersion = 11;

      // Initialize the universal script parameters
      LoadStartupScript();

      // If the dialog box is not used to set the file types then default them here
      if (alFileTypes.Count == 0)
      {
        // Add the file types to the file list
        if (sTransmitMode.Equals("4"))
        {
          alFileTypes.Add("835");
        }
        else
        {
          alFileTypes.Add("TA1");
          alFileTypes.Add("999");
          alFileTypes.Add("824");
        }
      }

      // Initialize the ECS web script
      WriteCaptureFile("Initializing Web Script", 0);
      webScript = new WebScript();
      // Settings must be loaded before the directory, registry and trusted-site steps below, which
      // all read webScript fields.
      webScript.InitializeWebScript();

      // Check if the upload and download directories exists, if the don't then create them
      if (!Directory.Exists(webScript.sUploadDirectory))
      {
        // CreateDirectory also creates any missing parent folders.
        Directory.CreateDirectory(webScript.sUploadDirectory);
      }
      if (!Directory.Exists(webScript.sDownloadDirectory))
      {
        Directory.CreateDirectory(webScript.sDownloadDirectory);
      }

      // Set the download directory in the registry
      InitializeOsSpecifics();
      // The download directory and trusted-site entries go into the registry before the browser
      // starts, so the browser session uses them.
      SetDownloadDirectoryInRegistry(webScript.sDownloadDirectory);
      
      // Set the website in the trusted sites
      SetWebsiteAsTrustedSiteInRegistry(webScript.sHost, webScript.sDomain);

      // Disable the Windows Internet Explorer pop-up blocker
      DisableIePopupBlocker();

      // Initialize the auto popup dialog handler
      new AutoDialog.AutoIePopUp(this, null, "MedicaidMe.exe", "MedicaidMe.svchost.exe");

      // Check for user aborts
      new CheckForUserAbort(this, null);

      // Initialize the Web driver
      WriteCaptureFile("Initializing Web Driver", 0);
      webDriver = new WebDriverEx();
      webDriver.InitializeCaptureLog(XmlCaptureWriter);

      // Initialize the IE driver and navigate to home page
      WriteCaptureFile("Initializing IE driver", 0);
      ieDriver = new IeDriver();
      ieDriver.InitializeCaptureLog(XmlCaptureWriter);
      // The window is shown only when CheckIfUsingViewMode allows it.
      ieDriver.MakeVisible(CheckIfUsingViewMode());
      ieDriver.NavigateToUrl(webScript.sLoginPageUrl, true);

      // Wait while the IE window stays open, watching for a successful upload
      bool bIeWindowOpen = true;
      bool bFileUploadedSuccessfully = false;
      // The window handle is captured once; the loop identifies this browser by that handle among
      // all shell windows.
      int iIeHandle = ieDriver.GetIeHandle();

      // Loops once per second while a shell window with the captured handle exists; closing that
      // window ends the wait.
      while (bIeWindowOpen)
      {
        // Reset each pass, so one pass that finds no matching window ends the loop.
        bIeWindowOpen = false;

        SHDocVw.ShellWindows allBrowsers = new SHDocVw.ShellWindowsClass();

        foreach (SHDocVw.InternetExplorer explorer in allBrowsers)
        {
          try
          {
            // Reading HWND can throw for windows that are closing; the exception is logged and
            // that window is skipped.
            if (explorer.HWND == iIeHandle)
            {
              bIeWindowOpen = true;
            }
          }
          catch
          {
            WriteCaptureFile("Exception Checking IE Handle", 0);
          }
        }

        try
        {
          if (bIeWindowOpen)
          {
            // Check to see if the upload has completed successfully
            if (ieDriver.CheckPageForMessage("File upload successful"))
            {
              // Once set, the flag stays true for the rest of the wait.
              bFileUploadedSuccessfully = true;
            }

            System.Threading.Thread.Sleep(1000);
          }
        }
        catch
        {
          WriteCaptureFile("Exception Checking Upload Success", 0);
        }
      }

      WriteCaptureFile("Login was successful, loaded home page", 0);

      // The upload result is logged only in modes where CheckIfDoingUpload returns true.
      if (CheckIfDoingUpload(sTransmitMode))
      {
        if (bFileUploadedSuccessfully)
        {
          WriteCaptureFile("File was successfully uploaded", 0);
        }
      }

      WriteCaptureFile("Begin looping through report file links for downloading", 0);

      QuitWebAgent("Medicaid ME");
    }
    #endregion

    public Hashtable htViewerFileList = new Hashtable();
    public String sViewerFileName = "";
    public String sViewerFileLink = "";
  }
}
