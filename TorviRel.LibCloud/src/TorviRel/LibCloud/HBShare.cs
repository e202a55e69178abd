/*
 * Carries share records: a base share with an id, URL and token, a detailed share that adds a
 * password, expiry and download limits, and a settings object describing sharing rules. The
 * detailed type hands its first three arguments to the base constructor.
 */
using System;

namespace TorviRel.LibCloud {
    public class HBShare {
        public int? Id { get; private set; }
        public string Url { get; private set; }
        public string Token { get; private set; }
        public HBShare(int? id, string url, string token){
            Id = id;
            Url = url;
            Token = token;
        }
    }


    /// <summary>
    /// Only the two download counters can be changed after construction; every other value is fixed
    /// by the constructor.
    /// </summary>
    public class HBShareDetail : HBShare {
        public string   Password { get; private set; }
        public DateTime? ExpirationDate {get; private set;}
        public int? ExpirationMaxDays {get; private set;}
        public bool?   PublicUpload { get; private set; }
        public int? maxDownload { get; set; }
        public int? downloadNumber { get; set; }
        public HBShareDetail(int? id, string url, string token, string pass, DateTime? exp, int? maxExp, bool? pu, int? md, int? d) :base(id, url, token) {
            Password = pass;
            ExpirationDate = exp;
            ExpirationMaxDays = maxExp;
            PublicUpload = pu;
            maxDownload = md;
            downloadNumber = d;
        }
    }

    /// <summary>
    /// Unlike the share types, every property here is publicly settable, so it is filled by
    /// assignment or object initializers rather than a constructor.
    /// </summary>
    public class HBShareSetting {
        public bool PasswordRequired { get; set; }
        public bool GlobalSharable { get; set; }
        public bool UserSharable { get; set; }
        public int? ExpirationMaxDays { get; set; }
        public int? maxDownload { get; set; }
    }
}
