/*
 * Runs whole sessions from start to finish. StartSession writes a one-paragraph login page and a
 * session script naming it, starts MedicaidMeMain on its own thread, and polls the shell windows
 * until a browser has navigated. Each session test then ends the session, either by quitting that
 * browser or by dropping the abort file, and checks the capture log, the folders and the registry.
 * The last two tests drive WebEcsBase directly, for the startup file and for the registry key that
 * depends on the IE version.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using WebEcs;
using Xunit;

namespace MedicaidMe.Tests
{
  public class SessionTests : WorkingFolder
  {
    private const String STARTUP_FILE = "c:\\norrimex\\ecs\\WebEcsStartup.ccs";
    private const String ABORT_FILE = "c:\\norrimex\\ecs\\WebEcsAbort.txt";

    /// <summary>
    /// Starts a session as Main does, on a local login page, and returns its browser once the page
    /// has loaded.
    /// </summary>
    private SHDocVw.InternetExplorer StartSession(String sPageText, String sScriptElements, out Thread thSession)
    {
      File.WriteAllText("login.html", "<html><body><h1>MaineCare</h1><p>" + sPageText + "</p></body></html>");
      File.WriteAllText(SCRIPT_FILE, "<MedicaidMeScript><LoginPageUrl>" + Path.Combine(sFolder, "login.html") +
        "</LoginPageUrl>" + sScriptElements + "</MedicaidMeScript>");
      thSession = new Thread(() => new MedicaidMeMain());
      thSession.Start();

      // Up to 300 tries 100 ms apart, so about 30 seconds before the timeout below.
      for (int iTry = 0; iTry < 300; iTry++)
      {
        // A new ShellWindowsClass is built on each try because it copies the open windows only
        // when it is created. An empty LocationURL marks a browser that has not navigated yet.
        SHDocVw.InternetExplorer explorer = new SHDocVw.ShellWindowsClass().Cast<SHDocVw.InternetExplorer>()
          .FirstOrDefault(ie => ie.LocationURL != "");
        if (explorer != null)
        {
          // Gives the wait loop time to read the loaded page.
          Thread.Sleep(500);
          return explorer;
        }
        Thread.Sleep(100);
      }
      // A session that never opens its page fails the test here instead of hanging it.
      throw new TimeoutException("The session's browser did not appear");
    }

    [Fact]
    public void SessionWatchesItsBrowserUntilClosedAndSetsUpFoldersAndRegistry()
    {
      // The trailing slash is kept so the value read back from the registry must match character
      // for character.
      String sDownload = Path.Combine(sFolder, "In") + "/";
      // The host is new on every run, so the zone key checked at the end can only exist if this
      // session created it.
      String sHost = "host" + Guid.NewGuid().ToString("N");
      Thread thSession;
      // The test expects the capture log to report a successful upload when the page says "File
      // upload successful".
      SHDocVw.InternetExplorer explorer = StartSession("File upload successful", "<UploadDirectory>Out/</UploadDirectory><DownloadDirectory>" + sDownload +
        "</DownloadDirectory><Host>" + sHost + "</Host><Domain>localdomain</Domain>", out thSession);

      // Quitting takes the browser out of the open windows; after that the session thread must end
      // within 10 seconds.
      explorer.Quit();
      Assert.True(thSession.Join(10000));

      String sCapture = File.ReadAllText(CAPTURE_FILE);
      Assert.Contains("File was successfully uploaded", sCapture);
      Assert.Contains("Medicaid ME Web ECS Finished", sCapture);
      Assert.True(Directory.Exists("Out"));
      Assert.True(Directory.Exists(sDownload));
      // Only the IE 9 and later branch of InitializeOsSpecifics writes under Main, so this expects
      // the session to have taken that branch.
      Assert.Equal(sDownload, Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main").GetValue("Default Download Directory"));
      Assert.Equal(2, Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\ZoneMap\\Domains\\localdomain\\" + sHost).GetValue("https"));
      Assert.Equal(0, Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\New Windows").GetValue("PopupMgr"));
    }

    [Fact]
    public void AbortFileEndsTheSession()
    {
      Thread thSession;
      // The page reports a failed upload, so no success is logged and only the abort file can end
      // the session.
      StartSession("File upload failed", "<UploadDirectory>Out/</UploadDirectory><DownloadDirectory>In/</DownloadDirectory>", out thSession);

      // CheckAbortFile looks once a second; it deletes the file, logs "User abort" and quits every
      // open browser, which ends the session thread.
      File.WriteAllText(ABORT_FILE, "");
      Assert.True(thSession.Join(10000));

      String sCapture = File.ReadAllText(CAPTURE_FILE);
      Assert.Contains("User abort", sCapture);
      Assert.DoesNotContain("File was successfully uploaded", sCapture);
      Assert.Contains("Medicaid ME Web ECS Finished", sCapture);
      Assert.False(File.Exists(ABORT_FILE));
    }

    [Fact]
    public void StartupFileSetsModesAndKeepsWhatItLeavesOut()
    {
      // Password is left out, so the "secret" set below must survive the load.
      File.WriteAllText(STARTUP_FILE, "<WebEcsStartup><TransmitMode>4</TransmitMode><RunMode>1</RunMode><Username>jdoe</Username></WebEcsStartup>");
      WebEcsBase webEcsBase = new WebEcsBase();
      webEcsBase.sRunMode = "0";
      webEcsBase.sTransmitMode = "0";
      webEcsBase.sPassword = "secret";
      // Before loading, run mode "0" means view mode and transmit mode "0" means an upload.
      Assert.True(webEcsBase.CheckIfUsingViewMode());
      Assert.True(webEcsBase.CheckIfDoingUpload(webEcsBase.sTransmitMode));

      webEcsBase.LoadStartupScript();
      // Closes the capture log that the constructor opened.
      webEcsBase.QuitWebAgent("Test");

      Assert.False(webEcsBase.CheckIfUsingViewMode());
      // Transmit mode "4" is neither "0" nor "1", so it no longer counts as an upload.
      Assert.False(webEcsBase.CheckIfDoingUpload(webEcsBase.sTransmitMode));
      Assert.True(webEcsBase.CheckIfDoingUpload("1"));
      Assert.Equal("jdoe", webEcsBase.sUsername);
      Assert.Equal("secret", webEcsBase.sPassword);
    }

    /// <summary>
    /// Version 11 takes the branch for 9 and later (Main, "Default Download Directory"); version 8
    /// takes the other (the Internet Explorer key, "Download Directory").
    /// </summary>
    [Theory]
    [InlineData(11, "Software\\Microsoft\\Internet Explorer\\Main", "Default Download Directory")]
    [InlineData(8, "Software\\Microsoft\\Internet Explorer", "Download Directory")]
    public void DownloadDirectoryGoesWhereTheIeVersionKeepsIt(int iIeVersion, String sKey, String sValue)
    {
      WebEcsBase webEcsBase = new WebEcsBase();
      webEcsBase.iIeVersion = iIeVersion;
      // The version is part of the folder name, so the two cases write different values.
      String sDownload = Path.Combine(sFolder, "Download" + iIeVersion);

      webEcsBase.InitializeOsSpecifics();
      webEcsBase.SetDownloadDirectoryInRegistry(sDownload);
      webEcsBase.QuitWebAgent("Test");

      Assert.Equal(sDownload, Registry.CurrentUser.OpenSubKey(sKey).GetValue(sValue));
    }
  }
}
