/*
 * Plain serializable carriers for one employee's salary record, its child rows, and the lookups
 * and settings around it; the only logic is two sums. SalaryDetailsFacade maps every writable
 * double property of SalaryDetails to the SalaryDetail column of the same name. It does this both
 * when reading and when building its UPDATE or INSERT, so these property names are also the
 * table's column names. Some fields, such as row numbers and section names, are filled on reading
 * only and never stored.
 */
using System;
using System.Collections.Generic;

namespace Jalsano.TDS.BusinessObjects
{
    /// <summary>Annexure II of Form 24Q: the salary details of one employee in one branch.</summary>
    [Serializable]
    public class SalaryDetails
    {
        /// <summary>
        /// Zero or less marks a record not yet stored: SaveSalaryDetail then inserts it and writes
        /// the new id back here. A positive value makes the save update that row.
        /// </summary>
        public int SalaryDetailID { get; set; }
        /// <summary>
        /// This and BranchID are ints, so they are not among the stored double figures; reading
        /// sets them from the query's arguments.
        /// </summary>
        public int DeducteeID { get; set; }
        public int BranchID { get; set; }
        /// <summary>
        /// From here to TaxPayable every property is a double stored in the SalaryDetail column of
        /// the same name. Adding or renaming one needs a matching column, or reading and saving
        /// fail.
        /// </summary>
        public double BasicSalary { get; set; }
        public double TaxableAllowance { get; set; }
        public double ExemptedAllowances { get; set; }
        public double PerkWhereAccIsUnfurnished { get; set; }
        public double PerkFurnishedValue { get; set; }
        public double CostOfFurniture { get; set; }
        public double FurnitureRentals { get; set; }
        public double PerquisiteValueOfFurniture { get; set; }
        public double PerkFurnishedTotal { get; set; }
        public double RentPaidByEmployee { get; set; }
        public double ValueOfPerquisites { get; set; }
        public double Conveyance { get; set; }
        public double Remuneration { get; set; }
        public double TaxableLTC { get; set; }
        public double OtherBenefits { get; set; }
        public double PFInExcessOf12Perc { get; set; }
        public double ExcessInterestCredited { get; set; }
        public double TotalValueOfPerquisite { get; set; }
        public double TaxablePerquisites { get; set; }
        public double GrossSalary { get; set; }
        public double DeductionUnderSection16 { get; set; }
        public double IncomeFromSalaries { get; set; }
        public double SalaryFromPrevEmployment { get; set; }
        public double IncomeFromHouseProperty { get; set; }
        public double IncomeFromBusiness { get; set; }
        public double CapitalGains { get; set; }
        public double IncomeFormOtherSources { get; set; }
        public double Total { get; set; }
        public double OtherIncome { get; set; }
        public double GrossTotalIncome { get; set; }
        public double TotalDedUnderChapter6A { get; set; }
        public double TotalTaxableIncome { get; set; }
        public double CreditUS87A { get; set; }
        public double TaxOnTotalIncome { get; set; }
        public double Surcharge { get; set; }
        public double EducationCess { get; set; }
        public double TotalITPayable { get; set; }
        public double ReliefUnderSection89 { get; set; }
        public double NetTaxPayable { get; set; }
        public double IncomeTaxDeducted { get; set; }
        public double SurchargeDeducted { get; set; }
        public double EducationCessDeducted { get; set; }
        public double PrevEmpIncomeTax { get; set; }
        public double PrevEmpSurcharge { get; set; }
        public double PrevEmpCess { get; set; }
        public double ManualIncomeTax { get; set; }
        public double ManualSurcharge { get; set; }
        public double ManualCess { get; set; }
        public double TotalTDS { get; set; }
        public double TaxPayable { get; set; }

        /// <summary>
        /// Read-only, so it is left out of the stored figures and worked out on each read: 1000 +
        /// 100 + 40 gives 1140.
        /// </summary>
        public double PrevEmpTotal { get { return PrevEmpIncomeTax + PrevEmpSurcharge + PrevEmpCess; } }
        public double ManualTotal { get { return ManualIncomeTax + ManualSurcharge + ManualCess; } }

        /// <summary>
        /// Each list starts empty, so a new record can be filled without null checks. Reading
        /// replaces them all, and saving treats a null list as empty.
        /// </summary>
        public List<Section16Details> Section16Details { get; set; } = new List<Section16Details>();
        public List<Section10Details> Section10Details { get; set; } = new List<Section10Details>();
        public List<ReliefUS89Details> ReliefUS89Details { get; set; } = new List<ReliefUS89Details>();
        public List<ChapterVIADetails> ChapterVIADetails { get; set; } = new List<ChapterVIADetails>();
        /// <summary>
        /// Saved under the employee's DeducteeID. Each save first deletes all of that employee's
        /// item-wise rows, across every salary record, and then inserts these.
        /// </summary>
        public List<CVIA80C> C80CDetails { get; set; } = new List<CVIA80C>();
        public List<MoreDetails> MoreDetails { get; set; } = new List<MoreDetails>();
    }

    /// <summary>A deduction u/s 16: 1 entertainment allowance, 2 professional tax, 24 standard deduction.</summary>
    [Serializable]
    public class Section16Details
    {
        public int Section16DetailID { get; set; }
        public int SalaryDetailID { get; set; }
        public int SalarySectionID { get; set; }
        public double Amount { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>An allowance exempt u/s 10.</summary>
    [Serializable]
    public class Section10Details
    {
        /// <summary>
        /// Position of the row in what was read, counted from 1; it is not stored.
        /// </summary>
        public int SalaryDetailRowNo { get; set; }
        public int SalaryDetailID { get; set; }
        public int SalarySectionID { get; set; }
        /// <summary>
        /// Filled from the SalarySection join when reading; saving stores only SalarySectionID.
        /// </summary>
        public string SalarySectionName { get; set; }
        public double Amount { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>Relief u/s 89 for arrears of one earlier financial year.</summary>
    [Serializable]
    public class ReliefUS89Details
    {
        public int SalaryDetailRowNo { get; set; }
        public int SalaryDetailID { get; set; }
        /// <summary>
        /// Display text from the year table when reading; FinYear is the value stored.
        /// </summary>
        public string FinancialYear { get; set; }
        public int FinYear { get; set; }
        public decimal TaxableIncome { get; set; }
        public decimal ArrearReceived { get; set; }
        public decimal ReliefAmount { get; set; }
    }

    [Serializable]
    public class ReliefUS89FinancialYears
    {
        public int FinYear { get; set; }
        public string DisplayFinYear { get; set; }
    }

    /// <summary>A deduction under chapter VI-A.</summary>
    [Serializable]
    public class ChapterVIADetails
    {
        public int SalarySectionID { get; set; }
        public string SalarySectionName { get; set; }
        public double GrossAmount { get; set; }
        public double QualifyingAmount { get; set; }
        public double DeductibleAmount { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Stored as 1 or 0 and read back as true for any non-zero value.
        /// </summary>
        public bool IsSelf { get; set; }
    }

    /// <summary>An 80C particular, or an employee's item-wise 80C row (CVIA80CDetID).</summary>
    [Serializable]
    public class CVIA80C
    {
        /// <summary>
        /// Zero on the particulars that GetCVIA80C lists. On an employee's saved row it is the id
        /// that Delete80CDetail takes.
        /// </summary>
        public int CVIA80CDetID { get; set; }
        public int CVIA80CID { get; set; }
        public string CVIA80CDESC { get; set; }
        public double GrossAmount { get; set; }
        public double QualifyingAmount { get; set; }
        public double DeductibleAmount { get; set; }
    }

    /// <summary>Lenders and landlords (PAN and name) and the superannuation fund.</summary>
    [Serializable]
    public class MoreDetails
    {
        /// <summary>
        /// Each PAN field goes with the Name field of the same suffix. All are stored as text, and
        /// a null column reads back as an empty string.
        /// </summary>
        public string PANLL1 { get; set; }
        public string PANLL2 { get; set; }
        public string PANLL3 { get; set; }
        public string PANLL4 { get; set; }
        public string NameLL1 { get; set; }
        public string NameLL2 { get; set; }
        public string NameLL3 { get; set; }
        public string NameLL4 { get; set; }
        public string PANLend1 { get; set; }
        public string PANLend2 { get; set; }
        public string PANLend3 { get; set; }
        public string PANLend4 { get; set; }
        public string NameLend1 { get; set; }
        public string NameLend2 { get; set; }
        public string NameLend3 { get; set; }
        public string NameLend4 { get; set; }
        public string superannuationName { get; set; }
        /// <summary>
        /// This and ContributionTo are stored as yyyy-MM-dd text, and an unset value is saved as
        /// 0001-01-01. Reading needs the column to hold a date in exactly that form.
        /// </summary>
        public DateTime ContributionFrom { get; set; }
        public DateTime ContributionTo { get; set; }
        public double ContributionRepaid { get; set; }
        public double AverageTaxRate { get; set; }
        public double TaxDeducted { get; set; }
    }

    /// <summary>
    /// The numbers are the Category values of SalarySection rows. GetSection10Names lists category
    /// 1, MandatoryNonAllowable, as the section 10 exemptions.
    /// </summary>
    public enum DeducationCategory
    {
        MandatoryNonAllowable = 1,
        MandatoryAllowable = 2,
        ChapterVIA = 3
    }

    public class SalarySections
    {
        public int SectionID { get; set; }
        public string SectionName { get; set; }
        public int Category { get; set; }
    }

    /// <summary>One income slab of a year's rates: from BFROM to BTO taxed at RATE per cent.</summary>
    public class RateSlab
    {
        /// <summary>
        /// Filled by GetRateSlabDetails for one FINYEAR and CATID, in DSLNUM order; a null bound or
        /// rate reads as 0.
        /// </summary>
        public int FINYEAR { get; set; }
        public int CATID { get; set; }
        public int DSLNUM { get; set; }
        public double BFROM { get; set; }
        public double BTO { get; set; }
        public double RATE { get; set; }
    }

    /// <summary>Tax deducted from an employee's salary by this deductor.</summary>
    public class Deduction
    {
        /// <summary>
        /// Each field is a sum over all of the employee's Deduction rows of one form type.
        /// </summary>
        public double IncomeTax { get; set; }
        public double Surcharge { get; set; }
        public double EducationCess { get; set; }
        public double TaxDeducted { get; set; }
    }

    public class DefaultSettings
    {
        public bool BlockSalModification { get; set; }
        /// <summary>The audited codes, each between µ marks, such as µSALDETAILUPDµ.</summary>
        public string AuditCodes { get; set; }
    }
}
