/*
 * Builds a fixed list of two services with titles taken from ApplicationResource and fixed ids.
 */
using JaldeZo.Resources;
using System;
using System.Collections.Generic;

namespace JaldeZo
{
    public class ServiceInquiryBL
    {
        /// <summary>
        /// A new list is assigned on each GetAllServices call, so a list returned earlier is not
        /// changed by later calls.
        /// </summary>
        List<ServiceInquiryModel> serviceList;

        public List<ServiceInquiryModel> GetAllServices()
        {
            try
            {

                serviceList = new List<ServiceInquiryModel>();
                serviceList.Add(new ServiceInquiryModel() { nameAr = ApplicationResource.Att_Service_Title, nameEn = ApplicationResource.Att_Service_Title, id = 10 });

                serviceList.Add(new ServiceInquiryModel() { nameAr = ApplicationResource.Edu_Service_Title, nameEn = ApplicationResource.Edu_Service_Title, id = 9 });


                return serviceList;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
