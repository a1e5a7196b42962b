/*
 * Asks an RFID service over HTTP to read or write a card at the terminal chosen in the session,
 * then acts on the reply. CommunicateWithRFID builds a request from the member id and session
 * settings and posts it as JSON. It then checks the reply's Status and CardNumber: a write saves
 * the card against a profile, and a read from check-in confirms the card is linked to a member.
 * generateLog appends each request, response and exception to a daily text file. Every failure
 * surfaces as an exception that is logged before being rethrown, and both methods need a current
 * HTTP request.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using WebClub.CORE.Utility;

namespace WebClub.CORE.Members
{
    public class RFIDInitiateCommunication
    {
        public RFIDInitiateCommunication()
        {

        }
        
        /// <summary>
        /// Returns the service reply only on success; every other outcome throws. CommunicationType
        /// picks the path. "W" saves the card for LsProfileID. "R" with callingScreen "checkin"
        /// checks the card link, and "R" from any other screen returns the card as read. Any other
        /// value throws. memberId goes out as the request's Data field.
        /// </summary>
        public RFIDResponse CommunicateWithRFID(string memberId, string LsProfileID,string userId, string CommunicationType, string propertyId, string callingScreen = "")
        {
            try
            {
                Member Lobjmem = new Member();
                // A terminal must be chosen in the session first; null or empty stops the call
                // before any request is built or sent.
                if (SessionVariables.RfidTerminalId == null || SessionVariables.RfidTerminalId == "")
                {
                    throw new Exception("Please select Terminal");
                }

                string RFIDTerminalId = SessionVariables.RfidTerminalId;
                string RFIDBaseUrl = SessionVariables.RfidBaseURL;

                string postUrl = "api/RFID/InitiateCommunication";
                RFIDResponse objResponse = new RFIDResponse();

                RFID objRFID = new RFID();
                objRFID.RFIDTerminalId = RFIDTerminalId;
                objRFID.Data = memberId;
                objRFID.CommunicationType = CommunicationType;
                objRFID.CardNumber = "";
                objRFID.UserId = userId;


                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(RFIDBaseUrl);
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.Timeout = TimeSpan.FromMinutes(5);

                    string postBody = JsonConvert.SerializeObject(objRFID);
                    generateLog(postBody, "Request");
                    var httpContent = new StringContent(postBody, Encoding.UTF8, "application/json");

                    // Blocking on Result makes the call synchronous, so with the five-minute
                    // timeout the thread can wait that long. The HTTP status code is not
                    // inspected; only the Status field of the deserialized body decides the
                    // outcome.
                    HttpResponseMessage httpResponseMessage = httpClient.PostAsync(postUrl, httpContent).Result;
                    var response = httpResponseMessage.Content.ReadAsStringAsync().Result;
                    generateLog(response, "Response");
                    // If the body deserializes to null, reading Status below throws, and that
                    // exception is logged and rethrown like the rest.
                    objResponse = JsonConvert.DeserializeObject<RFIDResponse>(response);
                    switch (objResponse.Status)
                    {
                        // Status is compared as the string "200"; any other value, including null,
                        // falls to the default case.
                        case "200":

                            // A success status without a card number is reported as a device or
                            // card placement problem.
                            if (objResponse.CardNumber != "" && objResponse.CardNumber != null)
                            {
                                if (CommunicationType == "W")
                                {
                                    // saveRFIDForProfile reports failure by returning false, which
                                    // is turned into an exception so callers see a single failure
                                    // path.
                                    if (!Lobjmem.saveRFIDForProfile(objResponse, LsProfileID, HttpContext.Current.Request.PhysicalApplicationPath,propertyId))
                                    {
                                        throw new Exception("Failed to store in database, Please try again");
                                    }
                                    else
                                    {
                                        return objResponse;
                                    }

                                }
                                else if (CommunicationType == "R")
                                {
                                    // Only check-in requires the card to be linked to a member;
                                    // the lookup gives a bool, and the reply itself is returned
                                    // unchanged.
                                    if (callingScreen == "checkin") //Card needs to be linked while checking in
                                    {
                                        if (!Lobjmem.getRFIDForProfile(objResponse.CardNumber, HttpContext.Current.Request.PhysicalApplicationPath,propertyId))
                                        {
                                            throw new Exception("This Card is not linked with any Member");
                                        }
                                        else
                                        {
                                            return objResponse;
                                        }

                                    }
                                    else //Anywhere other than Checkin where the card just needs to be read only.
                                    {
                                        return objResponse;
                                    }

                                }
                                else
                                {
                                    throw new Exception("Operation not specified!");
                                }

                            }
                            else
                            {
                                throw new Exception("Please check Device connectivity or place the Card properly on it");
                            }

                        default:
                            throw new Exception("Service Unavailable!");
                    }

                }
            }
            catch (Exception ex)
            {
                generateLog(ex.ToString(), "Exception");
                throw ex;
            }
        }
        /// <summary>
        /// Appends one START/END-framed block holding DataIndicator and LsData to the day's log
        /// under the site root's LOGFiles/RFID folder, creating the folder on first use. The name
        /// uses a ddMMMyyyy stamp in invariant culture, so month abbreviations stay English and
        /// every write on one day goes to one file.
        /// </summary>
        public void generateLog(string LsData, string DataIndicator)
        {
            string LsFilname = "RFID_RW_Log_" + DateTime.Now.ToString("ddMMMyyyy", CultureInfo.InvariantCulture) + ".txt";
            string LsRedirectPath = System.Web.HttpContext.Current.Server.MapPath("~") + "/LOGFiles/RFID";
            if (!Directory.Exists(LsRedirectPath))
            {
                Directory.CreateDirectory(LsRedirectPath);
            }
            using (StreamWriter sw = new StreamWriter(LsRedirectPath + "/" + LsFilname, true))
            {
                sw.WriteLine("——————-START————-" + System.DateTime.Now.ToString());
                sw.WriteLine("Method : " + DataIndicator);
                sw.WriteLine("Data : " + LsData);
                sw.WriteLine("——————-END————-" + System.DateTime.Now.ToString());
            }
        }

    }
}
