/*
 * Handles the service card's start-service button, its help-video link and its header scroll
 * effect. Startservice_Tapped uses vm.IsClicked and btn_startservice to block repeated taps, then
 * checks connectivity. It sends service level 7508 to GoToWebsite before any login check. Every
 * other level must pass the login and non-empty-profile checks before a branch on serviceLevel
 * opens that service's first page, mostly as a modal pushed through
 * Device.BeginInvokeOnMainThread, with most branches first clearing AppClient's cached models.
 * Each handler's finally or closing step calls vm.CheckClickable(800), and the start handler also
 * re-enables the button there.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.ViewModels;
using JaldeZo.Views;
using JaldeZo.Views.Services;
using JaldeZo.Views.Services.AttestationHE;
using JaldeZo.Views.Services.CertificateEquivalencyHigherEducation;
using JaldeZo.Views.Services.EMSAT_Exams;
using JaldeZo.Views.Services.EquivalencyAndAttestations;
using JaldeZo.Views.Services.GE_Service;
using JaldeZo.Views.Services.GE_Service.GEOutsideCountry;
using JaldeZo.Views.Services.GE_Service.TransfereInside;
using JaldeZo.Views.Services.GE_Service.TransfereOutside;
using JaldeZo.Views.Services.ReconsiderEquivalencies;
using JaldeZo.Views.Services.Scholarship;
using JaldeZo.Views.Services.VerifyAuthenticityOfEquivalencyHE;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
	public partial class ServiceCard
	{
        /// <summary>
        /// Entry point for the start-service tap. Its checks run in order: the click guard,
        /// connectivity, service 7508 (which needs no login), login, profile, and then the
        /// per-service branch. A serviceLevel that matches no branch opens nothing. The finally
        /// block restores the button in every case.
        /// </summary>
        private async void Startservice_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap that arrives while vm.IsClicked is still true does nothing here, but the
                // finally block still runs, re-enables the button and calls CheckClickable(800).
                if (!vm.IsClicked)
                {
                    vm.IsClicked = true;
                    // The button is disabled so that taps cannot stack while alerts or navigation
                    // are pending. Every way out of this method re-enables it through the finally
                    // block, including the early returns.
                    btn_startservice.IsEnabled = false;

                    // Connectivity is checked before any branch, so even the website-only service
                    // 7508 shows the no-connection alert when the device is offline.
                    if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK, null);
                        // The button is re-enabled before returning. The finally block re-enables
                        // it again, so both steps leave it enabled.
                        btn_startservice.IsEnabled = true;
                        return;
                    }

                    // Level 7508 is tested before the Settings.ISLogedIn check. This service
                    // therefore reaches GoToWebsite even when the user is signed out, and the
                    // return below keeps it out of the login and profile branches.
                    if (serviceLevel == 7508)
                    {
                        try
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                AppClient.CashedHigherEducationModel = null;
                                // The flag must be cleared here because GoToWebsite starts with
                                // its own !vm.IsClicked guard. With the flag still set to true at
                                // the top of this handler, GoToWebsite would do nothing.
                                vm.IsClicked = false;
                                await GoToWebsite();
                            });
                            return;
                        }
                        catch (Exception)
                        {
                            newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                        }
                    }


                    // A signed-out user goes to the Login page (the else at the bottom), and no
                    // service page is opened.
                    if (Settings.ISLogedIn)
                    {
                        // A null profile and a profile flagged IsEmptyProfile lead to the same
                        // prompt, which offers to open the profile editor.
                        if (Settings.UserProfile != null)
                        {
                            if (!Settings.UserProfile.IsEmptyProfile)
                            {
                                // The scholarship service has three gates, in this order: a
                                // nationality match, a server business-rule check, and the
                                // one-time guidelines acceptance. Only after all three does the
                                // application form open.
                                if (serviceLevel == 8515)//"Scholarship",
                                {
                                    try
                                    {
                                        // The user's NationalityId must equal this fixed id. Any
                                        // other value, including null, shows the locals-only error
                                        // and stops before any server call.
                                        if (Settings.UserProfile?.NationalityId != "1483e18d-6d27-ec11-a4bb-0050560105ba")
                                        {
                                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.ServiceForLocalsOnly, JaldeZo.Resources.ApplicationResource.OK);
                                            return;
                                        }
                                        // CallApi.Show and CallApi.Hide bracket the server call.
                                        // The catch below also calls Hide, because an exception
                                        // thrown between the two would otherwise leave the
                                        // indicator showing.
                                        CallApi.Show(null);
                                        var data = await API.Controllers.ScholarshipController.CheckBusinessRulesByItemId(Settings.UserProfile.ItemID);
                                        CallApi.Hide();

                                        // Only a response whose Valid is exactly true passes. Any
                                        // other result shows an attention alert and returns
                                        // without opening the form.
                                        if (data?.Valid != true)
                                        {
                                            // The language test is an exact match on "en", so any
                                            // other saved language uses the Arabic message.
                                            bool isEnglish = Settings.SavedLanguage == "en";
                                            string str = "";
                                            // Three statuses show the server's own message in the
                                            // app language. For example, "Registration Closed"
                                            // with language "en" shows data.MessageEnglish. Any
                                            // other status, such as an unlisted value, shows the
                                            // generic ServiceNotAvailable text instead.
                                            switch (data.BussinessStatus)
                                            {
                                                case "Service Closed":
                                                case "Registration Closed":
                                                case "Duplicate Application":
                                                    str = isEnglish ? data.MessageEnglish : data.MessageArabic;
                                                    break;
                                                default:
                                                    str = JaldeZo.Resources.ApplicationResource.ServiceNotAvailable;
                                                    break;
                                            }
                                            await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, JaldeZo.Resources.ApplicationResource.AlertInfo, str, JaldeZo.Resources.ApplicationResource.OK);
                                            return;
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        // The exception may come from the awaited call, so the
                                        // indicator is hidden before the generic server-error
                                        // alert is shown and the method returns.
                                        CallApi.Hide();
                                        Console.WriteLine(Ex.Message);
                                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.servererror, JaldeZo.Resources.ApplicationResource.TryAgain);
                                        return;
                                    }

                                    // The acceptance flag is stored in Settings. The guidelines
                                    // page is therefore shown only until the user accepts it once,
                                    // and later taps go straight to the application form.
                                    if (Settings.AcceptedScholarshipGuidelines)
                                    {
                                        await Navigation.PushModalAsync(new ApplicationForScholarships1(ServiceTitel, newServiceUIModel.Id, null, ServiceStatusEnum.New, null));
                                    }
                                    else
                                    {
                                        // The callback runs three steps in order: it saves the
                                        // acceptance, pops the guidelines modal without animation,
                                        // and then pushes the form without animation. The form
                                        // thus takes the place of the guidelines page instead of
                                        // stacking on top of it.
                                        await Navigation.PushModalAsync(new GuidelinesPage(async () =>
                                        {

                                            Settings.AcceptedScholarshipGuidelines = true;
                                            await Navigation.PopModalAsync(false);

                                            await Navigation.PushModalAsync(new ApplicationForScholarships1(ServiceTitel, newServiceUIModel.Id, null, ServiceStatusEnum.New, null), false);
                                        }));
                                    }
                                }
                                else if (serviceLevel == 6905 || serviceLevel == 1)//"Inquire Service"
                                {
                                    // This branch serves both level 6905 and level 1. It clears
                                    // the cached inquiry model and stores the title in Settings
                                    // before choosing a page.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedInquireModel = null;
                                        Settings.InquireServiceTitel = ServiceTitel;
                                        // Level 1 navigates by the route name "InquireStep1"
                                        // through the view model's navigation service, and returns
                                        // so that the InquireStep2 push is skipped. Level 6905
                                        // pushes InquireStep2 directly with the service id and
                                        // name.
                                        if (serviceLevel == 1) { await vm._navigationService.NavigateAsync("InquireStep1"); return; }//the older institute inquiry
                                        await Navigation.PushModalAsync(new InquireStep2(newServiceUIModel.Id, "", true, ServiceStatusEnum.New, null, newServiceUIModel.ServiceName));
                                    });
                                }
                                else if (serviceLevel == 8534)//"Reconsider Equivalencies",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Application.Current.MainPage.Navigation.PushModalAsync(new ReconsiderEquivalenciesPage(newServiceUIModel.Id, "", true, ServiceStatusEnum.New, newServiceUIModel.ServiceName));
                                    });
                                }
                                else if (serviceLevel == 6589 || serviceLevel == 0)//"Attestation of Higher Educ",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        Settings.HigherEducationTitel = ServiceTitel;
                                        // The cast to Page gives both arms of the conditional a
                                        // common type. Level 0 opens HigherEducationStep1 with no
                                        // arguments. Level 6589 opens AttestationHE_StepOnePage
                                        // with Draft status and the service id and name.
                                        await Application.Current.MainPage.Navigation.PushModalAsync(serviceLevel == 0 ? new HigherEducationStep1() : (Page)new AttestationHE_StepOnePage(newServiceUIModel.Id, Enums.ServiceStatusEnum.Draft, null, null, newServiceUIModel.ServiceName));
                                    });
                                }
                                else if (serviceLevel == 6588)//"Attestation of G.E",
                                {

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new AttestationGEStep1(newServiceUIModel.Id, "", true, ServiceStatusEnum.New, null, newServiceUIModel.ServiceName));
                                    });
                                }
                                else if (serviceLevel == 6605)//"Equivalence of Bachelor’s",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        // This branch and the 7568 branch open the same
                                        // EquivalenceStep1 page with ServiceTitel and _requestid.
                                        // They differ only in the integer second argument: 12 here
                                        // and 13 there.
                                        await Navigation.PushModalAsync(new EquivalenceStep1(ServiceTitel, 12, _requestid));
                                    });
                                }
                                else if (serviceLevel == 7568)//"Equivalence of Master’s",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new EquivalenceStep1(ServiceTitel, 13, _requestid));
                                    });
                                }
                                else if (serviceLevel == 7507)//"Student Academic Record",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new StudentAcadmicRecord(ServiceTitel, _requestid));
                                    });
                                }
                                else if (serviceLevel == 6583)//"Special Need Registration",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new SpecialNeedRegisterationPage(ServiceTitel, _requestid, false));
                                    });
                                }
                                else if (serviceLevel == 7475)//"Application of License",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new ApplicaionofLicensePage(ServiceTitel));
                                    });
                                }
                                else if (serviceLevel == 7582)//"Whom to Concern",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new WhomToConcernPage1(ServiceTitel));
                                    });
                                }
                                else if (serviceLevel == 5035)//"Certificate Equivalency",
                                {
                                    // The try block wraps only the queuing of the lambda through
                                    // Device.BeginInvokeOnMainThread.
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            AppClient.CashedHigherEducationModel = null;
                                            await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep1(newServiceUIModel.Id, "", true, ServiceStatusEnum.New, null, null, null, newServiceUIModel.ServiceName));
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }

                                }
                                else if (serviceLevel == 7577)//"Request Reconsideration",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new RequestReconsiderationDecision(ServiceTitel, null));
                                    });
                                }
                                else if (serviceLevel == 8508)//"Equivalency Verification[Higher]",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new VerifyAuthenticityOfEquivalencyHEPage(ServiceTitel));
                                    });
                                }

                                else if (serviceLevel == 7579)//"Equivalency Verification",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new EquivalencyAttestationVerification1(ServiceTitel));
                                    });
                                }
                                else if (serviceLevel == 7476)//"License of Higher Institutions",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new LicenseHigherInstitutions1(ServiceTitel));
                                    });
                                }
                                else if (serviceLevel == 7472)//"CCC Inquiry",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        // The CCC inquiry and complaint pages both receive the
                                        // service id and ServiceActionEnum.NEW, with null in the
                                        // third argument.
                                        await Navigation.PushModalAsync(new CCCInquiryStep1(ServiceTitel, newServiceUIModel.Id, null, ServiceActionEnum.NEW));
                                    });
                                }
                                else if (serviceLevel == 7474)//"CCC Complain",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new CCCComplainStep1(ServiceTitel, newServiceUIModel.Id, null, ServiceActionEnum.NEW));
                                    });
                                }
                                else if (serviceLevel == 99003)// my Grade 12 EMSAT Result
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new ViewEMSATCertificate(ServiceTitel));
                                    });
                                }
                                else if (serviceLevel == 99004)// Giving Permission EMSAT Result
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        await Navigation.PushModalAsync(new PermitEMSATAccess(ServiceTitel));
                                    });
                                }
                                else if (serviceLevel == 88000) //"EMSATFollowupPage",
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AppClient.CashedHigherEducationModel = null;
                                        // Level 88000 opens EquivalencyApplicationFollowUp with no
                                        // arguments, so the service title and id are not passed
                                        // on.
                                        await Navigation.PushModalAsync(new EquivalencyApplicationFollowUp());
                                    });
                                }
                                else if (serviceLevel == 7516)// EMSAT application new 
                                {

                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            AppClient.CashedHigherEducationModel = null;
                                            // The new-exam and retake branches pass the same
                                            // argument shape: the service id, New status, null,
                                            // true, and the service name.
                                            await Navigation.PushModalAsync(new EmsatNewExamStep1Page(newServiceUIModel.Id , ServiceStatusEnum.New, null, true, newServiceUIModel.ServiceName));
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }

                                }
                                else if (serviceLevel == 7547)// EMSAT re-take exam
                                {

                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            AppClient.CashedHigherEducationModel = null;
                                            await Navigation.PushModalAsync(new EmsatRetakeExamStep1Page(newServiceUIModel.Id, ServiceStatusEnum.New, null, true, newServiceUIModel.ServiceName));
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }

                                }
                                else if (serviceLevel == 7570)//Attestations of Teaching Staff
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // This branch and the ones after it push their pages
                                            // without clearing
                                            // AppClient.CashedHigherEducationModel. Here
                                            // serviceLevel itself is passed to the page.
                                            await Navigation.PushModalAsync(new AttestationsTeachingStaffHEStep1(ServiceTitel, serviceLevel));
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }
                                }
                                else if (serviceLevel == 77000)//Attestations of Continous Student
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushModalAsync(new AttestationsContinousStudentHEStep1(ServiceTitel, serviceLevel));
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }
                                }
                                else if (serviceLevel == 7688)// Issue EMSAT for students grade 12 non current students
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushModalAsync(new IssueEmsatCertificateNonCurrentGrade12Step1(newServiceUIModel.Id, "", true, ServiceStatusEnum.New, null, newServiceUIModel.ServiceName));
                                           
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }
                                }
                                else if (serviceLevel == 7473)//CCC Suggestion
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // The CCC suggestion page is opened with Draft status,
                                            // unlike the CCC inquiry and complaint branches, which
                                            // use ServiceActionEnum.NEW.
                                            await Navigation.PushModalAsync(new CCCSuggestionStep1(ServiceTitel, Enums.ServiceStatusEnum.Draft, newServiceUIModel.Id, null));
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }
                                }
                                else if (serviceLevel == 8531)//GE - inside the uae
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushModalAsync(new GEInside12GradeStep1(newServiceUIModel.Id, ServiceStatusEnum.New, null, null, newServiceUIModel.ServiceName));

                                        });
                                    }
                                    catch (Exception Ex)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                        // The four GE branches also pass the caught exception to
                                        // CommonUtils.ReportException, in addition to showing the
                                        // server-error dialog.
                                        CommonUtils.ReportException(Ex);
                                    }
                                }
                                else if (serviceLevel == 8530)//GE - outside the uae
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushModalAsync(new GEStudyCertificateOutsideStep1(newServiceUIModel.Id, ServiceStatusEnum.New, null, null, newServiceUIModel.ServiceName));

                                        });
                                    }
                                    catch (Exception Ex)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                        CommonUtils.ReportException(Ex);
                                    }
                                }
                                else if (serviceLevel == 8533)//GE - transfer inside the uae
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushModalAsync(new EquivalencyTransfereInsideStep1(newServiceUIModel.Id, ServiceStatusEnum.New, null, null, newServiceUIModel.ServiceName));

                                        });
                                    }
                                    catch (Exception Ex)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                        CommonUtils.ReportException(Ex);
                                    }
                                }
                                else if (serviceLevel == 8532)//GE - Equivalency Transfer Outside the UAE
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep1(newServiceUIModel.Id, ServiceStatusEnum.New, null, null, newServiceUIModel.ServiceName));

                                        });
                                    }
                                    catch (Exception Ex)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                        CommonUtils.ReportException(Ex);
                                    }
                                }
                                else if (serviceLevel == 5017)//Enroll Students in Public HEI
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // This constructor takes the service name first and
                                            // the id second, which is the reverse of the GE pages
                                            // above.
                                            await Navigation.PushModalAsync(new EnrollStudentsInPublicHEIStep1(newServiceUIModel.ServiceName, newServiceUIModel.Id, null, ServiceStatusEnum.New));

                                        });
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }
                                }
                                else if (serviceLevel == 7572)//Equivalency & Attastation
                                {
                                    try
                                    {
                                        // Unlike the other branches, this push is awaited directly
                                        // rather than queued on the main thread, so an exception
                                        // thrown by the push reaches the catch below.
                                        await Navigation.PushModalAsync(new EquivalencyAndAttestationPageStep2(newServiceUIModel.Id, "", true, ServiceStatusEnum.New, newServiceUIModel.ServiceName));
                                    }
                                    catch (Exception)
                                    {
                                        newBaseViewModel.ShowDialog(JaldeZo.Resources.ApplicationResource.servererror, true);
                                    }
                                }

                            }
                            else
                            {
                                // Choosing OK opens UserProfile(true). Choosing Cancel leaves the
                                // user on the card with nothing opened.
                                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention,JaldeZo.Resources.ApplicationResource.Notes,JaldeZo.Resources.ApplicationResource.UserEmptyMessage,JaldeZo.Resources.ApplicationResource.OK,JaldeZo.Resources.ApplicationResource.Cancel))
                                {
                                    await Navigation.PushModalAsync(new UserProfile(true));
                                }
                            }
                        }
                        else
                        {
                            if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, JaldeZo.Resources.ApplicationResource.Notes, JaldeZo.Resources.ApplicationResource.UserEmptyMessage, JaldeZo.Resources.ApplicationResource.OK, JaldeZo.Resources.ApplicationResource.Cancel))
                            {
                                await Navigation.PushModalAsync(new UserProfile(true));
                            }
                        }
                    }
                    else
                    {
                        // A signed-out user is sent to Login. The handler does not retry the
                        // chosen service after signing in.
                        await Navigation.PushModalAsync(new Login());
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported, and the button is enabled here and again in the
                // finally block.
                btn_startservice.IsEnabled = true;
                CommonUtils.ReportException(ex);
            }
            finally
            {
                // The finally block runs on every path, including taps ignored by the IsClicked
                // guard and all the early returns above, so the button never stays disabled.
                btn_startservice.IsEnabled = true;
                vm.CheckClickable(800);
            }

        }

        /// <summary>
        /// Asks whether to open the service's external web address, and opens that address in the
        /// system browser if the user agrees. It is reached only from the 7508 branch, which clears
        /// vm.IsClicked first so that the guard below lets it through.
        /// </summary>
        async Task GoToWebsite()
        {

            try
            {
                if (!vm.IsClicked)
                {
                    vm.IsClicked = true;
                    string message = "";
                    string ServiceURL = "";
                    // When Servicemodel is null, no alert is shown and nothing happens beyond the
                    // finally block.
                    if (Servicemodel != null)
                    {
                        // The null-conditional chain leaves ServiceURL null whenever
                        // Servicemodel.details is missing.
                        ServiceURL = Servicemodel?.details?.serviceURL;

                        // The sub-service name is taken in English when the saved language is "en"
                        // and in Arabic otherwise. A missing name becomes empty text in the string
                        // concatenation.
                        string name = Settings.SavedLanguage == "en" ? Servicemodel?.details?.subServiceNameEnglish : Servicemodel?.details?.subServiceNameArabic;
                        // The message is built in two parts: a sentence naming the service, then a
                        // question asking whether to go to the site. Both parts use the same
                        // language test.
                        message = Settings.SavedLanguage == "en" ? "To submit a new " + name + " please go to the ELLATEC website, " : "لتقديم " + name + " ,يرجى زيارة موقع وزارة التربية والتعليم";
                        message += Settings.SavedLanguage == "en" ? "do you want to go to ellatec website ?" : "هل تريد الذهاب الى موقع الوزارة؟";

                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, JaldeZo.Resources.ApplicationResource.StartService, message, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                        {
                            // Both answers re-enable the start button, and only Yes opens the
                            // address.
                            btn_startservice.IsEnabled = true;
                            // new Uri throws for a null, empty or relative ServiceURL. That
                            // exception reaches the catch below, which only writes it to the
                            // console.
                            Device.OpenUri(new Uri(ServiceURL));
                        }
                        else
                        {
                            btn_startservice.IsEnabled = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                // CheckClickable(800) runs on every path, including when the guard skipped the
                // body.
                vm.CheckClickable(800);
            }

        }

        /// <summary>
        /// Opens the service's help video in the browser, or shows a no-data alert when no usable
        /// video link exists. It uses the same vm.IsClicked guard and vm.CheckClickable(800)
        /// pattern as the start handler.
        /// </summary>
        private async void TapGestureRecognizer_Viedeo(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {

                vm.IsClicked = true;
                string VideoURL = "";
                if (Servicemodel != null)
                {
                    // The video field is read from the English or the Arabic additional fields
                    // depending on the saved language, and stays empty when Servicemodel is null.
                    VideoURL = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.videoURL : Servicemodel?.additionalFieldsArabic?.videoURL;
                }
                // A value equal to the bare watch-page prefix, with nothing after it, is treated
                // the same as an empty value.
                if (string.IsNullOrEmpty(VideoURL) || VideoURL.Equals("https://www.youtube.com/watch?v="))

                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.Nodata, JaldeZo.Resources.ApplicationResource.OK);

                    // CheckClickable is called before the return because the call at the end of
                    // the method is not reached on this path.
                    vm.CheckClickable(800);
                    return;
                }

                Device.OpenUri(new System.Uri("https://www.youtube.com/embed/" + VideoURL));
            }
            vm.CheckClickable(800);
        }

        /// <summary>
        /// Updates the header's corner shape on every scroll and adjusts the scroll view's top
        /// margin. The margin depends on whether the view is at the top and on the device's pixel
        /// screen size.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // The pixel screen size is read on each scroll event and used by every margin rule
            // below.
            var displayInfo = Device.Info.PixelScreenSize;
            try
            {
                // The header receives the scroll offset as a float. If that call throws, it is
                // retried with 0 and the message is logged.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0F);
                Console.WriteLine(ex.Message);
            }

            // The offset is rounded to the nearest whole number. For example, ScrollY 0.4 counts
            // as the top and takes this branch, while 0.6 rounds to 1 and takes the scrolled
            // branch.
            if (Convert.ToInt16(e.ScrollY) == 0)
            {
                // At the top, both dimensions must reach the limits. For example, 1080x2340 gets a
                // top margin of 55, while 720x1280 gets 50.
                if (displayInfo.Width >= 1080 && displayInfo.Height >= 1920)
                {
                    scroll_view.Margin = new Thickness(0, 55, 0, 0);
                }
                else
                {
                    scroll_view.Margin = new Thickness(0, 50, 0, 0);
                }
            }
            else
            {
                // While scrolled, the two exact sizes are tested before the general rule, so their
                // order matters. On Android, 1080x2076 gets 52, not the 48 it would otherwise get
                // from the rule below.
                if (displayInfo.Width == 828 && displayInfo.Height == 1792)
                {
                    scroll_view.Margin = new Thickness(0, 64, 0, 0);
                }
                else if (displayInfo.Width == 1080 && displayInfo.Height == 2076)
                {
                    scroll_view.Margin = new Thickness(0, 52, 0, 0);
                }
                else if (displayInfo.Width >= 1080 && displayInfo.Height >= 1920 && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    scroll_view.Margin = new Thickness(0, 48, 0, 0);
                }
            }

        }

        private void Ratting_Tapped(object sender, EventArgs e)
        {
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

        }
    }
}
