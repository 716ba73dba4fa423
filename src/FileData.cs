/*
 * Script body and id for one deployed Cosmos DB function or procedure.
 */
namespace NorbeRio
{
    public class FileData
    {
        public string Body { get; set; }
        public string FileName { get; set; }
    }
}
