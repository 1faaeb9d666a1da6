/*
 * Bindable model for a request to reconsider an equivalency decision. Each property sets through
 * SetProperty, and GetUiFromJsonModel seeds the application and certificate ids from an
 * equivalency reconsideration JSON record.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
    public class RequestReconsiderationDecisionUiModel : NotifyPropertyChange
    {
        private string _applicationNumber;

        public string ApplicationNumber
        {
            get => _applicationNumber;
            set => SetProperty(ref _applicationNumber, value);
        }

        private string _obectionReason;

        public string ObectionReason
        {
            get => _obectionReason;
            set => SetProperty(ref _obectionReason, value);
        }

        private string _certificateId;

        public string CertificateId
        {
            get => _certificateId;
            set => SetProperty(ref _certificateId, value);
        }

        private string _objectionType;

        public string ObjectionType
        {
            get => _objectionType;
            set => SetProperty(ref _objectionType, value);
        }

        /// <summary>
        /// Only assigning a new list goes through SetProperty; adding to or removing from the list
        /// itself raises no notification.
        /// </summary>
        private List<AttachmentJsonModel> _attachments;

        public List<AttachmentJsonModel> Attachments
        {
            get => _attachments;
            set => SetProperty(ref _attachments, value);
        }

        /// <summary>
        /// Copies applicationId and certificateId only; ObectionReason, ObjectionType and
        /// Attachments stay null. A null jsonModel gives an object with both ids null rather than
        /// throwing.
        /// </summary>
        public static RequestReconsiderationDecisionUiModel GetUiFromJsonModel(EquivalencyReconsiderationJsonModel jsonModel)
        {
            return new RequestReconsiderationDecisionUiModel
            {
                ApplicationNumber = jsonModel?.applicationId,
                CertificateId = jsonModel?.certificateId
            };
        }
    }
}
