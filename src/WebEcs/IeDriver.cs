using System;
using System.Threading;

namespace WebEcs
{
  public class IeDriver : WebDriver
  {
    #region Global Declarations *
    /// <summary>
    /// The Internet Explorer window this driver works in.
    /// </summary>
    public SHDocVw.InternetExplorer ieMain = new SHDocVw.InternetExplorer();
    #endregion
    #region Window *
    /// <summary>
    /// Shows or hides the browser window.
    /// </summary>
    public void MakeVisible(bool bVisible)
    {
      ieMain.Visible = bVisible;
    }

    /// <summary>
    /// Returns the window handle, by which the shell windows tell this browser apart.
    /// </summary>
    public int GetIeHandle()
    {
      return ieMain.HWND;
    }
    #endregion
    #region Navigation *
    /// <summary>
    /// Navigates to the address, and when asked waits while the browser is busy.
    /// </summary>
    public void NavigateToUrl(String sUrl, bool bWaitForPage)
    {
      WriteCaptureLogMessage("Navigating to " + sUrl, 0);
      ieMain.Navigate(sUrl);

      while (bWaitForPage && ieMain.Busy)
      {
        Thread.Sleep(100);
      }
    }

    /// <summary>
    /// True when the text of the page's body contains the message.
    /// </summary>
    public bool CheckPageForMessage(String sMessage)
    {
      mshtml.HTMLDocument webDocument = ieMain.Document.DomDocument;

      return webDocument.body.innerText.Contains(sMessage);
    }
    #endregion
  }
}
