using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>The program's master page: the script manager and the screen's heading.</summary>
public class SaralTDS : MasterPage
{
    protected Label lblPanelHeader;

    public string PanelHeader
    {
        get { return lblPanelHeader.Text; }
        set { lblPanelHeader.Text = value; }
    }
}
