/*
 * Scans the page held by the base driver's webMain for report tables and stores, for each link
 * that matches the wanted dates and file types, a key mapped to the id of the span that carries
 * the link. Both methods take the same path through the page: from every TABLE in the document
 * down through its direct TBODY, TR and TD children. Both write into the caller's Hashtable by
 * assignment and never clear it, so entries from earlier calls stay unless a key repeats. The
 * report scan carries its date flag from one date cell forward across later cells, rows and
 * tables. The remittance scan looks only at rows with a fixed id prefix and resets its flags for
 * each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using mshtml;
using WebEcs;

namespace WebEcs
{
  /// <summary>
  /// Adds two table scans to WebDriver. Every DOM access goes through webMain from the base class,
  /// so each scan reads whatever page webMain holds at the moment of the call.
  /// </summary>
  public class WebDriverEx : WebDriver
  {
    #region Get Report IDs and Buttons from Multi Table
    /// <summary>
    /// Maps link text to span id for report cells whose date and file type match. A date entry
    /// matches when a date cell's text starts with it, and a type entry matches when a span cell's
    /// HTML contains it; both tests ignore case, and null entries in either list are skipped. With
    /// an empty date list the date flag is never set, so nothing is added.
    /// </summary>
    public void GetReportIdsAndButtonsFromMultiTable(ArrayList alFileDates, ArrayList alFileTypes, Hashtable htFileList)
    {
      WriteCaptureLogMessage("Web Driver method GetReportIdsAndButtonsFromMultiTable() accessed", 0);
      
      // The all collection lists every element, nested ones included. Only direct children are
      // followed below, so a table nested inside a cell is reached through its own entry in this
      // list, not through the cell that holds it.
      mshtml.HTMLDocument webDocument = (mshtml.HTMLDocument)webMain.Document.DomDocument;
      mshtml.IHTMLElementCollection docElements = webDocument.all;

      System.Collections.IEnumerator myEnumerator = docElements.GetEnumerator();

      // Declared outside every loop, so the result of the last date cell applies to every span
      // cell after it, in the same row or in later rows and tables, until the next date cell
      // resets it. A span cell met before any date cell sees false.
      bool bCorrectDate = false;

      while (myEnumerator.MoveNext())
      {
        mshtml.IHTMLElement theElement = (mshtml.IHTMLElement)myEnumerator.Current;

        // Tag names are upper-cased before comparing, so lower-case markup matches too. Rows that
        // sit directly under a TABLE with no TBODY between them are not examined.
        if (theElement.tagName.ToUpper().Equals("TABLE"))
        {
          // Find the elements of type TBODY
          mshtml.IHTMLElementCollection elements = (mshtml.IHTMLElementCollection)theElement.children;

          System.Collections.IEnumerator tbodyEnumerator = elements.GetEnumerator();

          while (tbodyEnumerator.MoveNext())
          {
            mshtml.IHTMLElement tbodyElement = (mshtml.IHTMLElement)tbodyEnumerator.Current;

            if (tbodyElement.tagName.ToUpper().Equals("TBODY"))
            {
              // Find the elements of type TR
              mshtml.IHTMLElementCollection trElements = (mshtml.IHTMLElementCollection)tbodyElement.children;

              System.Collections.IEnumerator trEnumerator = trElements.GetEnumerator();

              while (trEnumerator.MoveNext())
              {
                mshtml.IHTMLElement trElement = (mshtml.IHTMLElement)trEnumerator.Current;

                if (trElement.tagName.ToUpper().Equals("TR"))
                {
                  // Find the elements of type TD
                  mshtml.IHTMLElementCollection tdElements = (mshtml.IHTMLElementCollection)trElement.children;

                  System.Collections.IEnumerator tdEnumerator = tdElements.GetEnumerator();

                  while (tdEnumerator.MoveNext())
                  {
                    mshtml.IHTMLElement tdElement = (mshtml.IHTMLElement)tdEnumerator.Current;

                    if (tdElement.tagName.ToUpper().Equals("TD"))
                    {
                      string outerHtml = tdElement.outerHTML;
                      string innerHtml = tdElement.innerHTML;
                      string innerText = tdElement.innerText;

                      // A cell whose inner HTML or text is null is skipped for both checks, so it
                      // neither changes the date flag nor adds an entry.
                      if ((innerHtml != null) && (innerText != null))
                      {
                        // A cell whose outer HTML contains REPORT-NOWRAP, in any case, is taken as
                        // a date cell: the flag is cleared, then set only if the cell's text
                        // starts with a wanted date. Example: text "01/19/2015 10:15" with the
                        // entry "01/19/2015" sets it; with only "01/20/2015" in the list it stays
                        // false. This runs before the span check, so a cell that is both sees its
                        // own date.
                        if (outerHtml.ToUpper().Contains("REPORT-NOWRAP"))
                        {
                          bCorrectDate = false;

                          foreach (string fileDate in alFileDates)
                          {
                            if ((fileDate != null) && innerText.ToUpper().StartsWith(fileDate.ToUpper()))
                            {
                              bCorrectDate = true;
                            }
                          }
                        }

                        // Only cells whose HTML begins with a span tag count as link cells. The
                        // type test is a plain substring test on that HTML, so "999" matches
                        // wherever those digits appear in the markup, attributes included.
                        if (innerHtml.ToUpper().StartsWith("<SPAN"))
                        {
                          foreach (string fileType in alFileTypes)
                          {
                            if ((fileType != null) && innerHtml.ToUpper().Contains(fileType.ToUpper()))
                            {
                              // Find the elements of type SPAN
                              mshtml.IHTMLElementCollection spanElements = (mshtml.IHTMLElementCollection)tdElement.all;

                              // Only the first descendant in the cell is used, and it is cast to
                              // IHTMLSpanElement, so the cell's first descendant has to be a span
                              // or the cast throws.
                              System.Collections.IEnumerator spanEnumerator = spanElements.GetEnumerator();

                              while (spanEnumerator.MoveNext())
                              {
                                mshtml.IHTMLSpanElement spanElement = (mshtml.IHTMLSpanElement)spanEnumerator.Current;
                                mshtml.IHTMLElement theSpanElement = (mshtml.IHTMLElement)spanElement;

                                if (bCorrectDate)
                                {
                                  // Set, not added, so a cell that more than one file type matches,
                                  // or a repeated link text, keeps one entry and the scan goes on.
                                  htFileList[innerText] = theSpanElement.id;
                                }
                                // Leaves the span loop after the first descendant; the file-type
                                // loop still goes on, and a later matching type writes the same
                                // key and id again.
                                break;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      WriteCaptureLogMessage("Web Driver method GetReportIdsAndButtonsFromMultiTable() complete", 0);
    }
    #endregion
    #region GetRemitIdsAndButtonsFromMultiTable *
    /// <summary>
    /// Fills htFileList from remittance rows. For each matching row, the date and type flags start
    /// false and stay true once any cell sets them. A span cell adds an entry only when both are
    /// already true, counting that cell's own text and HTML, so the date and the type must show up
    /// in the span cell or an earlier cell of the same row.
    /// </summary>
    public void GetRemitIdsAndButtonsFromMultiTable(ArrayList alFileDates, ArrayList alFileTypes, Hashtable htFileList)
    {
      WriteCaptureLogMessage("Web Driver method GetRemitIdsAndButtonsFromMultiTable() accessed", 0);
      
      mshtml.HTMLDocument webDocument = (mshtml.HTMLDocument)webMain.Document.DomDocument;
      mshtml.IHTMLElementCollection docElements = webDocument.all;

      System.Collections.IEnumerator myEnumerator = docElements.GetEnumerator();

      while (myEnumerator.MoveNext())
      {
        mshtml.IHTMLElement theElement = (mshtml.IHTMLElement)myEnumerator.Current;

        if (theElement.tagName.ToUpper().Equals("TABLE"))
        {
          // Find the elements of type TBODY
          mshtml.IHTMLElementCollection elements = (mshtml.IHTMLElementCollection)theElement.children;

          System.Collections.IEnumerator tbodyEnumerator = elements.GetEnumerator();

          while (tbodyEnumerator.MoveNext())
          {
            mshtml.IHTMLElement tbodyElement = (mshtml.IHTMLElement)tbodyEnumerator.Current;

            if (tbodyElement.tagName.ToUpper().Equals("TBODY"))
            {
              // Find the elements of type TR
              mshtml.IHTMLElementCollection trElements = (mshtml.IHTMLElementCollection)tbodyElement.children;

              System.Collections.IEnumerator trEnumerator = trElements.GetEnumerator();

              while (trEnumerator.MoveNext())
              {
                mshtml.IHTMLElement trElement = (mshtml.IHTMLElement)trEnumerator.Current;

                if (trElement.tagName.ToUpper().Equals("TR"))
                {
                  // Find the elements of type TD
                  mshtml.IHTMLElementCollection tdElements = (mshtml.IHTMLElementCollection)trElement.children;

                  // The enumerator is taken before the row test but advanced only for matching
                  // rows. It yields every child of the row, whether or not it is a TD.
                  System.Collections.IEnumerator tdEnumerator = tdElements.GetEnumerator();

                  // Rows are picked by this id prefix, upper-cased on both sides. Header rows and
                  // rows with no id or another id are skipped whole, so if the page's row ids
                  // change, nothing matches.
                  String sRemitEvenReports = "ctl00_PlaceHolderMain_Webpart_ucCommonReport_ReportGrid_ctl00__";

                  if ((trElement != null) && (trElement.id != null) && trElement.id.ToUpper().StartsWith(sRemitEvenReports.ToUpper()))
                  {
                    // Counting starts at 1 and the counter rises for every child, including ones
                    // skipped for null HTML or text, so position 2 is always the row's second
                    // child.
                    int iTdElementCount = 1;
                    bool bCorrectDate = false;
                    bool bCorrectType = false;
                    string sRemitReportId = "";

                    while (tdEnumerator.MoveNext())
                    {
                      mshtml.IHTMLElement tdElement = (mshtml.IHTMLElement)tdEnumerator.Current;

                      string innerHtml = tdElement.innerHTML;
                      string innerText = tdElement.innerText;

                      if ((innerHtml != null) && (innerText != null))
                      {
                        // The second cell's text becomes the report id. It is set only when the
                        // loop reaches that cell, so only span cells at position 2 or later see
                        // it.
                        if (iTdElementCount == 2)
                        {
                          sRemitReportId = innerText;
                        }

                        // The date and type tests run on every cell of the row, not only on the
                        // span cell.
                        foreach (string fileDate in alFileDates)
                        {
                          if ((fileDate != null) && innerText.ToUpper().StartsWith(fileDate.ToUpper()))
                          {
                            bCorrectDate = true;
                          }
                        }

                        // A substring test on the cell's HTML, so the id cell or the date cell
                        // sets the type flag too if its markup contains a type string.
                        foreach (string fileType in alFileTypes)
                        {
                          if ((fileType != null) && innerHtml.ToUpper().Contains(fileType.ToUpper()))
                          {
                            bCorrectType = true;
                          }
                        }

                        // Example: children [checkbox, "12345", "01/19/2015", span showing "835"],
                        // dates ["01/19/2015"], types ["835"]. The third cell sets the date flag
                        // and the fourth sets the type flag from its own HTML. Its text is exactly
                        // "835", so the entry is keyed "12345".
                        if (innerHtml.ToUpper().StartsWith("<SPAN"))
                        {
                          if (bCorrectDate)
                          {
                            if (bCorrectType)
                            {
                              // Find the elements of type SPAN
                              mshtml.IHTMLElementCollection spanElements = (mshtml.IHTMLElementCollection)tdElement.all;

                              System.Collections.IEnumerator spanEnumerator = spanElements.GetEnumerator();

                              while (spanEnumerator.MoveNext())
                              {
                                mshtml.IHTMLSpanElement spanElement = (mshtml.IHTMLSpanElement)spanEnumerator.Current;
                                mshtml.IHTMLElement theSpanElement = (mshtml.IHTMLElement)spanElement;

                                // Cells that read exactly "835" are keyed by the report id from
                                // the second cell; others are keyed by their own text. A repeated
                                // key keeps one entry, the last one found.
                                if (innerText.Equals("835"))
                                {
                                  htFileList[sRemitReportId] = theSpanElement.id;
                                }
                                else
                                {
                                  htFileList[innerText] = theSpanElement.id;
                                }
                                break;
                              }
                            }
                          }
                        }
                      }
                      // Raised after all checks, so the position-2 test above sees 1 for the first
                      // child.
                      iTdElementCount++;
                    }
                  }
                }
              }
            }
          }
        }
      }

      WriteCaptureLogMessage("Web Driver method GetRemitIdsAndButtonsFromMultiTable() complete", 0);
    }
    #endregion
  }
}
