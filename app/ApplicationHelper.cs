using Jalsano.WebLicense;

namespace Jalsano
{
    /// <summary>What the whole application shares: the licence, loaded once.</summary>
    public class ApplicationHelper
    {
        public static readonly ApplicationHelper Current = new ApplicationHelper();

        public License License { get; } = new License();
    }
}
