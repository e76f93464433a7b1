/*
 * Three small facades, each running single statements through Database. They count a branch's
 * deductors, write an audit row, and read the settings and the 80C particulars.
 */
using System;
using Jalsano.TDS.BusinessObjects;

namespace Jalsano.TDS.BusinessLayer.Facade
{
    public class DeductorFacade
    {
        /// <summary>The deductors of the branch, of the senior citizens' kind or the ordinary kind.</summary>
        public int GetDeductorCount(int branchID, bool isSeniorCitizen)
        {
            return Convert.ToInt32(Database.Scalar("SELECT COUNT(*) FROM Deductor WHERE BranchID = @BranchID AND IsSeniorCitizen = @IsSeniorCitizen",
                "@BranchID", branchID, "@IsSeniorCitizen", isSeniorCitizen ? 1 : 0));
        }

        /// <summary>
        /// BasePage.FindString decides whether a code is among the audited ones; this method only
        /// inserts the row.
        /// </summary>
        public void SaveDataAudit(string code, int userID, string message, int branchID)
        {
            Database.Execute("INSERT INTO DataAudit (Code, UserID, Message, BranchID) VALUES (@Code, @UserID, @Message, @BranchID)",
                "@Code", code, "@UserID", userID, "@Message", message, "@BranchID", branchID);
        }
    }

    public class DefaultSettingsFacade
    {
        public DefaultSettings GetDefaultSettings()
        {
            // Takes the first settings row; an empty table makes the [0] index throw.
            return Database.Query("SELECT BlockSalModification, AuditCodes FROM DefaultSettings",
                row => new DefaultSettings { BlockSalModification = row.GetInt64(0) != 0, AuditCodes = row.GetString(1) })[0];
        }
    }

    public class TaxComputationFacade
    {
        /// <summary>The particulars of item-wise 80C.</summary>
        public System.Collections.Generic.List<CVIA80C> GetCVIA80C()
        {
            // Reads only ids and descriptions, so CVIA80CDetID and the amounts stay 0.
            return Database.Query("SELECT CVIA80CID, CVIA80CDESC FROM CVIA80C ORDER BY CVIA80CID",
                row => new CVIA80C { CVIA80CID = (int)row.GetInt64(0), CVIA80CDESC = row.GetString(1) });
        }
    }
}
