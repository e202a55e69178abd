namespace TorviRel.LibCloud
{
    /// <summary>
    /// Share types passed to HBShareAPI.CreateShares and GetShares; 3 is the public link, the only
    /// type GetShares queries.
    /// </summary>
    public class Access
    {
        public const int All = 3;
    }
}
