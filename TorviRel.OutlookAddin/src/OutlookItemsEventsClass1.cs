namespace TorviRel.OutlookAddin
{
    /// <summary>
    /// Events of the items of the mail folder shown in the explorer (AddinModule connects it on a
    /// folder switch).
    /// </summary>
    public class OutlookItemsEventsClass1 : AddinExpress.MSO.ADXOutlookItemsEvents
    {
        public OutlookItemsEventsClass1(AddinExpress.MSO.ADXAddinModule module) : base(module)
        {
        }
    }
}
