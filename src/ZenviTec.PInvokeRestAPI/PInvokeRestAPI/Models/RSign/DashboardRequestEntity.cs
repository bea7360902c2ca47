/*
 * Dashboard query. UserID and CompanyID stay null unless set, while Days defaults to 0 and the
 * flag defaults to false.
 */
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    public class DashboardRequestEntity
    {
        public Guid? UserID { get; set; }
        public Guid? CompanyID { get; set; }
        public string UserEmail { get; set; }
        public int Days { get; set; }
        public string LanguageCode { get; set; }
        public bool IsLoadTempateLangAndOthers { get; set; }
    }
}
