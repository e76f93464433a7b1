using System;
using System.Collections.Generic;
using System.Linq;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.Framework;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class SalaryDetails_SalaryDetails : BasePage, IRequiresSessionState
{
    #region User Defined Methods

    /// <summary>
    /// Builds the section drop-down from the facade's section list. Sections in the two mandatory
    /// deduction categories are left out, and named sections are dropped according to the session
    /// financial year; the rest is shown sorted by name.
    /// </summary>
    private void LoadChapterVIASections()
    {
        List<SalarySections> SalarySectionList = new SalaryDetailsFacade().GetSalarySections();

        // Only the name and ID are projected, into an anonymous type, because that is all the
        // drop-down binds to.
        var dynamicSecList = SalarySectionList.Where(chap => chap.Category != (int)DeducationCategory.MandatoryNonAllowable && chap.Category != (int)DeducationCategory.MandatoryAllowable).Select(chap => new { chap.SectionName, chap.SectionID }).ToList();

        // Each removal looks up the index first because RemoveAt with -1 would throw. Only the
        // first entry with a matching name is removed.
        if (Convert.ToInt32(SessionHelper.Current.FinYear) <= 2011)
        {
            if (dynamicSecList.FindIndex(item => item.SectionName == "80TTA") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80TTA"));
            }

            if (dynamicSecList.FindIndex(item => item.SectionName == "80TTB") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80TTB"));
            }

            if (dynamicSecList.FindIndex(item => item.SectionName == "80CCG") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80CCG"));
            }
        }

        // Years below 2011 drop 80CCD(1) and 80CCD(2), while 2011 onward drops plain 80CCD (next
        // blocks), so a given year shows only one of the two forms.
        if (Convert.ToInt32(SessionHelper.Current.FinYear) < 2011)
        {
            if (dynamicSecList.FindIndex(item => item.SectionName == "80CCD(1)") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80CCD(1)"));
            }

            if (dynamicSecList.FindIndex(item => item.SectionName == "80CCD(2)") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80CCD(2)"));
            }
        }

        // 80CCF stays only up to 2011, so for 2012 the list has neither 80CCF nor the
        // 80TTA/80TTB/80CCG removals applied.
        if (Convert.ToInt32(SessionHelper.Current.FinYear) > 2011)
        {
            if (dynamicSecList.FindIndex(item => item.SectionName == "80CCF") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80CCF"));
            }
        }

        if (Convert.ToInt32(SessionHelper.Current.FinYear) >= 2011)
        {
            if (dynamicSecList.FindIndex(item => item.SectionName == "80CCD") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80CCD"));
            }
        }


        if (dynamicSecList.FindIndex(item => item.SectionName == "80EE") != -1 && SessionHelper.Current.FinYear.ConvertToInt() < 2013)
        {
            dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80EE"));
        }

        if (Convert.ToInt32(SessionHelper.Current.FinYear) < 2015)
        {
            if (dynamicSecList.FindIndex(item => item.SectionName == "80CCD(1B)") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80CCD(1B)"));
            }
        }

        // This also covers 2011 and earlier, where 80TTB was already removed above; the index
        // check keeps the second attempt harmless.
        if (SessionHelper.Current.FinYear.ConvertToInt() <= 2017) 
        {
            if (dynamicSecList.FindIndex(item => item.SectionName == "80TTB") != -1)
            {
                dynamicSecList.RemoveAt(dynamicSecList.FindIndex(item => item.SectionName == "80TTB"));
            }
        }

        cmbSection.DataSource = dynamicSecList.OrderBy(item => item.SectionName);
        cmbSection.DataTextField = "SectionName";
        cmbSection.DataValueField = "SectionId";
        cmbSection.DataBind();

        // For 2009 the last bound item, the alphabetically last section after the sort, is taken
        // off after binding.
        if (SessionHelper.Current.FinYear == "2009")
        {
            cmbSection.Items.RemoveAt(cmbSection.Items.Count - 1);
        }
    }

    /// <summary>
    /// Fills the 80C particulars drop-down, with each item's ID as the value.
    /// </summary>
    private void Load80CSections()
    {
        List<CVIA80C> CVIA80C_List = new TaxComputationFacade().GetCVIA80C();
        var CVIA80C_NameList = CVIA80C_List.Select(cvi80c => new { cvi80c.CVIA80CDESC, C80CID = cvi80c.CVIA80CID }).ToList();

        ddlParticulars.DataSource = CVIA80C_NameList;
        ddlParticulars.DataTextField = "CVIA80CDESC";
        ddlParticulars.DataValueField = "C80CID";
        ddlParticulars.DataBind();
        // The placeholder is inserted after DataBind, because binding replaces the item list; its
        // value -1 marks that nothing is selected.
        ddlParticulars.Items.Insert(0, new ListItem() { Text = "Select", Value = "-1" });
    }

    /// <summary>
    /// Loads the deductee's stored 80C rows into the repeater and ViewState, then sets the hidden
    /// 80C totals that the header shows.
    /// </summary>
    private void Load80CDetails()
    {
        List<CVIA80C> CVIA80C_List = new SalaryDetailsFacade().Get80CDetails(hdnDeducteeID.Value.ConvertToInt(), -1);
        rptr80CDetails.DataSource = CVIA80C_List;
        rptr80CDetails.DataBind();
        // Fewer than five rows shrink the panel to a height of 150.
        if (CVIA80C_List.Count < 5)
        {
            C80DetailsPanel.Height = new Unit(150);
        }

        if (ViewState["C80CDetails"] != null)
        {
            ViewState["C80CDetails"] = null;
        }
        // Update80CDetail and Display80CDetails later read and edit this list across postbacks.
        ViewState["C80CDetails"] = CVIA80C_List;

        //Till now, ViewState["C80CDetails"] is storing the IT exemption details for Chapter VI A 80C section.
        if (CVIA80C_List.Count == 0)
        {
            // With no stored 80C rows, the totals come from the section 3 rows in the session
            // Chapter VI-A list, which is the row Update80CDetail writes as "80C".
            List<ChapterVIADetails> DeductionUC6AList = (List<ChapterVIADetails>)Session["DeductionUC6A"];
            hdnIs80CDetail.Value = "0"; //If no 80C IT exemptions for an employee/deductee, then we will be extracting the 80C wise IT exemptions from ChapterVIADetails
            if (DeductionUC6AList != null)
            {
                hdn80CGross.Value = DeductionUC6AList.Where(it => it.SalarySectionID == 3).Sum(item => item.GrossAmount).ToString(); //Display total gross for 80C in the header
                hdn80CQualifying.Value = DeductionUC6AList.Where(it => it.SalarySectionID == 3).Sum(item => item.QualifyingAmount).ToString();
                hdn80CDeductible.Value = DeductionUC6AList.Where(it => it.SalarySectionID == 3).Sum(item => item.DeductibleAmount).ToString();
            }
        }
        else
        {
            hdnIs80CDetail.Value = "1";
            hdn80CGross.Value = CVIA80C_List.Sum(item => item.GrossAmount).ToString();
            // Qualifying and deductible totals are capped at 150000 here whatever the year: a sum
            // of 180000 shows "150000", and 120000 shows "120000".
            hdn80CQualifying.Value = CVIA80C_List.Sum(item => item.QualifyingAmount) > 150000 ? "150000" : CVIA80C_List.Sum(item => item.QualifyingAmount).ToString();
            hdn80CDeductible.Value = CVIA80C_List.Sum(item => item.DeductibleAmount) > 150000 ? "150000" : CVIA80C_List.Sum(item => item.DeductibleAmount).ToString();
        }
    }

    /// <summary>
    /// Applies an add, edit or delete from the 80C entry form to the ViewState list, recomputes the
    /// hidden totals, and then writes a capped 80C figure into the section 3 row of the session
    /// Chapter VI-A list.
    /// </summary>
    private void Update80CDetail(bool IsDelete, int C80CID)
    {
        //perform CRUD on the contents of ViewState["C80CDetails"]
        List<CVIA80C> SectionList = this.ViewState["C80CDetails"] != null ? (List<CVIA80C>)this.ViewState["C80CDetails"] : new List<CVIA80C>();
        if (IsDelete)
        {
            // Delete removes the single row whose ID matches.
            SectionList.RemoveAt(SectionList.IndexOf(SectionList.Find(item => item.CVIA80CID == C80CID)));
        }
        else
        {
            // An existing ID has its amounts overwritten from the three text boxes. A new ID is
            // appended, with the selected particular's text as its description.
            if (SectionList.IndexOf(SectionList.Find(item => item.CVIA80CID == C80CID)) > -1)
            {
                SectionList.Where(cvia => cvia.CVIA80CID == C80CID).ToList().ForEach(item => item.GrossAmount = txt80CGross.Text.ConvertToDouble());
                SectionList.Where(cvia => cvia.CVIA80CID == C80CID).ToList().ForEach(item => item.QualifyingAmount = txt80CQualifying.Text.ConvertToDouble());
                SectionList.Where(cvia => cvia.CVIA80CID == C80CID).ToList().ForEach(item => item.DeductibleAmount = txt80CDeductible.Text.ConvertToDouble());
            }
            else
            {
                SectionList.Add(new CVIA80C() { CVIA80CID = C80CID, CVIA80CDESC = ddlParticulars.SelectedItem.Text, GrossAmount = txt80CGross.Text.ConvertToDouble(), QualifyingAmount = txt80CQualifying.Text.ConvertToDouble(), DeductibleAmount = txt80CDeductible.Text.ConvertToDouble() });
            }
        }

        if (this.ViewState["C80CDetails"] != null)
        {
            this.ViewState["C80CDetails"] = null;
        }

        // These are raw sums. The qualifying and deductible fields are overwritten below with the
        // capped values.
        hdn80CGross.Value = SectionList.Sum(item => item.GrossAmount).ToString();
        hdn80CQualifying.Value = SectionList.Sum(item => item.QualifyingAmount).ToString();
        hdn80CDeductible.Value = SectionList.Sum(item => item.DeductibleAmount).ToString();
        hdnIs80CDetail.Value = SectionList.Count > 0 ? "1" : "0";
        this.ViewState["C80CDetails"] = SectionList;

        //update IT exemption details to ChapterVIADetails
        List<ChapterVIADetails> ChapVIAList = (List<ChapterVIADetails>)this.Session["DeductionUC6A"];
        // Qualifying amounts already used by sections 4 and 20 count against the same ceiling as
        // 80C.
        double previousQualifying = ChapVIAList.Where(it => it.SalarySectionID == 4 || it.SalarySectionID == 20).Sum(it => it.QualifyingAmount);

        double qualifying = previousQualifying;

        // The ceiling is 150000 from 2014 and 100000 before. The result is the 80C total, limited
        // to the room left, or 0 if none is left. Example: for 2015, sections 4 and 20 qualify for
        // 50000 and 80C totals 120000, so qualifying = min(120000, 100000) = 100000.
        if (Convert.ToInt32(hdnFinYear.Value) >= 2014)
        {
            qualifying = 150000 - previousQualifying > 0 ? (hdn80CQualifying.Value.ConvertToDouble() < (150000 - previousQualifying)) ? hdn80CQualifying.Value.ConvertToDouble() : (150000 - previousQualifying) : 0;
        }
        else
        {
            qualifying = 100000 - previousQualifying > 0 ? (hdn80CQualifying.Value.ConvertToDouble() < (100000 - previousQualifying)) ? hdn80CQualifying.Value.ConvertToDouble() : (100000 - previousQualifying) : 0;
        }

        // The variable first holds the sections 4 and 20 deductible sum and is then replaced by
        // the capped 80C deductible, worked the same way as qualifying.
        double deductible = ChapVIAList.Where(it => it.SalarySectionID == 4 || it.SalarySectionID == 20).Sum(it => it.DeductibleAmount);
        if (Convert.ToInt32(hdnFinYear.Value) >= 2014)
        {
            deductible = 150000 - deductible > 0 ? (hdn80CDeductible.Value.ConvertToDouble() < (150000 - deductible)) ? hdn80CDeductible.Value.ConvertToDouble() : (150000 - deductible) : 0;
        }
        else
        {
            deductible = 100000 - deductible > 0 ? (hdn80CDeductible.Value.ConvertToDouble() < (100000 - deductible)) ? hdn80CDeductible.Value.ConvertToDouble() : (100000 - deductible) : 0;
        }

        hdn80CQualifying.Value = qualifying.ToString();
        hdn80CDeductible.Value = deductible.ToString();
        // Gross is stored uncapped, while qualifying and deductible take the capped values.
        if (ChapVIAList.IndexOf(ChapVIAList.Find(it => it.SalarySectionID == 3)) > -1)
        {
            // Matching rows are changed in place inside the list taken from the session, so this
            // branch needs no session reassignment.
            ChapVIAList.Where(item => item.SalarySectionID == 3).ToList().ForEach(item => item.GrossAmount = hdn80CGross.Value.ConvertToDouble());
            ChapVIAList.Where(item => item.SalarySectionID == 3).ToList().ForEach(item => item.QualifyingAmount = qualifying);
            ChapVIAList.Where(item => item.SalarySectionID == 3).ToList().ForEach(item => item.DeductibleAmount = deductible);
        }
        else
        {
            // A new section 3 row is marked as self with empty remarks. The list is then stored
            // back in the session.
            ChapVIAList.Add(new ChapterVIADetails() { SalarySectionID = 3, GrossAmount = hdn80CGross.Value.ConvertToDouble(), QualifyingAmount = qualifying, DeductibleAmount = deductible, SalarySectionName = "80C", IsSelf = true, Remarks = "" });
            if (this.Session["DeductionUC6A"] != null)
            {
                this.Session["DeductionUC6A"] = null;
            }
            this.Session["DeductionUC6A"] = ChapVIAList;
        }
    }

    /// <summary>
    /// Rebinds the repeater from the list in ViewState, which Load80CDetails or Update80CDetail
    /// must have stored first, and refreshes the Chapter VI-A view from the session list.
    /// </summary>
    private void Display80CDetails()
    {
        List<CVIA80C> SectionList = (List<CVIA80C>)this.ViewState["C80CDetails"];
        rptr80CDetails.DataSource = SectionList;
        rptr80CDetails.DataBind();
        // The same rule as on load: fewer than five rows set the panel height to 150.
        if (SectionList.Count < 5)
        {
            C80DetailsPanel.Height = new Unit(150);
        }
        // The view shows the section 3 row and the totals as the items left them, as when a
        // section is chosen.
        LoadChapterVIADetails((List<ChapterVIADetails>)Session["DeductionUC6A"]);
        SetColor();
    }
    #endregion
}
