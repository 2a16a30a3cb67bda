using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using WebEcs;

namespace AutoDialog
{
  public class AutoIePopUp
  {
    #region Global Declarations *
    /// <summary>
    /// Window class of dialog boxes, and the message that presses a button.
    /// </summary>
    private const String DIALOG_CLASS = "#32770";
    private const int BM_CLICK = 0x00F5;

    /// <summary>
    /// Captions of the buttons that accept a dialog.
    /// </summary>
    private static readonly String[] saAcceptButtons = { "OK", "&OK", "Yes", "&Yes" };

    private WebEcsBase webEcsBase;
    private String sProcessName;
    private String sHostProcessName;

    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll")]
    private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

    [DllImport("user32.dll")]
    private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, String lpszClass, String lpszWindow);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
    #endregion
    #region Constructor *
    /// <summary>
    /// Starts the background thread that accepts the dialogs of this program and of IE.
    /// </summary>
    public AutoIePopUp(WebEcsBase webEcsBase, WebViewer webViewer, String sProcessName, String sHostProcessName)
    {
      this.webEcsBase = webEcsBase;
      this.sProcessName = sProcessName;
      this.sHostProcessName = sHostProcessName;

      Thread thPopUp = new Thread(WatchForDialogs);
      thPopUp.IsBackground = true;
      thPopUp.Start();
    }
    #endregion
    #region Watch For Dialogs *
    /// <summary>
    /// Once a second, until the session's capture log closes, looks through the desktop's windows;
    /// where user32 or its functions can't be loaded (both TypeLoadExceptions) it says so once and
    /// ends.
    /// </summary>
    private void WatchForDialogs()
    {
      try
      {
        while (webEcsBase.XmlCaptureWriter.WriteState != WriteState.Closed)
        {
          EnumWindows(AcceptDialog, IntPtr.Zero);
          Thread.Sleep(1000);
        }
      }
      catch (TypeLoadException)
      {
        webEcsBase.WriteCaptureFile("Auto popup dialog handler stopped: user32 can't be loaded", 0);
      }
    }

    /// <summary>
    /// Presses OK or Yes on a dialog window owned by this program or by IE, and logs its title.
    /// </summary>
    private bool AcceptDialog(IntPtr hWnd, IntPtr lParam)
    {
      StringBuilder sbClassName = new StringBuilder(256);
      GetClassName(hWnd, sbClassName, sbClassName.Capacity);

      if (sbClassName.ToString().Equals(DIALOG_CLASS))
      {
        uint iProcessId;
        GetWindowThreadProcessId(hWnd, out iProcessId);
        String sOwnerName;

        try
        {
          sOwnerName = Process.GetProcessById((int)iProcessId).ProcessName + ".exe";
        }
        catch (ArgumentException)
        {
          // The process has ended since the window was listed.
          return true;
        }

        if (sOwnerName.Equals(sProcessName, StringComparison.OrdinalIgnoreCase) ||
            sOwnerName.Equals(sHostProcessName, StringComparison.OrdinalIgnoreCase) ||
            sOwnerName.Equals("iexplore.exe", StringComparison.OrdinalIgnoreCase))
        {
          foreach (String sButton in saAcceptButtons)
          {
            IntPtr hButton = FindWindowEx(hWnd, IntPtr.Zero, "Button", sButton);

            if (hButton != IntPtr.Zero)
            {
              StringBuilder sbTitle = new StringBuilder(256);
              GetWindowText(hWnd, sbTitle, sbTitle.Capacity);
              webEcsBase.WriteCaptureFile("Auto popup dialog handled: " + sbTitle.ToString(), 0);
              SendMessage(hButton, BM_CLICK, IntPtr.Zero, IntPtr.Zero);
              break;
            }
          }
        }
      }
      return true;
    }
    #endregion
  }
}
