/*
 * Runs an order search for the controller. It fills the request's date window from the chosen
 * preset, passes the request to DAL, deserializes the returned JSON string into OrderSearchResult
 * objects, and rewrites their order and pickup times for display. Any exception goes to
 * LogHelper.HandleException, which rethrows it wrapped with the class and method name. Callers
 * therefore get a list, null for an empty reply, or an exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;

namespace NorbeRio
{
    /// <summary>
    /// This Class is used to to call the Data Access layer methods and doing some more operation on the data before sending back to the UI.
    /// </summary>
    public class BLL
    {
        /// <summary>
        /// Fixed-width and zero-padded, so these strings sort chronologically as text; no time zone
        /// offset is written.
        /// </summary>
        private const string SortableFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// Gets the Order Search Details
        /// </summary>
        /// <param name="orderSearchRequest"></param>
        /// <returns></returns>
        public List<OrderSearchResult> GetOrderSearchDetails(OrderSearchRequest orderSearchRequest)
        {
            List<OrderSearchResult> OrderSearchResultsdata = null;
            DAL dataAccessLayer;
            string Result = string.Empty;
            try
            {
                // Must run before the DAL call, because the request object, including StartDate
                // and EndDate, is exactly what the stored procedure receives.
                PrepareDateFrames(orderSearchRequest.SelectDate, orderSearchRequest);
                dataAccessLayer = new DAL();
                Result = dataAccessLayer.GetOrderSearchDetails(orderSearchRequest);

                if (Result != null && Result != "")
                {
                    OrderSearchResultsdata = JsonConvert.DeserializeObject<List<OrderSearchResult>>(Result);
                    for (int i = 0; i < OrderSearchResultsdata.Count; i++)
                    {
                        DateTime dateValue;
                        // TryParse uses the thread's current culture, which
                        // LanguageHelper.SetLanguage may have changed. Values that fail to parse
                        // are left untouched; parsed ones become month-day-year with a 12-hour
                        // clock and AM or PM.
                        if (DateTime.TryParse(OrderSearchResultsdata.ElementAt(i).DateTimeOfOrder, out dateValue))
                            OrderSearchResultsdata.ElementAt(i).DateTimeOfOrder = dateValue.ToString("MM-dd-yyyy hh:mm tt");

                        if (DateTime.TryParse(OrderSearchResultsdata.ElementAt(i).OrderPickUpTime, out dateValue))
                            OrderSearchResultsdata.ElementAt(i).OrderPickUpTime = dateValue.ToString("MM-dd-yyyy hh:mm tt");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.HandleException(GetType().Name, "GetOrderSearchDetails", ex);
            }

            //Return the output to UI
            return OrderSearchResultsdata;
        }

        /// <summary>
        /// Sets StartDate and EndDate from DateTime.Now, the server's local time, as an inclusive
        /// range ending one second before the next period starts. An option matching none of the
        /// three exact, case-sensitive strings leaves both values as they came in.
        /// </summary>
        public void PrepareDateFrames(string SelectedDateOption, OrderSearchRequest orderSearchRequest)
        {
            DateTime currentTime = DateTime.Now;

            if (SelectedDateOption == "Current Month")
            {
                DateTime startOfMonth = new DateTime(currentTime.Year, currentTime.Month, 1);
                DateTime endOfMonth = startOfMonth.AddMonths(1).AddSeconds(-1);
                orderSearchRequest.StartDate = startOfMonth.ToString(SortableFormat);
                orderSearchRequest.EndDate = endOfMonth.ToString(SortableFormat);
            }
            if (SelectedDateOption == "Previous Month")
            {
                DateTime startOfCurrentMonth = new DateTime(currentTime.Year, currentTime.Month, 1);
                // AddMonths(-1) crosses the year boundary, so in January this gives December of
                // the previous year.
                DateTime startOfPrevMonth = startOfCurrentMonth.AddMonths(-1);
                DateTime endOfPrevMonth = startOfPrevMonth.AddMonths(1).AddSeconds(-1);
                orderSearchRequest.StartDate = startOfPrevMonth.ToString(SortableFormat);
                orderSearchRequest.EndDate = endOfPrevMonth.ToString(SortableFormat);
            }
            if (SelectedDateOption == "Current Week")
            {
                DayOfWeek desiredStartOfWeek = DayOfWeek.Monday;

                // DayOfWeek numbers Sunday as 0, and C# % keeps the sign of the left operand,
                // giving 0 to -6 days back to Monday: Wednesday is (1-3-7)%7 = -2, Monday is -7%7
                // = 0, Sunday is -6%7 = -6.
                int difference = (desiredStartOfWeek - currentTime.DayOfWeek - 7) % 7;

                DateTime startOfWeek = currentTime.Date.AddDays(difference);
                DateTime endOfWeek = startOfWeek.AddDays(7).AddSeconds(-1);
                orderSearchRequest.StartDate = startOfWeek.ToString(SortableFormat);
                orderSearchRequest.EndDate = endOfWeek.ToString(SortableFormat);
            }



        }
    }
}
