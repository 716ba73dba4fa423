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
                dataAccessLayer = new DAL();
                Result = dataAccessLayer.GetOrderSearchDetails(orderSearchRequest);

                if (Result != null && Result != "")
                {
                    OrderSearchResultsdata = JsonConvert.DeserializeObject<List<OrderSearchResult>>(Result);
                    for (int i = 0; i < OrderSearchResultsdata.Count; i++)
                    {
                        DateTime dateValue;
                        DateTime.TryParse(OrderSearchResultsdata.ElementAt(i).DateTimeOfOrder, out dateValue);
                        OrderSearchResultsdata.ElementAt(i).DateTimeOfOrder = dateValue.ToString("MM-dd-yyyy hh:mm tt");

                        DateTime.TryParse(OrderSearchResultsdata.ElementAt(i).OrderPickUpTime, out dateValue);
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

        public void PrepareDateFrames(string SelectedDateOption)
        {
            DateTime currentTime = DateTime.Now;

            if (SelectedDateOption == "Current Month")
            {
                DateTime startOfMonth = new DateTime(currentTime.Year, currentTime.Month, 1);
                DateTime endOfMonth = startOfMonth.AddMonths(1).AddSeconds(-1);
            }
            if (SelectedDateOption == "Current Month")
            {
                DateTime startOfCurrentMonth = new DateTime(currentTime.Year, currentTime.Month, 1);
                DateTime startOfPrevMonth = startOfCurrentMonth.AddMonths(-1);
                DateTime endOfPrevMonth = startOfPrevMonth.AddMonths(1).AddSeconds(-1);
            }
            if (SelectedDateOption == "Current Month")
            {
                DayOfWeek desiredStartOfWeek = DayOfWeek.Monday;

                int difference = desiredStartOfWeek - currentTime.DayOfWeek;

                DateTime startOfWeek = currentTime.AddDays(difference);
                DateTime endOfWeek = startOfWeek.AddDays(7).AddSeconds(-1);
            }



        }
    }
}
