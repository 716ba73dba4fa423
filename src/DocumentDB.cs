/*
 * Deploys the application's JavaScript user-defined functions and stored procedures into the
 * configured Cosmos DB collection. CreateDocumentClient finds the database and collection by id
 * and reads every .js file from two folders under the application root through PrepareFileData. It
 * pushes the UDFs first, then the stored procedures, one file at a time, replacing any item with
 * the same id and creating the rest. Any failure goes to LogHelper.HandleException, which rethrows
 * it, so the returned task ends faulted.
 */
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace NorbeRio
{
    public class DocumentDB
    {
        /// <summary>
        /// Static, so the endpoint and key are read from appSettings once, when the type is first
        /// used.
        /// </summary>
        private static string EndpointUrl = ConfigurationManager.AppSettings["EndpointUrl"];
        private static string AuthorizationKey = ConfigurationManager.AppSettings["AuthorizationKey"];

        /// <summary>
        /// To create the Document Client and deploy the UDFs and stored procedures
        /// </summary>
        public static async Task CreateDocumentClient()
        {
            try
            {
                using (var client = new DocumentClient(new Uri(EndpointUrl), AuthorizationKey, new ConnectionPolicy { EnableEndpointDiscovery = false }))
                {
                    // FirstOrDefault gives null when no database has the configured id; the
                    // SelfLink access on the next line then throws, and control passes to the
                    // catch block.
                    var database = client.CreateDatabaseQuery().Where(db => db.Id == ConfigurationManager.AppSettings["DocumentDB"]).ToArray().FirstOrDefault();
                    // Single throws unless exactly one collection has the configured id.
                    DocumentCollection collection = client.CreateDocumentCollectionQuery(database.SelfLink).Where(c => c.Id == ConfigurationManager.AppSettings["OrderCollection"]).AsEnumerable().Single();

                    // The folder names are fixed relative to the application root; a missing
                    // folder makes Directory.GetFiles throw.
                    List<FileData> fileDataList = PrepareFileData(Path.Combine(HttpRuntime.AppDomainAppPath, "DocumentDBScripts/UDFs"));
                    await CreateOrReplaceUdfs(client, collection, fileDataList);

                    fileDataList = PrepareFileData(Path.Combine(HttpRuntime.AppDomainAppPath, "DocumentDBScripts/StoreProcedures"));
                    await CreateOrReplaceStoreProcedures(client, collection, fileDataList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.HandleException("DocumentDb.cs", "CreateDocumentClient()", ex);
            }

        }

        private static async Task CreateOrReplaceStoreProcedures(DocumentClient client, DocumentCollection collection, List<FileData> fileDataList)
        {
            if (fileDataList.Count > 0)
            {
                foreach (FileData file in fileDataList)
                {
                    // The lookup by id decides between replace and create, so redeploying the same
                    // file overwrites its body rather than adding a second copy.
                    StoredProcedure sproc = client.CreateStoredProcedureQuery(collection.SelfLink).Where(c => c.Id == file.FileName).AsEnumerable().FirstOrDefault();
                    if (sproc != null)
                    {
                        if (sproc.Id == file.FileName)
                        {
                            sproc.Body = file.Body;
                            await client.ReplaceStoredProcedureAsync(sproc);
                        }
                    }
                    else
                    {
                        sproc = new StoredProcedure
                        {
                            Id = file.FileName,
                            Body = file.Body
                        };
                        sproc = await client.CreateStoredProcedureAsync(collection.SelfLink, sproc);
                    }
                }
            }
        }

        private static async Task CreateOrReplaceUdfs(DocumentClient client, DocumentCollection collection, List<FileData> fileDataList)
        {
            if (fileDataList.Count > 0)
            {
                foreach (FileData file in fileDataList)
                {
                    // SingleOrDefault here throws if more than one UDF has the same id, whereas
                    // the stored procedure lookup takes the first match.
                    var udf = client.CreateUserDefinedFunctionQuery(collection.SelfLink).Where(r => r.Id == file.FileName).AsEnumerable().SingleOrDefault();

                    if (udf != null)
                    {
                        if (udf.Id == file.FileName)
                        {
                            udf.Body = file.Body;
                            await client.ReplaceUserDefinedFunctionAsync(udf);
                        }
                    }
                    else
                    {
                        udf = new UserDefinedFunction
                        {
                            Id = file.FileName,
                            Body = file.Body
                        };
                        udf = await client.CreateUserDefinedFunctionAsync(collection.SelfLink, udf);
                    }
                }
            }

        }

        /// <summary>
        /// Prepare the file data to create UDFs and stored procedures.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public static List<FileData> PrepareFileData(string FilePath)
        {
            string extension = "*.js";

            List<FileData> fileDataList = new List<FileData>();
            // Only the folder itself is searched, not its subfolders, and only for files ending in
            // .js.
            string[] fileNames = Directory.GetFiles(FilePath, extension);
            for (int i = 0; i < fileNames.Length; i++)
            {
                FileData fileData = new FileData();
                fileData.Body = File.ReadAllText(fileNames[i]);
                // Strips the directory so the id is just the file name; for example, a path ending
                // in GetOrders.js gives the id GetOrders once the extension is dropped below.
                fileNames[i] = Path.GetFileName(fileNames[i]);

                //Removing last three characters from file name. This is removing .js from filename.
                fileData.FileName = fileNames[i].Remove(fileNames[i].Length - 3);
                fileDataList.Add(fileData);
            }
            return fileDataList;
        }
    }
}
