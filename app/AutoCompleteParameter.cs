using System;

namespace Jalsano.TDS.Facade
{
    public enum AutoCompleteParameterEnum
    {
        IsOnlyEligibleForDeduction,
        IsIndividual
    }

    /// <summary>A filter that a screen leaves for the employee autocomplete service.</summary>
    [Serializable]
    public class AutoCompleteParameter
    {
        public AutoCompleteParameterEnum DisplayName { get; set; }
        public string Value { get; set; }
    }
}
