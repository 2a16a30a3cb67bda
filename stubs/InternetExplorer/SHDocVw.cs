// Stand-in for Internet Explorer's SHDocVw type library: a browser that loads a page and parses it
// with AngleSharp, with no window drawn. Only the members the agent calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using AngleSharp.Html.Parser;

namespace SHDocVw
{
  /// <summary>
  /// The document of a browser; DomDocument is the page's mshtml document.
  /// </summary>
  public class Document
  {
    public mshtml.HTMLDocument DomDocument;
  }

  /// <summary>
  /// A browser that loads http, https and file pages; a page that can't be loaded leaves an empty
  /// page, as IE shows its error page and throws nothing.
  /// </summary>
  public class WebBrowser
  {
    public bool Busy;
    public String LocationURL = "";
    public Document Document = new Document { DomDocument = Load("") };

    public void Navigate(String sUrl)
    {
      Busy = true;
      String sPage = "";
      try
      {
        using (WebClient wcClient = new WebClient())
        {
          sPage = wcClient.DownloadString(sUrl);
        }
      }
      catch (Exception)
      {
      }
      LocationURL = sUrl;
      Document = new Document { DomDocument = Load(sPage) };
      Busy = false;
    }

    private static mshtml.HTMLDocument Load(String sPage)
    {
      return new mshtml.HTMLDocument(new HtmlParser().ParseDocument(sPage));
    }
  }

  /// <summary>
  /// An Internet Explorer window: open from its creation until Quit.
  /// </summary>
  public class InternetExplorer : WebBrowser
  {
    internal static readonly List<InternetExplorer> alOpenWindows = new List<InternetExplorer>();
    private static int iLastHandle;

    public int HWND;
    public bool Visible;

    public InternetExplorer()
    {
      lock (alOpenWindows)
      {
        HWND = ++iLastHandle;
        alOpenWindows.Add(this);
      }
    }

    public void Quit()
    {
      lock (alOpenWindows)
      {
        alOpenWindows.Remove(this);
      }
    }
  }

  /// <summary>
  /// The shell's open browser windows.
  /// </summary>
  public interface ShellWindows : IEnumerable
  {
  }

  /// <summary>
  /// Enumerates the Internet Explorer windows open when it is created.
  /// </summary>
  public class ShellWindowsClass : ShellWindows
  {
    private readonly List<InternetExplorer> alWindows;

    public ShellWindowsClass()
    {
      lock (InternetExplorer.alOpenWindows)
      {
        alWindows = new List<InternetExplorer>(InternetExplorer.alOpenWindows);
      }
    }

    public IEnumerator GetEnumerator()
    {
      return alWindows.GetEnumerator();
    }
  }
}
