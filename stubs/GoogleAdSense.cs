// Stand-in for the ad service's user control google_adsense.UserControl_GoogleAdSense: it shows
// no ad and renders nothing.
using System.Web.UI;

namespace google_adsense
{
    public class UserControl_GoogleAdSense : UserControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
