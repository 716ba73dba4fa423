/*
 * Login details posted by the client and kept whole in session under adminDetails by
 * CheckLoginUSer; the flags are stored exactly as sent.
 */
namespace NorbeRio
{
    public class UserDetails
    {
        public string Culture { get; set; }
        public string TimeZone { get; set; }
        public string UserName { get; set; }
        public string StoresList { get; set; }
        public string Email { get; set; }
        public bool IsItAdmin { get; set; }
        public bool IsOrderSearchAccessible { get; set; }
        public bool IsMobileAppCOnfigAccessible { get; set; }
        public bool IsDashboardAccessible { get; set; }
        public bool I7Remode { get; set; }
    }
}
