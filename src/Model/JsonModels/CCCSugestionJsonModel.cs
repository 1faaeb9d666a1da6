/*
 * Bindable suggestion form. It holds the sender's identity and contact, a title, beneficiary and
 * scope choices each paired with an Other text, a region, whether the suggestion concerns a
 * service and which one, details and attachments. Each property writes its private field through
 * the inherited SetProperty helper.
 */
using JaldeZo.Helpers;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class CCCSugestionJsonModel : NotifyPropertyChange
    {
        private string _CRMApplicationId;
        public string CRMApplicationId
        {
            get { return _CRMApplicationId; }
            set { SetProperty(ref _CRMApplicationId, value); }
        }
        private string _mobileNumber;
        public string MobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }
        private string _fullName;
        public string FullName
        {
            get { return _fullName; }
            set { SetProperty(ref _fullName, value); }
        }
        private string _emiratesID;
        public string EmiratesID
        {
            get { return _emiratesID; }
            set { SetProperty(ref _emiratesID, value); }
        }
        private string _title;
        public string title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        /// <summary>
        /// The backing field name ends in Id but the property is beneficaryCategory, so anything
        /// that binds or reads the value uses that property name.
        /// </summary>
        private string _beneficaryCategoryId;
        public string beneficaryCategory
        {
            get { return _beneficaryCategoryId; }
            set { SetProperty(ref _beneficaryCategoryId, value); }
        }
        /// <summary>
        /// A free-text companion to beneficaryCategory. Nothing here links the two, so both can be
        /// set, or both empty, at the same time.
        /// </summary>
        private string _beneficaryCategoryOther;
        public string BeneficaryCategoryOther
        {
            get { return _beneficaryCategoryOther; }
            set { SetProperty(ref _beneficaryCategoryOther, value); }
        }

        private string _applicationScope;
        public string applicationScope
        {
            get { return _applicationScope; }
            set { SetProperty(ref _applicationScope, value); }
        }
        private string _applicationScopeOther;
        public string ApplicationScopeOther
        {
            get { return _applicationScopeOther; }
            set { SetProperty(ref _applicationScopeOther, value); }
        }
        /// <summary>
        /// A string id like the others, null until set.
        /// </summary>
        private string _region;
        public string region
        {
            get { return _region; }
            set { SetProperty(ref _region, value); }
        }
        /// <summary>
        /// Defaults to false. servicetId is a separate string and is neither cleared nor required
        /// because of this flag.
        /// </summary>
        private bool _relatedToService;
        public bool relatedToService
        {
            get { return _relatedToService; }
            set { SetProperty(ref _relatedToService, value); }
        }
        private string _servicetId;
        public string servicetId
        {
            get { return _servicetId; }
            set { SetProperty(ref _servicetId, value); }
        }
        private string _details;
        public string details
        {
            get { return _details; }
            set { SetProperty(ref _details, value); }
        }     

        /// <summary>
        /// Null until assigned. CCCAttachment entries added to an existing list do not pass through
        /// SetProperty.
        /// </summary>
        private List<CCCAttachment> _attachments;
        public List<CCCAttachment> attachments
        {
            get { return _attachments; }
            set { SetProperty(ref _attachments, value); }
        }
    }
}
