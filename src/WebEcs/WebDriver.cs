using System;
using System.Xml;

namespace WebEcs
{
  public class WebDriver
  {
    #region Global Declarations *
    /// <summary>
    /// The browser whose page the scans read.
    /// </summary>
    public SHDocVw.WebBrowser webMain = new SHDocVw.WebBrowser();

    /// <summary>
    /// The session's capture log writer.
    /// </summary>
    public XmlTextWriter xtwCaptureWriter;
    #endregion
    #region Capture Log *
    /// <summary>
    /// Keeps the session's capture log writer for the driver's messages.
    /// </summary>
    public void InitializeCaptureLog(XmlTextWriter xtwCaptureWriter)
    {
      this.xtwCaptureWriter = xtwCaptureWriter;
    }

    /// <summary>
    /// Writes one message into the session's capture log.
    /// </summary>
    public void WriteCaptureLogMessage(String sMessage, int iLevel)
    {
      WebEcsBase.WriteCaptureMessage(xtwCaptureWriter, sMessage, iLevel);
    }
    #endregion
  }
}
