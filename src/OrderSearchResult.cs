/*
 * One row returned by the order search stored procedure, deserialized by Json.NET and sent back to
 * the browser as JSON.
 */
using Newtonsoft.Json;
using System;

namespace NorbeRio
{
    public class OrderSearchResult
    {
        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string AppOrderNumber { get; set; }

        [JsonProperty]
        public int StoreId { get; set; }

        /// <summary>
        /// Arrives as text and is rewritten by BLL into a display form when it parses as a date.
        /// </summary>
        [JsonProperty]
        public string DateTimeOfOrder { get; set; }

        [JsonProperty]
        public string OrderPickUpTime { get; set; }

        [JsonProperty]
        public string ListOutOrderItems { get; set; }

        [JsonProperty]
        public float DiscountApplied { get; set; }

        [JsonProperty]
        public float OrderTotal { get; set; }
        /// <summary>
        /// A public field, not a property; Json.NET's default opt-out mode still reads and writes
        /// it, and it starts at false.
        /// </summary>
        public Nullable<bool> SelectDeselectAll = false;

        [JsonProperty]
        public string CCLast4Digits { get; set; }

        [JsonProperty]
        public string CaesarVisionNumber { get; set; }

        [JsonProperty]
        public string Source { get; set; }

        [JsonProperty]
        public string PickUpLocation { get; set; }

        [JsonProperty]
        public string Result { get; set; }
    }
}
