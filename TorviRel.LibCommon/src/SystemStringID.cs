/*
 * Gives standard dialog button captions, such as OK and Cancel, fixed unsigned numeric string IDs.
 */
using System.Runtime.Serialization.Json;

namespace TorviRel.LibCommon
{
    #region Define string resource IDs
    public enum SystemStringID : uint
    {
        /// <summary>
        /// Values start at 800 and rise by one, ending with Continue at 810.
        /// </summary>
        OK = 800,
        Cancel = 801,
        Abort = 802,
        Retry = 803,
        Ignore = 804,
        Yes = 805,
        No = 806,
        Close = 807,
        Help = 808,
        TryAgain = 809,
        Continue = 810,
    }
    #endregion
}
