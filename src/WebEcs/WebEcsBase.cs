using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace WebEcs
{
  public class WebEcsBase
  {
    #region Global Declarations *
    /// <summary>
    /// Log files shared by every agent: the activity file gains a line per event, the capture log is
    /// started anew by each session.
    /// </summary>
    private const String WEB_ECS_ACTIVITY_FILE = "c:\\norrimex\\ecs\\WebEcsActivity.txt";
    private const String WEB_ECS_CAPTURE_FILE = "c:\\norrimex\\ecs\\WebEcsCapture.xml";

    /// <summary>
    /// The universal script parameters file and its element names.
    /// </summary>
    private const String WEB_ECS_STARTUP_FILE = "c:\\norrimex\\ecs\\WebEcsStartup.ccs";
    private const String USERNAME = "Username";
    private const String PASSWORD = "Password";
    private const String RUN_MODE = "RunMode";
    private const String TRANSMIT_MODE = "TransmitMode";
    private const String DOWNLOAD_FROM = "DownloadFrom";
    private const String DOWNLOAD_THRU = "DownloadThru";

    public String sUsername;
    public String sPassword;
    public String sRunMode;
    public String sTransmitMode;
    public String sDownloadFrom;
    public String sDownloadThru;
    public int iIeVersion;
    public ArrayList alFileTypes = new ArrayList();

    /// <summary>
    /// Writer of the capture log; the drivers and the helper threads write into it too.
    /// </summary>
    public XmlTextWriter XmlCaptureWriter;

    /// <summary>
    /// Registry key and value that hold IE's download directory; set by InitializeOsSpecifics.
    /// </summary>
    public String sDownloadDirectoryKey;
    public String sDownloadDirectoryValue;
    #endregion
    #region Constructor *
    /// <summary>
    /// Starts a new capture log for this session.
    /// </summary>
    public WebEcsBase()
    {
      XmlCaptureWriter = new XmlTextWriter(WEB_ECS_CAPTURE_FILE, Encoding.UTF8);
      XmlCaptureWriter.Formatting = Formatting.Indented;
      XmlCaptureWriter.WriteStartDocument();
      XmlCaptureWriter.WriteStartElement("WebEcsCapture");
    }
    #endregion
    #region Log Files *
    /// <summary>
    /// Appends a line with the date and time to the activity file.
    /// </summary>
    public void WriteActivityFile(String sMessage)
    {
      File.AppendAllText(WEB_ECS_ACTIVITY_FILE, DateTime.Now.ToString() + " " + sMessage + Environment.NewLine);
    }

    /// <summary>
    /// Writes one message into this session's capture log.
    /// </summary>
    public void WriteCaptureFile(String sMessage, int iLevel)
    {
      WriteCaptureMessage(XmlCaptureWriter, sMessage, iLevel);
    }

    /// <summary>
    /// Writes one message element (time, level, text) into a capture log; writes from several
    /// threads don't interleave, and a log already closed takes no more.
    /// </summary>
    public static void WriteCaptureMessage(XmlTextWriter xtwWriter, String sMessage, int iLevel)
    {
      lock (xtwWriter)
      {
        if (xtwWriter.WriteState != WriteState.Closed)
        {
          xtwWriter.WriteStartElement("Message");
          xtwWriter.WriteAttributeString("Time", DateTime.Now.ToString());
          xtwWriter.WriteAttributeString("Level", iLevel.ToString());
          xtwWriter.WriteString(sMessage);
          xtwWriter.WriteEndElement();
          xtwWriter.Flush();
        }
      }
    }
    #endregion
    #region Load Startup Script *
    /// <summary>
    /// Overwrites the universal script parameters with those in the startup file; a missing file or
    /// element keeps the value set before.
    /// </summary>
    public void LoadStartupScript()
    {
      if (File.Exists(WEB_ECS_STARTUP_FILE))
      {
        XmlTextReader xtrReader = new XmlTextReader(WEB_ECS_STARTUP_FILE);
        xtrReader.Read();

        while (xtrReader.Read())
        {
          if (xtrReader.IsStartElement())
          {
            if (xtrReader.Name == USERNAME)
            {
              xtrReader.Read();
              sUsername = xtrReader.ReadString();
            }
            if (xtrReader.Name == PASSWORD)
            {
              xtrReader.Read();
              sPassword = xtrReader.ReadString();
            }
            if (xtrReader.Name == RUN_MODE)
            {
              xtrReader.Read();
              sRunMode = xtrReader.ReadString();
            }
            if (xtrReader.Name == TRANSMIT_MODE)
            {
              xtrReader.Read();
              sTransmitMode = xtrReader.ReadString();
            }
            if (xtrReader.Name == DOWNLOAD_FROM)
            {
              xtrReader.Read();
              sDownloadFrom = xtrReader.ReadString();
            }
            if (xtrReader.Name == DOWNLOAD_THRU)
            {
              xtrReader.Read();
              sDownloadThru = xtrReader.ReadString();
            }
          }
        }
        xtrReader.Close();
      }
    }
    #endregion
    #region Run Modes *
    /// <summary>
    /// True when run mode "0" shows the browser window.
    /// </summary>
    public bool CheckIfUsingViewMode()
    {
      return sRunMode.Equals("0");
    }

    /// <summary>
    /// True when the transmit mode uploads files; mode "4" only fetches 835 remittances.
    /// </summary>
    public bool CheckIfDoingUpload(String sTransmitMode)
    {
      return sTransmitMode.Equals("0") || sTransmitMode.Equals("1");
    }
    #endregion
    #region Registry *
    /// <summary>
    /// Picks where IE keeps its download directory: from IE 9 on under Main, before 9 under the
    /// Internet Explorer key itself.
    /// </summary>
    public void InitializeOsSpecifics()
    {
      if (iIeVersion >= 9)
      {
        sDownloadDirectoryKey = "Software\\Microsoft\\Internet Explorer\\Main";
        sDownloadDirectoryValue = "Default Download Directory";
      }
      else
      {
        sDownloadDirectoryKey = "Software\\Microsoft\\Internet Explorer";
        sDownloadDirectoryValue = "Download Directory";
      }
    }

    /// <summary>
    /// Sets IE's download directory.
    /// </summary>
    public void SetDownloadDirectoryInRegistry(String sDownloadDirectory)
    {
      using (RegistryKey rkKey = Registry.CurrentUser.CreateSubKey(sDownloadDirectoryKey))
      {
        rkKey.SetValue(sDownloadDirectoryValue, sDownloadDirectory);
      }
    }

    /// <summary>
    /// Puts the website's https pages in IE's Trusted sites zone.
    /// </summary>
    public void SetWebsiteAsTrustedSiteInRegistry(String sHost, String sDomain)
    {
      using (RegistryKey rkKey = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\ZoneMap\\Domains\\" + sDomain + "\\" + sHost))
      {
        rkKey.SetValue("https", 2, RegistryValueKind.DWord);
      }
    }

    /// <summary>
    /// Turns off IE's pop-up blocker.
    /// </summary>
    public void DisableIePopupBlocker()
    {
      using (RegistryKey rkKey = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\New Windows"))
      {
        rkKey.SetValue("PopupMgr", 0, RegistryValueKind.DWord);
      }
    }
    #endregion
    #region Quit Web Agent *
    /// <summary>
    /// Writes the agent's closing line to both logs and closes the capture log.
    /// </summary>
    public void QuitWebAgent(String sAgentName)
    {
      WriteActivityFile(sAgentName + " Web ECS Finished");
      WriteCaptureFile(sAgentName + " Web ECS Finished", 1);

      lock (XmlCaptureWriter)
      {
        XmlCaptureWriter.WriteEndDocument();
        XmlCaptureWriter.Close();
      }
    }
    #endregion
  }
}
