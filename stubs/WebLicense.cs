// Stand-in for Jalsano.WebLicense, the maker's licensing library, which is not to be had here.
// It always refuses: a License as the program loads it grants no feature for any year. Only a
// test's own call may set a feature on the License object that it is given.
using System.Collections.Generic;

namespace Jalsano.WebLicense
{
    public enum Access
    {
        ShowSalary,
        BlockSalModifications,
        ShowSalExemptedAllowances,
        SalaryDetailsExemptedAllowances,
        ShowSalInSoloAudit,
        ShowSalaryReliefUs89,
        ShowDeducteeSeniorCitizenSC,
        AccessForManageTDSAudit,
        AccessForAuditTDS
    }

    public class License
    {
        public FeatureList Features { get; } = new FeatureList();
    }

    public class FeatureList
    {
        private readonly Dictionary<string, Feature> years = new Dictionary<string, Feature>();

        public Feature this[string financialYear]
        {
            get
            {
                if (!years.ContainsKey(financialYear))
                    years[financialYear] = new Feature();
                return years[financialYear];
            }
        }
    }

    public class Feature
    {
        public AccessControlList AccessControls { get; } = new AccessControlList();
    }

    public class AccessControlList
    {
        private readonly HashSet<Access> granted = new HashSet<Access>();

        public bool this[Access access]
        {
            get { return granted.Contains(access); }
            set { if (value) granted.Add(access); else granted.Remove(access); }
        }
    }
}
