using System.Web.UI;

public partial class SalaryDetails_SalaryDetails : BasePage
{
    // Mono validates the post of a radio group even when none of its options is checked, as
    // when OK is pressed without a limit option: that empty post is registered as valid too.
    protected override void Render(HtmlTextWriter writer)
    {
        ClientScript.RegisterForEventValidation(rbnValue1.UniqueID.Substring(0, rbnValue1.UniqueID.LastIndexOf('$') + 1) + rbnValue1.GroupName, null);
        base.Render(writer);
    }

    private bool IsPensioner;
    private int _salaryDetID;
    private double grsAmount;
    private double qualAmount;
    private double dedAmount;
    private bool keepReliefUS89Fields;

    // One postback sets these and a later one reads them, so they are kept in ViewState.
    private int section10RowID
    {
        get { return ViewState["section10RowID"] == null ? 0 : (int)ViewState["section10RowID"]; }
        set { ViewState["section10RowID"] = value; }
    }

    private int reliefUS89RowID
    {
        get { return ViewState["reliefUS89RowID"] == null ? 0 : (int)ViewState["reliefUS89RowID"]; }
        set { ViewState["reliefUS89RowID"] = value; }
    }

    private bool section10EditDeleteClicked
    {
        get { return ViewState["section10EditDeleteClicked"] != null && (bool)ViewState["section10EditDeleteClicked"]; }
        set { ViewState["section10EditDeleteClicked"] = value; }
    }

    private bool reliefUS89DeleteClicked
    {
        get { return ViewState["reliefUS89DeleteClicked"] != null && (bool)ViewState["reliefUS89DeleteClicked"]; }
        set { ViewState["reliefUS89DeleteClicked"] = value; }
    }
}
