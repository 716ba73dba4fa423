// Finds the orders that match the OrderSearchRequest sent by DAL: the chosen category's value (DAL sets the
// others to "NULL"), narrowed by StartDate/EndDate and the store number that SelectedStore starts with.
function GetConfirmOrderDetailsSP(request) {
    var collection = getContext().getCollection();
    var query = 'SELECT CONCAT(r.FirstName, " ", r.LastName) AS Name, r.AppOrderNumber, r.StoreId, r.DateTimeOfOrder, ' +
        'r.OrderPickUpTime, r.ListOutOrderItems, r.DiscountApplied, r.OrderTotal, r.CCLast4Digits, r.CaesarVisionNumber, ' +
        'r.Source, r.PickUpLocation FROM root r ' +
        'WHERE (r.PhoneNumber = @PhoneNumber OR r.AppOrderNumber = @OrderNumber OR r.EmailId = @EmailId ' +
        'OR LOWER(r.FirstName) = @FirstName OR LOWER(r.LastName) = @LastName OR ToString(r.StoreId) = @StoreNumber) ' +
        'AND (@StartDate = "" OR r.DateTimeOfOrder >= @StartDate) ' +
        'AND (@EndDate = "" OR LEFT(r.DateTimeOfOrder, LENGTH(@EndDate)) <= @EndDate) ' +
        'AND (@Store = "" OR ToString(r.StoreId) = @Store)';
    var parameters = [
        { name: "@PhoneNumber", value: request.PhoneNumber },
        { name: "@OrderNumber", value: request.OrderNumber },
        { name: "@EmailId", value: request.EmailId },
        { name: "@FirstName", value: request.FirstName },
        { name: "@LastName", value: request.LastName },
        { name: "@StoreNumber", value: request.StoreNumber },
        { name: "@StartDate", value: request.StartDate || "" },
        { name: "@EndDate", value: request.EndDate || "" },
        { name: "@Store", value: ((request.SelectedStore || "").match(/^\d+/) || [""])[0] }
    ];
    var accepted = collection.queryDocuments(collection.getSelfLink(), { query: query, parameters: parameters },
        function (err, rows) {
            if (err) throw err;
            getContext().getResponse().setBody(JSON.stringify(rows));
        });
    if (!accepted) throw new Error("The query was not accepted.");
}
