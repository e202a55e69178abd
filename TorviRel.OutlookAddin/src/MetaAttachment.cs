using TorviRel.OutlookAddin.Properties;

namespace TorviRel.OutlookAddin
{
    /// <summary>
    /// One item to attach as a link (a local file path or a drive TreeNode) with the options of its
    /// link, taken from the settings unless AttachDialog changes them.
    /// </summary>
    public class MetaAttachment
    {
        public MetaAttachment(object attachment)
        {
            Settings settings = Settings.Default;
            this.Attachment = attachment;
            this.IsSendPassword = settings.IsSendPassword;
            if (settings.IsDownloadPassword)
            {
                this.Password = settings.IsSendPassword ? LibCommon.Util.GetRandomPasswordString(8) : settings.DefaultLinkPassword;
            }
            if (!settings.IsUnlimitExpiration)
            {
                this.MaxExpirationDay = settings.MaxExpirationDay;
            }
            if (!settings.IsUnlimitDownload)
            {
                this.MaxDownloadNumber = settings.MaxDownloadNumber;
            }
        }

        public object Attachment { get; set; }

        public string Password { get; set; }

        public bool IsSendPassword { get; set; }

        public int? MaxExpirationDay { get; set; }

        public int? MaxDownloadNumber { get; set; }
    }
}
