using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Base class of PropPanel and of every feature editor that a PropControl opens below its
    /// button. PropControl only moves, sizes, shows and disposes it, through UserControl's members.
    /// </summary>
    public class PropStateControl : UserControl
    {
    }
}
