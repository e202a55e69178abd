namespace TorviRel.OfficeAddin
{
    using AddinExpress.MSO;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Excel;
}
