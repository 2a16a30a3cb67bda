using System;
using System.IO;
using Xunit;

// The program's files have fixed names in the working folder and its registry keys are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MedicaidMe.Tests
{
  /// <summary>
  /// Runs each test in a new working folder, where the program's c:\norrimex\ecs\... files land.
  /// </summary>
  public abstract class WorkingFolder : IDisposable
  {
    protected const String SCRIPT_FILE = "c:\\norrimex\\ecs\\MedicaidMe\\MedicaidMeScript.ccs";
    protected const String CAPTURE_FILE = "c:\\norrimex\\ecs\\WebEcsCapture.xml";

    private readonly String sOldDirectory = Environment.CurrentDirectory;
    protected readonly String sFolder = Path.Combine(Path.GetTempPath(), "MedicaidMeTest" + Guid.NewGuid().ToString("N"));

    protected WorkingFolder()
    {
      Directory.CreateDirectory(sFolder);
      Environment.CurrentDirectory = sFolder;
    }

    public void Dispose()
    {
      Environment.CurrentDirectory = sOldDirectory;
      Directory.Delete(sFolder, true);
    }
  }
}
