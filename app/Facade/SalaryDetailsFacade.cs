/*
 * Reads and writes one employee's salary record for a branch together with its child rows, and
 * serves the lookup lists the salary screens pick from. Figures, the writable double properties of
 * SalaryDetails, drives two things: the column-by-name reading in GetSalaryDetail and the column
 * lists of the UPDATE or INSERT in SaveSalaryDetail. Saving runs in one transaction on one
 * connection: the main row first, then every child table is cleared and refilled from the object's
 * lists. Reading uses Database.Query per table, with Amount and Text turning null columns into 0
 * and empty strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Jalsano.TDS.BusinessObjects;
using Mono.Data.Sqlite;

namespace Jalsano.TDS.BusinessLayer.Facade
{
    public class SalaryDetailsFacade
    {
        /// <summary>The figures of a salary record, each a column of SalaryDetail under its own name.</summary>
        private static readonly PropertyInfo[] Figures = typeof(SalaryDetails).GetProperties()
            .Where(p => p.PropertyType == typeof(double) && p.CanWrite).ToArray();

        /// <summary>
        /// A null column reads as 0, so saving the record back writes 0 where null was stored.
        /// </summary>
        private static double Amount(object value)
        {
            return value is DBNull ? 0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// A null column reads as an empty string, and saving writes that back as empty text rather
        /// than null.
        /// </summary>
        private static string Text(object value)
        {
            return value is DBNull ? string.Empty : Convert.ToString(value);
        }

        /// <summary>Null when the employee has no record in the branch.</summary>
        public SalaryDetails GetSalaryDetail(int deducteeID, int branchID)
        {
            // Every Figures name is looked up as a column of the row, so one without a matching
            // column makes the read fail. If the deductee has several rows in the branch, the
            // first one returned is used.
            SalaryDetails salary = Database.Query("SELECT * FROM SalaryDetail WHERE DeducteeID = @DeducteeID AND BranchID = @BranchID",
                row =>
                {
                    // DeducteeID and BranchID come from the arguments, which the WHERE clause
                    // makes equal to the row's values.
                    SalaryDetails read = new SalaryDetails { SalaryDetailID = Convert.ToInt32(row["SalaryDetailID"]), DeducteeID = deducteeID, BranchID = branchID };
                    foreach (PropertyInfo figure in Figures)
                        figure.SetValue(read, Amount(row[figure.Name]), null);
                    return read;
                }, "@DeducteeID", deducteeID, "@BranchID", branchID).FirstOrDefault();
            // No record means no child queries and a null result.
            if (salary == null)
                return null;
            // One name, value pair, shared as the parameters of the three queries that pass id.
            object[] id = { "@SalaryDetailID", salary.SalaryDetailID };
            salary.Section16Details = Database.Query("SELECT Section16DetailID, SalarySectionID, Amount, Remarks FROM Section16Detail WHERE SalaryDetailID = @SalaryDetailID",
                row => new Section16Details { Section16DetailID = Convert.ToInt32(row[0]), SalaryDetailID = salary.SalaryDetailID, SalarySectionID = Convert.ToInt32(row[1]), Amount = Amount(row[2]), Remarks = Text(row[3]) }, id);
            salary.Section10Details = GetSection10Details(salary.SalaryDetailID);
            salary.ReliefUS89Details = GetReliefUS89Details(salary.SalaryDetailID);
            // An inner join: a row whose SalarySectionID has no SalarySection is left out. The
            // same holds for the section 10, relief and 80C readers.
            salary.ChapterVIADetails = Database.Query("SELECT d.SalarySectionID, s.SectionName, d.GrossAmount, d.QualifyingAmount, d.DeductibleAmount, d.Remarks, d.IsSelf FROM ChapterVIADetail d JOIN SalarySection s ON s.SectionID = d.SalarySectionID WHERE d.SalaryDetailID = @SalaryDetailID ORDER BY d.ChapterVIADetailID",
                row => new ChapterVIADetails { SalarySectionID = Convert.ToInt32(row[0]), SalarySectionName = Text(row[1]), GrossAmount = Amount(row[2]), QualifyingAmount = Amount(row[3]), DeductibleAmount = Amount(row[4]), Remarks = Text(row[5]), IsSelf = Convert.ToInt32(row[6]) != 0 }, id);
            // Passing the record's id keeps only its own 80C rows, where -1 would take every
            // record's.
            salary.C80CDetails = Get80CDetails(deducteeID, salary.SalaryDetailID);
            // Columns are read by name; SuperannuationName feeds superannuationName.
            salary.MoreDetails = Database.Query("SELECT * FROM MoreDetail WHERE SalaryDetailID = @SalaryDetailID", row => new MoreDetails
            {
                PANLL1 = Text(row["PANLL1"]), NameLL1 = Text(row["NameLL1"]), PANLL2 = Text(row["PANLL2"]), NameLL2 = Text(row["NameLL2"]),
                PANLL3 = Text(row["PANLL3"]), NameLL3 = Text(row["NameLL3"]), PANLL4 = Text(row["PANLL4"]), NameLL4 = Text(row["NameLL4"]),
                PANLend1 = Text(row["PANLend1"]), NameLend1 = Text(row["NameLend1"]), PANLend2 = Text(row["PANLend2"]), NameLend2 = Text(row["NameLend2"]),
                PANLend3 = Text(row["PANLend3"]), NameLend3 = Text(row["NameLend3"]), PANLend4 = Text(row["PANLend4"]), NameLend4 = Text(row["NameLend4"]),
                superannuationName = Text(row["SuperannuationName"]),
                ContributionFrom = DateTime.ParseExact(Text(row["ContributionFrom"]), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                ContributionTo = DateTime.ParseExact(Text(row["ContributionTo"]), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                ContributionRepaid = Amount(row["ContributionRepaid"]), AverageTaxRate = Amount(row["AverageTaxRate"]), TaxDeducted = Amount(row["TaxDeducted"])
            }, id);
            return salary;
        }

        /// <summary>The tax deducted from the employee's payments of the given form (1: salary),
        /// null when there is none.</summary>
        public Deduction GetTDSDetails(int deducteeID, int formType, bool isAuditTrial)
        {
            // The aggregate always yields one row. A COUNT(*) of 0 gives null; otherwise the sums
            // are returned, so rows of 500 and 700 give TaxDeducted 1200.
            return Database.Query("SELECT SUM(IncomeTax), SUM(Surcharge), SUM(EducationCess), SUM(TaxDeducted), COUNT(*) FROM Deduction WHERE DeducteeID = @DeducteeID AND FormType = @FormType",
                row => Convert.ToInt32(row[4]) == 0 ? null : new Deduction { IncomeTax = Amount(row[0]), Surcharge = Amount(row[1]), EducationCess = Amount(row[2]), TaxDeducted = Amount(row[3]) },
                "@DeducteeID", deducteeID, "@FormType", formType)[0];
        }

        /// <summary>Inserts when SalaryDetailID is not positive, else updates; the child rows are
        /// replaced with the ones given. The record's id, or 0 when it fails.</summary>
        public int SaveSalaryDetail(SalaryDetails salary)
        {
            try
            {
                using (SqliteConnection connection = Database.Open())
                using (SqliteTransaction transaction = connection.BeginTransaction())
                {
                    // Name, value pairs for Database.Command: the three ids, then @ plus each
                    // figure's name with its value.
                    List<object> values = new List<object> { "@SalaryDetailID", salary.SalaryDetailID, "@DeducteeID", salary.DeducteeID, "@BranchID", salary.BranchID };
                    foreach (PropertyInfo figure in Figures)
                        values.AddRange(new[] { "@" + figure.Name, figure.GetValue(salary, null) });
                    // The update also needs DeducteeID and BranchID to match. An id belonging to
                    // another employee or branch therefore changes nothing, and the save returns
                    // 0.
                    string sql = salary.SalaryDetailID > 0
                        ? "UPDATE SalaryDetail SET " + string.Join(", ", Figures.Select(f => f.Name + " = @" + f.Name)) + " WHERE SalaryDetailID = @SalaryDetailID AND DeducteeID = @DeducteeID AND BranchID = @BranchID"
                        : "INSERT INTO SalaryDetail (DeducteeID, BranchID, " + string.Join(", ", Figures.Select(f => f.Name)) + ") VALUES (@DeducteeID, @BranchID, " + string.Join(", ", Figures.Select(f => "@" + f.Name)) + "); SELECT last_insert_rowid();";
                    if (salary.SalaryDetailID > 0)
                    {
                        // Nothing was updated: returning before Commit ends the using blocks, and
                        // disposing an uncommitted transaction rolls it back.
                        if (Database.Command(connection, sql, values.ToArray()).ExecuteNonQuery() == 0)
                            return 0;
                    }
                    else
                        salary.SalaryDetailID = Convert.ToInt32(Database.Command(connection, sql, values.ToArray()).ExecuteScalar());
                    int id = salary.SalaryDetailID;
                    // Children are replaced, not merged: every old row is deleted and the lists
                    // are inserted afresh, so child ids change on each save.
                    foreach (string child in new[] { "Section16Detail", "Section10Detail", "ReliefUS89Detail", "ChapterVIADetail", "MoreDetail" })
                        Database.Command(connection, "DELETE FROM " + child + " WHERE SalaryDetailID = @SalaryDetailID", "@SalaryDetailID", id).ExecuteNonQuery();
                    // 80C rows are cleared by deductee, so saving one record also removes the
                    // employee's 80C rows saved under any other record.
                    Database.Command(connection, "DELETE FROM CVIA80CDetail WHERE DeducteeID = @DeducteeID", "@DeducteeID", salary.DeducteeID).ExecuteNonQuery();
                    // A null list inserts nothing, which after the deletes above leaves that table
                    // empty for the record.
                    foreach (Section16Details row in salary.Section16Details ?? new List<Section16Details>())
                        Database.Command(connection, "INSERT INTO Section16Detail (SalaryDetailID, SalarySectionID, Amount, Remarks) VALUES (@ID, @Section, @Amount, @Remarks)",
                            "@ID", id, "@Section", row.SalarySectionID, "@Amount", row.Amount, "@Remarks", row.Remarks ?? "").ExecuteNonQuery();
                    foreach (Section10Details row in salary.Section10Details ?? new List<Section10Details>())
                        Database.Command(connection, "INSERT INTO Section10Detail (SalaryDetailID, SalarySectionID, Amount, Remarks) VALUES (@ID, @Section, @Amount, @Remarks)",
                            "@ID", id, "@Section", row.SalarySectionID, "@Amount", row.Amount, "@Remarks", row.Remarks ?? "").ExecuteNonQuery();
                    // The relief year goes in as FinYear; its display text is not stored.
                    foreach (ReliefUS89Details row in salary.ReliefUS89Details ?? new List<ReliefUS89Details>())
                        Database.Command(connection, "INSERT INTO ReliefUS89Detail (SalaryDetailID, FinYear, TaxableIncome, ArrearReceived, ReliefAmount) VALUES (@ID, @FinYear, @Taxable, @Arrear, @Relief)",
                            "@ID", id, "@FinYear", row.FinYear, "@Taxable", row.TaxableIncome, "@Arrear", row.ArrearReceived, "@Relief", row.ReliefAmount).ExecuteNonQuery();
                    foreach (ChapterVIADetails row in salary.ChapterVIADetails ?? new List<ChapterVIADetails>())
                        Database.Command(connection, "INSERT INTO ChapterVIADetail (SalaryDetailID, SalarySectionID, GrossAmount, QualifyingAmount, DeductibleAmount, Remarks, IsSelf) VALUES (@ID, @Section, @Gross, @Qualifying, @Deductible, @Remarks, @IsSelf)",
                            "@ID", id, "@Section", row.SalarySectionID, "@Gross", row.GrossAmount, "@Qualifying", row.QualifyingAmount, "@Deductible", row.DeductibleAmount, "@Remarks", row.Remarks ?? "", "@IsSelf", row.IsSelf ? 1 : 0).ExecuteNonQuery();
                    // Each 80C row carries both DeducteeID and this record's id. CVIA80CDetID is
                    // not sent, so every row gets a new id.
                    foreach (CVIA80C row in salary.C80CDetails ?? new List<CVIA80C>())
                        Database.Command(connection, "INSERT INTO CVIA80CDetail (DeducteeID, SalaryDetailID, CVIA80CID, GrossAmount, QualifyingAmount, DeductibleAmount) VALUES (@Deductee, @ID, @Item, @Gross, @Qualifying, @Deductible)",
                            "@Deductee", salary.DeducteeID, "@ID", id, "@Item", row.CVIA80CID, "@Gross", row.GrossAmount, "@Qualifying", row.QualifyingAmount, "@Deductible", row.DeductibleAmount).ExecuteNonQuery();
                    // There is no column list, so the 23 values must follow the MoreDetail table's
                    // column order exactly.
                    foreach (MoreDetails row in salary.MoreDetails ?? new List<MoreDetails>())
                        Database.Command(connection, "INSERT INTO MoreDetail VALUES (@ID, @PANLL1, @NameLL1, @PANLL2, @NameLL2, @PANLL3, @NameLL3, @PANLL4, @NameLL4, @PANLend1, @NameLend1, @PANLend2, @NameLend2, @PANLend3, @NameLend3, @PANLend4, @NameLend4, @Fund, @From, @To, @Repaid, @Rate, @Tax)",
                            "@ID", id, "@PANLL1", row.PANLL1, "@NameLL1", row.NameLL1, "@PANLL2", row.PANLL2, "@NameLL2", row.NameLL2,
                            "@PANLL3", row.PANLL3, "@NameLL3", row.NameLL3, "@PANLL4", row.PANLL4, "@NameLL4", row.NameLL4,
                            "@PANLend1", row.PANLend1, "@NameLend1", row.NameLend1, "@PANLend2", row.PANLend2, "@NameLend2", row.NameLend2,
                            "@PANLend3", row.PANLend3, "@NameLend3", row.NameLend3, "@PANLend4", row.PANLend4, "@NameLend4", row.NameLend4,
                            "@Fund", row.superannuationName, "@From", row.ContributionFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                            "@To", row.ContributionTo.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "@Repaid", row.ContributionRepaid,
                            "@Rate", row.AverageTaxRate, "@Tax", row.TaxDeducted).ExecuteNonQuery();
                    // Committed only after every statement has run, so a failure anywhere leaves
                    // the stored record as it was.
                    transaction.Commit();
                    return id;
                }
            }
            catch (SqliteException)
            {
                return 0;
            }
        }

        /// <summary>The employee's item-wise 80C rows; salaryDetailID -1 takes them all.</summary>
        public List<CVIA80C> Get80CDetails(int deducteeID, int salaryDetailID)
        {
            // salaryDetailID 7 takes only rows saved under record 7. A value of -1 makes the first
            // OR condition true and takes all of the employee's rows.
            return Database.Query("SELECT d.CVIA80CDetID, d.CVIA80CID, c.CVIA80CDESC, d.GrossAmount, d.QualifyingAmount, d.DeductibleAmount FROM CVIA80CDetail d JOIN CVIA80C c ON c.CVIA80CID = d.CVIA80CID WHERE d.DeducteeID = @DeducteeID AND (@SalaryDetailID = -1 OR d.SalaryDetailID = @SalaryDetailID) ORDER BY d.CVIA80CDetID",
                row => new CVIA80C { CVIA80CDetID = Convert.ToInt32(row[0]), CVIA80CID = Convert.ToInt32(row[1]), CVIA80CDESC = Text(row[2]), GrossAmount = Amount(row[3]), QualifyingAmount = Amount(row[4]), DeductibleAmount = Amount(row[5]) },
                "@DeducteeID", deducteeID, "@SalaryDetailID", salaryDetailID);
        }

        public bool Delete80CDetail(int cvia80CDetID)
        {
            // True when a row was removed, false for an id that matches none.
            return Database.Execute("DELETE FROM CVIA80CDetail WHERE CVIA80CDetID = @ID", "@ID", cvia80CDetID) > 0;
        }

        /// <summary>The saved exemptions u/s 10, numbered 1, 2, … in SalaryDetailRowNo.</summary>
        public List<Section10Details> GetSection10Details(int salaryDetailID)
        {
            // Captured by the reader lambda and incremented once per row in Section10DetailID
            // order, so three rows get 1, 2 and 3.
            int rowNo = 0;
            return Database.Query("SELECT d.SalarySectionID, s.SectionName, d.Amount, d.Remarks FROM Section10Detail d JOIN SalarySection s ON s.SectionID = d.SalarySectionID WHERE d.SalaryDetailID = @SalaryDetailID ORDER BY d.Section10DetailID",
                row => new Section10Details { SalaryDetailRowNo = ++rowNo, SalaryDetailID = salaryDetailID, SalarySectionID = Convert.ToInt32(row[0]), SalarySectionName = Text(row[1]), Amount = Amount(row[2]), Remarks = Text(row[3]) },
                "@SalaryDetailID", salaryDetailID);
        }

        /// <summary>The saved reliefs u/s 89, numbered 1, 2, … in SalaryDetailRowNo.</summary>
        public List<ReliefUS89Details> GetReliefUS89Details(int salaryDetailID)
        {
            // Numbers the rows the same way, in ReliefUS89DetailID order.
            int rowNo = 0;
            return Database.Query("SELECT d.FinYear, y.DisplayFinYear, d.TaxableIncome, d.ArrearReceived, d.ReliefAmount FROM ReliefUS89Detail d JOIN ReliefUS89FinancialYear y ON y.FinYear = d.FinYear WHERE d.SalaryDetailID = @SalaryDetailID ORDER BY d.ReliefUS89DetailID",
                row => new ReliefUS89Details { SalaryDetailRowNo = ++rowNo, SalaryDetailID = salaryDetailID, FinYear = Convert.ToInt32(row[0]), FinancialYear = Text(row[1]), TaxableIncome = Convert.ToDecimal(row[2]), ArrearReceived = Convert.ToDecimal(row[3]), ReliefAmount = Convert.ToDecimal(row[4]) },
                "@SalaryDetailID", salaryDetailID);
        }

        public List<SalarySections> GetSalarySections()
        {
            return Database.Query("SELECT SectionID, SectionName, Category FROM SalarySection ORDER BY SectionID",
                row => new SalarySections { SectionID = Convert.ToInt32(row[0]), SectionName = Text(row[1]), Category = Convert.ToInt32(row[2]) });
        }

        public List<Section10Details> GetSection10Names()
        {
            // Only sections of category 1, MandatoryNonAllowable, the ones offered as section 10
            // exemptions.
            return Database.Query("SELECT SectionID, SectionName FROM SalarySection WHERE Category = @Category ORDER BY SectionID",
                row => new Section10Details { SalarySectionID = Convert.ToInt32(row[0]), SalarySectionName = Text(row[1]) },
                "@Category", (int)DeducationCategory.MandatoryNonAllowable);
        }

        public List<ReliefUS89FinancialYears> GetReliefUS89FinancialYears()
        {
            return Database.Query("SELECT FinYear, DisplayFinYear FROM ReliefUS89FinancialYear",
                row => new ReliefUS89FinancialYears { FinYear = Convert.ToInt32(row[0]), DisplayFinYear = Text(row[1]) });
        }

        public List<RateSlab> GetRateSlabDetails(int finYear, int category)
        {
            // Slabs of one year and category in DSLNUM order; null bounds or rates read as 0.
            return Database.Query("SELECT FINYEAR, CATID, DSLNUM, BFROM, BTO, RATE FROM RateSlab WHERE FINYEAR = @FinYear AND CATID = @Category ORDER BY DSLNUM",
                row => new RateSlab { FINYEAR = Convert.ToInt32(row[0]), CATID = Convert.ToInt32(row[1]), DSLNUM = Convert.ToInt32(row[2]), BFROM = Amount(row[3]), BTO = Amount(row[4]), RATE = Amount(row[5]) },
                "@FinYear", finYear, "@Category", category);
        }
    }
}
