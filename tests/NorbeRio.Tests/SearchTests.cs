/*
 * Checks the order search through Home/GetSearchResults and, in-process, the date presets of
 * BLL.PrepareDateFrames. The Search helper posts the category and search data first, then any
 * extra name/value pairs that narrow the result, each through a fresh browser so no session
 * carries over. The expected names, order numbers and times are those the started site returns.
 */
using System;
using System.Linq;
using Xunit;

namespace NorbeRio.Tests
{
    [Collection("site")]
    public class SearchTests
    {
        private readonly SiteFixture site;

        public SearchTests(SiteFixture site)
        {
            this.site = site;
        }

        private string Search(string category, string data, params string[] narrowing)
        {
            var form = new[] { "UserDetailSearchCategory", category, "UserDetailSearchData", data };
            // Concat keeps the pairs flat, so narrowing must hold an even count of strings for
            // Send to pair them as name and value.
            return SiteFixture.Post(site.NewBrowser(), "Home/GetSearchResults", form.Concat(narrowing).ToArray());
        }

        [Fact]
        public void OrderNumberFindsThatOrderWithItsTimesFormatted()
        {
            // The surrounding spaces show that the search still matches A1003 when the data is
            // padded.
            var orders = Search("Order Number", " A1003 ");
            Assert.StartsWith("[{", orders);
            Assert.Contains("\"Name\":\"Carlos Garcia\",\"AppOrderNumber\":\"A1003\",\"StoreId\":1001,"
                + "\"DateTimeOfOrder\":\"11-05-2026 06:05 PM\",\"OrderPickUpTime\":\"11-05-2026 06:30 PM\"", orders);
            Assert.DoesNotContain("A1001", orders);
        }

        [Fact]
        public void LastNameMatchesWhateverTheCase()
        {
            var orders = Search("Last Name", "SMITH");
            Assert.Contains("\"Name\":\"John Smith\"", orders);
            Assert.Contains("\"Name\":\"Mary smith\"", orders);
        }

        [Fact]
        public void StoreDatesAndPresetsNarrowTheSearch()
        {
            var inStore = Search("Last Name", "smith", "SelectedStore", "1002 - Riverside");
            Assert.Contains("A1002", inStore);
            Assert.DoesNotContain("A1001", inStore);

            var toTheDay = Search("Last Name", "smith", "StartDate", "2026-11-03", "EndDate", "2026-11-05");
            Assert.Contains("A1002", toTheDay);
            Assert.DoesNotContain("A1001", toTheDay);

            // When narrowing leaves no match, the answer is an empty JSON array, unlike the empty
            // body given for empty search data.
            Assert.Equal("[]", Search("Last Name", "smith", "SelectDate", "Current Month"));
        }

        [Fact]
        public void EmptySearchDataGivesAnEmptyAnswer()
        {
            Assert.Equal("", Search("Phone Number", ""));
        }

        [Fact]
        public void DatePresetsSetTheirFrames()
        {
            var now = DateTime.Now;
            var month = new DateTime(now.Year, now.Month, 1);
            AssertFrame("Current Month", month, month.AddMonths(1));
            AssertFrame("Previous Month", month.AddMonths(-1), month);
            // DayOfWeek counts Sunday as 0, so (day + 6) % 7 gives the days since Monday: a
            // Wednesday gives (3 + 6) % 7 = 2, and a Sunday gives 6, which goes back to the Monday
            // before.
            var monday = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
            AssertFrame("Current Week", monday, monday.AddDays(7));

            var posted = new OrderSearchRequest { StartDate = "2026-11-01", EndDate = "2026-11-30" };
            // An empty preset leaves the posted dates as they were.
            new BLL().PrepareDateFrames("", posted);
            Assert.Equal("2026-11-01", posted.StartDate);
            Assert.Equal("2026-11-30", posted.EndDate);
        }

        /// <summary>
        /// Each frame runs from start at midnight to one second before next, both written as
        /// yyyy-MM-ddTHH:mm:ss, so a month frame ends at 23:59:59 on its last day.
        /// </summary>
        private static void AssertFrame(string preset, DateTime start, DateTime next)
        {
            var request = new OrderSearchRequest();
            new BLL().PrepareDateFrames(preset, request);
            Assert.Equal(start.ToString("yyyy-MM-ddTHH:mm:ss"), request.StartDate);
            Assert.Equal(next.AddSeconds(-1).ToString("yyyy-MM-ddTHH:mm:ss"), request.EndDate);
        }
    }
}
