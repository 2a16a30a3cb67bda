using System.Windows.Forms;

namespace WebEcs
{
  /// <summary>
  /// The agent's viewer window; this program shows none and hands the helpers null.
  /// </summary>
  public class WebViewer : Form
  {
  }
}
