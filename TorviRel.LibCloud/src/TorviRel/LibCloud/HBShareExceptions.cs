/*
 * Defines seven exception types that each carry only a message and add nothing to Exception, so
 * callers can catch path, share type, log type, expiry, download limit, password or permission
 * failures separately.
 */
namespace TorviRel.LibCloud
{
    using System;

    public class PathException : Exception {
        public PathException(string msg) : base(msg) { }
    }
    public class ShareTypeException : Exception {
        public ShareTypeException(string msg) : base(msg) { }
    }
    public class LogTypeException : Exception {
        public LogTypeException(string msg) : base(msg) { }
    }
    public class ExpireDateException : Exception {
        public ExpireDateException(string msg) : base(msg) { }
    }
    public class MaxDownloadException : Exception {
        public MaxDownloadException(string msg) : base(msg) { }
    }
    public class PasswordException : Exception {
        public PasswordException(string msg) : base(msg) { }
    }
    public class PermissionException : Exception {
        public PermissionException(string msg) : base(msg) { }
    }

}
