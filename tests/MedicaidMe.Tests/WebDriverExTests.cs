/*
 * Loads a small HTML page into WebDriverEx's browser, runs one of its table scans for the date
 * 01/19/2015 and a list of file types, and checks the list it fills. The report test expects
 * entries keyed by span text with the span's id as value. The remittance test expects entries
 * keyed by report id.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using WebEcs;
using Xunit;

namespace MedicaidMe.Tests
{
  public class WebDriverExTests : WorkingFolder
  {
    private Hashtable Scan(String sBody, bool bRemittance, params String[] saFileTypes)
    {
      File.WriteAllText("page.html", "<html><body>" + sBody + "</body></html>");
      WebDriverEx webDriver = new WebDriverEx();
      // Gives the driver a capture log for any messages it writes during the scan.
      XmlTextWriter xtwWriter = new XmlTextWriter("capture.xml", Encoding.UTF8);
      webDriver.InitializeCaptureLog(xtwWriter);
      // webMain is the browser the scans read; the page is loaded from its full path in the
      // working folder.
      webDriver.webMain.Navigate(Path.Combine(sFolder, "page.html"));

      Hashtable htFileList = new Hashtable();
      ArrayList alFileDates = new ArrayList { "01/19/2015" };
      if (bRemittance)
      {
        webDriver.GetRemitIdsAndButtonsFromMultiTable(alFileDates, new ArrayList(saFileTypes), htFileList);
      }
      else
      {
        webDriver.GetReportIdsAndButtonsFromMultiTable(alFileDates, new ArrayList(saFileTypes), htFileList);
      }
      xtwWriter.Close();
      return htFileList;
    }

    [Fact]
    public void ReportLinksOfListedTypesUnderListedDatesAreCollected()
    {
      // The expected four entries are these. s1 sits under a date cell for 01/19 and has a time
      // after the date. s2 and s6 have no date cell of their own. s5 has a lowercase class. s3
      // (type 277) and s4 (under 01/20) are left out.
      Hashtable htFileList = Scan(
        "<table>" +
        "<tr><td class='REPORT-NOWRAP'>01/19/2015 10:30 AM</td><td><span id='s1'>TA1 Report A</span></td></tr>" +
        "<tr><td>x</td><td><span id='s2'>999 Report B</span></td></tr>" +
        "<tr><td>x</td><td><span id='s3'>277 Report C</span></td></tr>" +
        "<tr><td>x</td><td><span id='s6'>TA1 999 Report F</span></td></tr>" +
        "</table><table>" +
        "<tr><td class='REPORT-NOWRAP'>01/20/2015</td><td><span id='s4'>999 Report D</span></td></tr>" +
        "<tr><td class='report-nowrap'>01/19/2015</td><td><span id='s5'>824 Report E</span></td></tr>" +
        "</table>", false, "TA1", "999", "824");

      Assert.Equal(4, htFileList.Count);
      Assert.Equal("s1", htFileList["TA1 Report A"]);
      Assert.Equal("s2", htFileList["999 Report B"]);
      Assert.Equal("s5", htFileList["824 Report E"]);
      Assert.Equal("s6", htFileList["TA1 999 Report F"]);
    }

    [Fact]
    public void RemittanceLinksAreKeyedByReportIdInGridRowsOfListedDates()
    {
      // The placeholders are the row index, the date, the report id and the span id. Rows must
      // carry the ReportGrid id prefix, as the OtherRow case shows.
      String sRow = "<tr id='ctl00_PlaceHolderMain_Webpart_ucCommonReport_ReportGrid_ctl00__{0}'><td>{1}</td><td>{2}</td><td><span id='{3}'>835</span></td></tr>";
      Hashtable htFileList = Scan(
        "<table>" +
        String.Format(sRow, "0", "01/19/2015", "R1001", "r1") +
        String.Format(sRow, "1", "01/20/2015", "R1002", "r2") +
        String.Format(sRow, "2", "01/19/2015", "R1001", "r4") +
        "<tr id='OtherRow'><td>01/19/2015</td><td>R1003</td><td><span id='r3'>835</span></td></tr>" +
        "</table>", true, "835");

      // r2 falls on 01/20 and OtherRow lacks the grid prefix. r1 and r4 share R1001, so the later
      // row's r4 stays.
      Assert.Single(htFileList);
      Assert.Equal("r4", htFileList["R1001"]);
    }
  }
}
