/*
 * Turns the single category/value pair typed by the user into six per-field search values and
 * writes them onto the request. It then runs an Azure Cosmos DB (DocumentDB) stored procedure with
 * the whole request as its parameter and returns the procedure's string response.
 */
using NorbeRio;
using Microsoft.Azure.Documents.Client;
using System;
using System.Configuration;
using System.Linq;

namespace NorbeRio
{
    public class DAL
    {
        private string EndpointUrl = ConfigurationManager.AppSettings["EndpointUrl"];
        private string AuthorizationKey = ConfigurationManager.AppSettings["AuthorizationKey"];

        /// <summary>
        /// Gets the Order Search Details
        /// </summary>
        /// <param name="orderSearchRequest"></param>
        /// <returns></returns>
        public string GetOrderSearchDetails(OrderSearchRequest orderSearchRequest)
        {
            string Result = null;
            // Only the field matching UserDetailSearchCategory gets the search value; every other
            // field gets the literal text "NULL", not a null reference. Order numbers are trimmed,
            // names are lowercased and trimmed, and the rest pass as typed. An unknown category
            // leaves all six as "NULL".
            string PhoneNumber = orderSearchRequest.UserDetailSearchCategory == "Phone Number" ? orderSearchRequest.UserDetailSearchData : "NULL";
            string OrderNumber = orderSearchRequest.UserDetailSearchCategory == "Order Number" ? orderSearchRequest.UserDetailSearchData?.Trim() : "NULL";
            string EmailId = orderSearchRequest.UserDetailSearchCategory == "EmailId" ? orderSearchRequest.UserDetailSearchData : "NULL";
            string FirstName = orderSearchRequest.UserDetailSearchCategory == "First Name" ? orderSearchRequest.UserDetailSearchData?.ToLower().Trim() : "NULL";
            string LastName = orderSearchRequest.UserDetailSearchCategory == "Last Name" ? orderSearchRequest.UserDetailSearchData?.ToLower().Trim() : "NULL";
            var StoreNumber = orderSearchRequest.UserDetailSearchCategory == "Store Number" ? orderSearchRequest.UserDetailSearchData : "NULL";

            orderSearchRequest.OrderNumber = OrderNumber;
            orderSearchRequest.PhoneNumber = PhoneNumber;
            orderSearchRequest.EmailId = EmailId;
            orderSearchRequest.FirstName = FirstName;
            orderSearchRequest.LastName = LastName;
            orderSearchRequest.StoreNumber = StoreNumber;

            //If search data is not empty then we fetch the record from database
            if (!string.IsNullOrEmpty(orderSearchRequest.UserDetailSearchData))
            {
                // A new client is built and disposed on every search; endpoint discovery is off,
                // so requests go only to the configured endpoint.
                using (var client = new DocumentClient(new Uri(EndpointUrl), AuthorizationKey, new ConnectionPolicy { EnableEndpointDiscovery = false }))
                {
                    // .Result blocks until the call finishes, so a failure surfaces here as an
                    // AggregateException; the database, collection and procedure names come from
                    // appSettings.
                    Result = client.ExecuteStoredProcedureAsync<string>(UriFactory.CreateStoredProcedureUri(ConfigurationManager.AppSettings["DocumentDB"], ConfigurationManager.AppSettings["OrderCollection"], ConfigurationManager.AppSettings["GetConfirmOrderDetailsSP"]), orderSearchRequest).Result.Response;
                }
            }
            else
            {
                return null;
            }

            return Result;
        }
    }
}
