/*
 * Shows detail pages for one service: a string key picks a field of Servicemodel (or
 * numberOfUserModel) in English or Arabic and pushes it as a modal ServiceDetails page, while the
 * video and user-guide keys open a browser instead. The shared vm.IsClicked flag blocks re-entry,
 * and vm.CheckClickable runs in a finally block. For serviceLevel 7688,
 * GetStaticServiceModelForEmsatPrintingService fills Servicemodel with fixed text and sets
 * lbllink.Text. The user-guide key then opens that label's text. That method has to run before the
 * command for this level to show anything.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.API.Model;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Commands;
using RestSharp;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class ServiceCard : ContentPage
    {
        /// <summary>
        /// Expression-bodied, so each read of this property builds a new handler around the same
        /// lambda; the parameter is the key of the section to show.
        /// </summary>
        public DelegateCommand<string> SelectActionCommand =>
           new BaseCommandHandler<string>(async (param) =>
           {
               try
               {
               
                   // A tap that arrives while IsClicked is still true does nothing here, though
                   // the finally block below still runs for it.
                   if (!vm.IsClicked)
                   {
                       vm.IsClicked = true;
                       // This early return still reaches the finally block, so the clickable state
                       // is handed to CheckClickable even when there is no model.
                       if (Servicemodel == null)
                           return;
                       // Both start empty, so a key that matches no case pushes a ServiceDetails
                       // page with an empty title and body.
                       string contentName = string.Empty, contentValue = string.Empty;
                       switch (param)
                       {
                           case "about":
                               // Only the exact value "en" picks the English fields; any other
                               // SavedLanguage, null included, falls to the Arabic ones, and a
                               // missing model part yields null rather than throwing.
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.aboutService : Servicemodel?.additionalFieldsArabic?.aboutService;
                               contentName = (ApplicationResource.AboutService);
                               break;
                           case "requiredDocuments":
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.requiredDocuments : Servicemodel?.additionalFieldsArabic?.requiredDocuments;
                               contentName = (ApplicationResource.requiredDocuments);
                               break;
                           case "serviceTime":
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.serviceTime : Servicemodel?.additionalFieldsArabic?.serviceTime;
                               contentName = ApplicationResource.ServiceTime;
                               break;
                           case "serviceChannel":
                               contentName = ApplicationResource.ServiceChannel;
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.serviceChannel : Servicemodel?.additionalFieldsArabic?.serviceChannel;
                               break;
                           case "fees":
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.fees : Servicemodel?.additionalFieldsArabic?.fees;
                               contentName = (ApplicationResource.Fees);
                               break;
                           case "targetAudience":
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.audianceUrl : Servicemodel?.additionalFieldsArabic?.audianceUrl;
                               contentName = ApplicationResource.TargetAudience;
                               break;
                           case "steps":
                               // Steps and conditions come from details, not from the
                               // additional-fields objects used by the cases above.
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.details?.serviceStepsEnglish : Servicemodel?.details?.serviceStepsArabic;
                               contentName = ApplicationResource.servicesSteps;
                               break;
                           case "conditions":
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.details?.serviceRequirementsEnglish : Servicemodel?.details?.serviceRequirementsArabic;
                               contentName = ApplicationResource.condition;
                               break;
                           case "numberOfUsers":
                               // Without a loaded numberOfUserModel the page opens with the title
                               // and an empty value instead of failing.
                               if (numberOfUserModel != null)
                               {
                                   contentValue = numberOfUserModel.numberOfUsers.ToString();
                               }
                               contentName = ApplicationResource.Numberofusers;
                               break;
                           case "video":
                               contentValue = Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.videoURL : Servicemodel?.additionalFieldsArabic?.videoURL;
                               // An empty address, or one that is only the watch prefix with no
                               // id, gets a no-data alert and no navigation.
                               if (string.IsNullOrEmpty(contentValue) || contentValue.Equals("https://www.youtube.com/watch?v="))
                               {
                                   await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Nodata, ApplicationResource.OK);
                                   return;
                               }

                               // The stored value is appended as-is after the embed path, and the
                               // method returns so no modal page is pushed.
                               await Browser.OpenAsync(new Uri($"https://www.youtube.com/embed/{contentValue}"));
                               return;
                           case "userGuide":
                               // Only the model field is tested for emptiness here; the address
                               // actually opened below is read from lbllink.Text.
                               if (string.IsNullOrEmpty(Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.userGuideFile : Servicemodel?.additionalFieldsArabic?.userGuideFile))
                               {
                                   await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Nodata, ApplicationResource.OK);
                                   return;
                               }

                               // If lbllink.Text is not a valid absolute address, the Uri
                               // constructor throws and the catch block reports it.
                               await Browser.OpenAsync(new Uri(lbllink.Text));
                               return;
                       }
                       // Reached only by keys that set a title and body; the video and user-guide
                       // cases have already returned.
                       await Navigation.PushModalAsync(new ServiceDetails(contentName, contentValue));
                   }
               }
               catch (Exception ex)
               {
                   // Failures from the alert, browser or navigation calls are reported and
                   // swallowed, so the caller never sees them.
                   CommonUtils.ReportException(ex);
               }
               finally
               {
                   // Runs on every path, including returns and exceptions, passing 800 to
                   // CheckClickable.
                   vm.CheckClickable(800);
               }
           },
    () =>
    {
        // The command's can-execute result is simply the current CommonUtils.IsNavigating value.
        return CommonUtils.IsNavigating;
    });


        /// <summary>
        /// Builds a fixed model for one service level so the command above can show content for it.
        /// </summary>
        private void GetStaticServiceModelForEmsatPrintingService()
        {
            // Any other level leaves Servicemodel and lbllink untouched.
            if (serviceLevel != 7688)
                return;

            // The whole model is replaced rather than merged, so values loaded earlier for this
            // page are dropped; the step strings carry <li> markup that is passed unchanged to
            // ServiceDetails.
            Servicemodel = new SubServiceDetails()
            {
                details = new Details()
                {
                    serviceStepsEnglish = "<li>The customer submits an official request through ELLATEC website<li>Select the Emirates Standard Test Service(EmSAT)<li>Add an option beside Click here to register(Request for Non - current grade 12 students)<li>Attach the required documents(copy of ID)<li>Pay service fees",
                    serviceStepsArabic = "<li>الدخول على الموقع الالكتروني للوزارة<li>www.ministry-portal.example<li>اختيار الخدمات الالكترونية<li>اختيار معرض الخدمات<li>اختيار خدمة اصدار شهادة اختبار الامارات القياسي لغير طلبة الصف الثاني عشر<li>تسجيل الدخول<li>تعبئة كافة البيانات والمتطلبات<li>ارفاق المستندات المطلوبة (صورة الهوية)<li>دفع رسوم الخدمة<li>يتم انجاز الطلب من قبل الموظفين المعنيين<li>انجاز المعاملة وارسالة الكترونيا",
                    serviceRequirementsEnglish = "Submitting an official request of issuing an EmSAT certificate through authorized channels including all required information such as a valid EID Number",
                    serviceRequirementsArabic = "تقديم طلب اصدار شهادة بشكل رسمي عبر القنوات المعتمدة متضمنة جميع البيانات المطلوبة كرقم هوية صحيح وساري المفعول"
                },
                additionalFieldsEnglish = new AdditionalFieldsEnglish()
                {
                    aboutService = "This service provides an EmSAT certificate for non-current Grade 12 students, in order to submit it to the desired entities",
                    requiredDocuments = "Emirate ID",
                    fees = "15 dirhams",
                    serviceTime = "5 working days",
                    serviceChannel = "This service is 100% electronic",
                    audianceUrl = "Individual",
                    videoURL = "https://youtu.be/QUhINKNlbPk",
                    userGuideFile = "https://www.ministry-portal.example/Ar/EServices/ServiceCard/Documents/manuals/Manual%20-Eng-%20ELLATEC%20Smart%20Services.pdf"
                },
                additionalFieldsArabic = new AdditionalFieldsArabic()
                {
                    aboutService = "تعني هذه الخدمة بتقديم طلب اصدار شهادة اختبار الامارات القياسي لغير طلبة الصف الثاني عشر وذلك بغرض تقديمها إما للجهات المراد الالتحاق بها",
                    requiredDocuments = "الهوية الاماراتية",
                    fees = "15 درهم",
                    serviceTime = "5 أيام عمل",
                    serviceChannel = "هذه الخدمة إلكترونية 100٪",
                    audianceUrl = "الافراد",
                    videoURL = "https://youtu.be/QUhINKNlbPk",
                    userGuideFile = "https://www.ministry-portal.example/Ar/EServices/ServiceCard/Documents/manuals/Manual%20-AR%20-%20ELLATEC%20Smart%20Services.pdf"
                },
            };

            // Picks the guide address for the language saved at this moment; the userGuide case
            // opens this label text, not the model field.
            lbllink.Text = (Settings.SavedLanguage == "en" ? Servicemodel?.additionalFieldsEnglish?.userGuideFile : Servicemodel?.additionalFieldsArabic?.userGuideFile);
        }
    }
}
