/*
 * Signs a user in against the EMSAT service and turns its reply into the app's UserProfile. It
 * also registers a student profile on the main API from an EMSAT record. Login builds its own
 * RestClient from Constants.EmsatLogin, while CraeteStudentProfile posts through the shared
 * ApiClient client held in the static field. Both methods check CrossConnectivity first and never
 * throw: offline, failed requests and caught exceptions end in null or false, with exceptions
 * passed to CommonUtils.ReportException. Both read ConfigurationController and Settings, so those
 * must be usable before either is called.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using Newtonsoft.Json;
using Plugin.Connectivity;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace JaldeZo.API.Controllers
{
    public class UserEmsatController
    {
        private static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<UserProfile> Login(string email,string password)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var emsatClient = new RestClient(Constants.EmsatLogin);
                    // Email and password are placed in the URL path, so each is escaped. A
                    // password containing '/' becomes %2F and stays one path segment.
                    var request = new RestRequest($"api/api/sso/login/{Uri.EscapeDataString(email)}/{Uri.EscapeDataString(password)}");
                    
                    emsatClient.UseNewtonsoftJson();
                    // The callback returns true only when the TLS handshake reported no policy
                    // errors, so any certificate problem makes the request fail and Login return
                    // null.
                    emsatClient.RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
                    var response = await emsatClient.ExecuteGetAsync<UserEmsatModel>(request);

                    // The result is null unless the HTTP call succeeded with 200 and the body's
                    // Success flag is set.
                    if (response.IsSuccessful && response.StatusCode==HttpStatusCode.OK){
                        if (response.Data.Success)
                        {
                            // The name is split on single spaces, so 'A B C' gives FirstNameEN 'A'
                            // and LastNameEN 'C'. A one-word name fills both fields with that same
                            // word.
                            var names = response.Data.EmsatApplication.NameEnglish.Split(' ');
                            // The country list is used only to map the EMSAT nationality code to a
                            // local country Id.
                            var countries = await ConfigurationController.GetCountries();
                            
                            
                            
                            // ResidentialStatus, UaeResident and IsResidence share one test: an
                            // Emirates ID is present and the nationality code is ARE. A record
                            // with code ARE and an ID gives Local and true; one with a null ID
                            // gives Resident and false. On staging the Emirates ID comes from
                            // CommonUtils.RandomString(15, ...) instead of the EMSAT value.
                            // NationalityId is the matched country's Id as text, or an empty
                            // string when no code matches. The full EMSAT reply is kept in
                            // UaerEmsateProfile.
                            var data= new UserProfile
                            {
                                Email = response.Data.EmsatApplication.Email,
                                UserName = response.Data.EmsatApplication.Email,
                                FullName = response.Data.EmsatApplication.NameEnglish,
                                FirstNameEN = names.First(),
                                LastNameEN = names.Last(),
                                Birthday = response.Data.EmsatApplication.BirthDate,
                                EmiratesIdNumber = Settings.IsStaging ? CommonUtils.RandomString(15,response.Data.EmsatApplication.EmiratesId ) : response.Data.EmsatApplication.EmiratesId,
                                MobileNumber = response.Data.EmsatApplication.Mobile,
                                Gender=response.Data.EmsatApplication.Gender.Id,
                                EmiratesIdExpirationDate = response.Data.EmsatApplication.EmiratesIdExpiryDate.ToString(),
                                PassportNumber = response.Data.EmsatApplication.PassportNo,
                                PassportExpiryDate =  response.Data.EmsatApplication.EmiratesIdExpiryDate.ToString(),
                                Channel="EMSAT",
                                ResidentialStatus = response.Data.EmsatApplication.EmiratesId != null && response.Data.EmsatApplication.Nationality.CountryCode=="ARE" ? "Local" : "Resident",
                                NationalityAr = response.Data.EmsatApplication.Nationality.CountryArabic,
                                NationalityId = countries.Where(x=> x.CountryCode== response.Data.EmsatApplication.Nationality.CountryCode).FirstOrDefault()?.Id.ToString()??"",
                                UaeResident = response.Data.EmsatApplication.EmiratesId != null && response.Data.EmsatApplication.Nationality.CountryCode == "ARE",
                                IsResidence = response.Data.EmsatApplication.EmiratesId != null && response.Data.EmsatApplication.Nationality.CountryCode == "ARE",
                                UaerEmsateProfile = response.Data
                            };
                            System.Console.WriteLine("Emsate login after change model");
                            return data;
                        }
                        return null;
                    }
                    return null;
                    
                }

                return null;
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);

                return null;
            }
        }

        /// <summary>
        /// Builds a student profile from an EMSAT record and posts it as JSON to
        /// Constants.CreateStudentURL. Returns true only for a successful response; offline,
        /// failure and exceptions give false.
        /// </summary>
        public static async Task<bool> CraeteStudentProfile(UserEmsatModel model)
        {
            try
            {
               
                if (CrossConnectivity.Current.IsConnected)
                { var countries = await ConfigurationController.GetCountries();
                    // Name and gender take the Arabic EMSAT text when Settings.SavedLanguage is
                    // 'ar', and the English text otherwise. Fields EMSAT does not supply are sent
                    // blank, and ZoneId is sent as 0. Dob is written month first, then day, then
                    // four-digit year.
                    var studentProfile = new StudentProfileModel()
                    {
                        Dob = model.EmsatApplication.BirthDate.ToString("MM/dd/yyyy"),
                        Email = model.EmsatApplication.Email,
                        UserName = model.EmsatApplication.Email,
                        StudentName = Settings.SavedLanguage=="ar"?model.EmsatApplication.NameArabic: model.EmsatApplication.NameEnglish,
                        FatherName = "",
                        Gender =Settings.SavedLanguage=="ar"?model.EmsatApplication.Gender.GenderArabic : model.EmsatApplication.Gender.GenderEnglish,
                        Nationality = "",
                        ContactNo = model.EmsatApplication.Mobile,
                        PlaceOfBirth = "",
                        RegistrationId = "",
                        SchoolName = "",
                        SchoolYearBegin = "",
                        SchoolYearEnd = "",
                        ZoneId = 0
                    };
                    Console.WriteLine("CraeteStudentProfile");
                    var request = new RestRequest(Constants.CreateStudentURL, Method.POST);

                    request.AddHeader("Content-Type", "application/json");
                    request.AddParameter("application/json", studentProfile.Serialize(), ParameterType.RequestBody);
                    var response = await client.ExecuteAsync(request);

                    if (response.IsSuccessful)
                    {
                        
                        return true;
                    }

                    // A non-success response is only logged; the caller gets the same false as for
                    // offline or an exception.
                    Console.WriteLine("Error update profile: status Code:" + response.StatusCode + " ==> " +
                                      response.ErrorMessage);
                    return false;
                }

                return false;
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);

                return false;
            }


        }

        
    }
}
