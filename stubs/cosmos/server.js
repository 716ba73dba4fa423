// Stand-in for Azure Cosmos DB (SQL API over HTTP), for running the site and its tests on this machine.
// Only what the DocumentDB client calls for this site: the account read, feed queries on databases,
// collections, UDFs and stored procedures, reading a collection, creating and replacing UDFs and stored
// procedures, and executing a stored procedure. Everything is kept in memory; orders.json seeds it.
const http = require("http");
const vm = require("vm");
const query = require("@zeit/cosmosdb-query").default;
const seed = require("./orders.json");

const database = { id: seed.database, _rid: "db1", _self: "dbs/db1/", colls: [] };
const collection = { id: seed.collection, _rid: "coll1", _self: "dbs/db1/colls/coll1/", docs: seed.documents, udfs: [], sprocs: [] };
database.colls.push(collection);
const feedNames = { dbs: "Databases", colls: "DocumentCollections", udfs: "UserDefinedFunctions", sprocs: "StoredProcedures" };
let lastRid = 0;

const find = (list, key) => list.find(r => r.id === key || r._rid === key);
const plain = r => ({ id: r.id, _rid: r._rid, _self: r._self, body: r.body });

function udfFunctions() {
  const udf = {};
  collection.udfs.forEach(u => { udf[u.id] = vm.runInNewContext("(" + u.body + ")"); });
  return udf;
}

// Runs a stored procedure's body with the server-side context that the project's procedure uses.
function execute(sproc, params) {
  const queue = [];
  let body;
  const context = {
    getCollection: () => ({
      getSelfLink: () => collection._self,
      queryDocuments(link, spec, ...rest) {
        const callback = rest.pop();
        const { query: text, parameters } = typeof spec === "string" ? { query: spec } : spec;
        queue.push(() => callback(undefined, query(text).exec(collection.docs, { parameters, udf: udfFunctions() }).result, {}));
        return true;
      }
    }),
    getResponse: () => ({ setBody: b => { body = b; } })
  };
  vm.runInNewContext("(" + sproc.body + ").apply(null, params)", { getContext: () => context, params });
  while (queue.length) queue.shift()();
  return body;
}

function handle(req, body) {
  const path = req.url.split("?")[0].split("/").filter(Boolean);
  if (path.length === 0) return [200, {}];
  const db = path.length > 1 ? find([database], path[1]) : null;
  const coll = db && path.length > 3 ? find(db.colls, path[3]) : null;
  const kind = path[path.length - (path.length % 2 ? 1 : 2)];
  const list = { dbs: [database], colls: db && db.colls, udfs: coll && coll.udfs, sprocs: coll && coll.sprocs }[kind];
  if (!list) return [404, { code: "NotFound", message: req.url }];
  if (path.length % 2 === 1) {
    if (req.headers["x-ms-documentdb-isquery"]) {
      const spec = JSON.parse(body);
      const found = query(spec.query).exec(list.map(plain), { parameters: spec.parameters }).result;
      return [200, { _rid: db ? db._rid : "", [feedNames[kind]]: found, _count: found.length }];
    }
    const created = JSON.parse(body);
    created._rid = kind + ++lastRid;
    created._self = coll._self + kind + "/" + created._rid + "/";
    list.push(created);
    return [201, created];
  }
  const item = find(list, path[path.length - 1]);
  if (!item) return [404, { code: "NotFound", message: req.url }];
  if (req.method === "PUT") {
    item.body = JSON.parse(body).body;
  } else if (req.method === "POST" && kind === "sprocs") {
    try {
      return [200, execute(item, JSON.parse(body || "[]"))];
    } catch (e) {
      return [400, { code: "BadRequest", message: String(e) }];
    }
  }
  return [200, plain(item)];
}

http.createServer((req, res) => {
  let body = "";
  req.on("data", chunk => { body += chunk; });
  req.on("end", () => {
    const [status, answer] = handle(req, body);
    res.writeHead(status, { "Content-Type": "application/json" });
    res.end(JSON.stringify(answer));
  });
}).listen(8081, "127.0.0.1", () => console.log("Cosmos DB stand-in on http://127.0.0.1:8081/"));
