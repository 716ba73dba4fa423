/*
 * MVC controller behind the order search pages. Before rendering, actions set the thread culture
 * from the session language. They serve store data from a JSON file and search results from BLL as
 * JSON, and record posted login details in session. Every action catches and logs its own
 * exceptions, so the JSON actions return null on failure rather than an error.
 */
using NorbeRio;
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace NorbeRio
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Default action.
        /// </summary>
        /// <returns>View.</returns>
        public ActionResult OrderSearch()
        {
            try
            {
                LanguageHelper languageHelper = new LanguageHelper();
                // Falls back to en when the session holds no language; SetLanguage swaps an
                // unsupported code for the first available language.
                var languageName = (string)Session["language"] ?? "en";
                languageHelper.SetLanguage(languageName);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            return View();
        }


        /// <summary>
        /// change language
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public ActionResult ChangeLanguage(string language)
        {
            try
            {
                LanguageHelper languageHelper = new LanguageHelper();
                languageHelper.SetLanguage(language);
                // The raw value is kept even when it is unsupported; later requests fall back
                // again inside SetLanguage.
                Session["language"] = language;
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            return RedirectToAction("OrderSearch", "Home");
        }

        /// <summary>
        /// Gets the stores information from the JSON file
        /// </summary>
        /// <returns></returns>
        public ActionResult GetStores()
        {
            List<StoreInformationResult> storesInformationData = null;
            try
            {
                // Reads and parses the file on every call; a missing or malformed file yields a
                // null JSON result.
                storesInformationData = JsonConvert.DeserializeObject<List<StoreInformationResult>>(System.IO.File.ReadAllText(Server.MapPath("~/Json/StoresInformation.json")));
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            // Json without JsonRequestBehavior.AllowGet makes MVC reject GET requests for this
            // result, so the client must POST.
            return Json(storesInformationData);
        }

        /// <summary>
        /// Gets the Search Results For the Order Search Request
        /// </summary>
        /// <param name="orderSearchRequest"></param>
        /// <returns></returns>
        public ActionResult GetSearchResults(OrderSearchRequest orderSearchRequest)
        {
            List<OrderSearchResult> orderSearchResults = null;
            try
            {
                BLL bll = new BLL();
                // Exceptions that BLL rethrows through LogHelper.HandleException are logged here,
                // so the client receives null for both an empty search and a failure.
                orderSearchResults = bll.GetOrderSearchDetails(orderSearchRequest);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            return Json(orderSearchResults);
        }


        #region User Authentication
        public ActionResult Login()
        {
            return View();
        }

        /// <summary>
        /// Stores the posted user details in the session
        /// </summary>
        /// <param name="userDetails"></param>
        /// <returns></returns>
        public ActionResult CheckLoginUSer(UserDetails userDetails)
        {

            bool result = true;
            try
            {
                // The whole posted object is stored under adminDetails, and the action returns
                // true in every case.
                Session["adminDetails"] = userDetails;
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            return Json(result);

        }


        public ActionResult LoginUSer()
        {
            return RedirectToAction("OrderSearch", "Home");

        }


        #endregion
    }
}
