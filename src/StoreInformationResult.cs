/*
 * One entry of StoresInformation.json, whose single text value GetStores passes through unchanged.
 */
using Newtonsoft.Json;

namespace NorbeRio
{
    public class StoreInformationResult
    {
        [JsonProperty]
        public string StoreInformation { get; set; }
    }
}
