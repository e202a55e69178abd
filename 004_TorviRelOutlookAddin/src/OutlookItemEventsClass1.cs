namespace TorviRel.OutlookAddin
{
    /// <summary>
    /// Events of the mail item the add-in is connected to (AddinModule connects the mail being
    /// written).
    /// </summary>
    public class OutlookItemEventsClass1 : AddinExpress.MSO.ADXOutlookItemEvents
    {
        public OutlookItemEventsClass1(AddinExpress.MSO.ADXAddinModule module) : base(module)
        {
        }
    }
}
