/*
 * Checks that WebScript's settings file changes only the fields it names. Each public instance
 * field is rendered as a "name=value" string and compared against a fresh WebScript.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using WebEcs;
using Xunit;

namespace MedicaidMe.Tests
{
  public class WebScriptTests : WorkingFolder
  {
    private static String[] FieldsOf(WebScript webScript)
    {
      return typeof(WebScript).GetFields(BindingFlags.Public | BindingFlags.Instance)
        .Select(fi => fi.Name + "=" + fi.GetValue(webScript)).ToArray();
    }

    [Fact]
    public void SettingsFileOverridesOnlyTheElementsItLists()
    {
      File.WriteAllText(SCRIPT_FILE, "<?xml version=\"1.0\"?>\n<MedicaidMeScript>\n" +
        "  <LoginPageUrl>http://127.0.0.1:8080/login.html</LoginPageUrl>\n" +
        "  <UploadDirectory>Outbox\\</UploadDirectory>\n" +
        "  <Host>localhost</Host>\n</MedicaidMeScript>\n");
      WebScript webScript = new WebScript();
      webScript.InitializeWebScript();

      Assert.Equal("http://127.0.0.1:8080/login.html", webScript.sLoginPageUrl);
      Assert.Equal("Outbox\\", webScript.sUploadDirectory);
      Assert.Equal("localhost", webScript.sHost);
      Assert.Equal("c:\\norrimex\\ecs\\MedicaidMe\\Download\\", webScript.sDownloadDirectory);
      // Only fields whose values differ from a fresh WebScript remain, which here should be the
      // three that were listed.
      String[] saChanged = FieldsOf(webScript).Except(FieldsOf(new WebScript())).ToArray();
      Assert.Equal(3, saChanged.Length);
    }

    [Fact]
    public void WithoutSettingsFileEveryFieldKeepsItsDefault()
    {
      // No settings file is written in this test's new working folder.
      WebScript webScript = new WebScript();
      webScript.InitializeWebScript();

      Assert.Equal(FieldsOf(new WebScript()), FieldsOf(webScript));
    }
  }
}
