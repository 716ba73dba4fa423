/*
 * Model-bound search form. BLL replaces StartDate and EndDate when SelectDate names a preset. DAL
 * overwrites the six per-field values after the search pair before querying.
 */
namespace NorbeRio
{
    public class OrderSearchRequest
    {
        public string SelectedStore { get; set; }
        public string SelectDate { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string UserDetailSearchCategory { get; set; }
        public string UserDetailSearchData { get; set; }
        public string PhoneNumber { get; set; }
        public string OrderNumber { get; set; }
        public string EmailId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string StoreNumber { get; set; }
    }
}
