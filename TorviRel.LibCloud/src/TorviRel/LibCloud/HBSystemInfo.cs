/*
 * Holds storage quota figures in bytes, fixed at construction, plus a filename filter list and
 * version text that stay null until assigned afterwards.
 */
using System;
using System.Collections.Generic;

namespace TorviRel.LibCloud
{
    public class HBSystemInfo
    {  
        public long QuotaUsedbytes { get; private set; }
        public long QuotaAvailablebytes { get; private set; }
        public List<String> FilenameFilter { get; set; }
        public String Version { get; set; }

        public HBSystemInfo(long quotaUsedbytes, long quotaAvailablebytes)
        {
            QuotaUsedbytes = quotaUsedbytes;
            QuotaAvailablebytes = quotaAvailablebytes;
        }
    }
}
