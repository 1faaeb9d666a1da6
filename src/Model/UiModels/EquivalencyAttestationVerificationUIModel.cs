/*
 * Maps equivalency attestation verification JSON records into bindable UI objects.
 * GetUiFromJsonList passes each JSON item through GetUiFromJsonModel in order. Every property sets
 * its value through SetProperty, so bound views can react when a value is set later.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
    public class EquivalencyAttestationVerificationUIModel : NotifyPropertyChange
    {
        private string _documentNumber;

        public string DocumentNumber
        {
            get => _documentNumber;
            set => SetProperty(ref _documentNumber, value);
        }

        private string _verificationNumber;

        public string VerificationNumber
        {
            get => _verificationNumber;
            set => SetProperty(ref _verificationNumber, value);
        }

        private string _status;

        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        private string _gender;

        public string Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        /// <summary>
        /// Copies only documentNo and verificationNo; Status and Gender stay null until something
        /// assigns them. A null jsonModel throws NullReferenceException.
        /// </summary>
        public static EquivalencyAttestationVerificationUIModel GetUiFromJsonModel(EquivalencyAttestationVerificationJsonModel jsonModel)
        {
            return new EquivalencyAttestationVerificationUIModel
            {
                DocumentNumber = jsonModel.documentNo,
                VerificationNumber = jsonModel.verificationNo
            };
        }

        /// <summary>
        /// Output keeps input order, with one UI item per JSON item; a null list throws at the
        /// foreach, and an empty list gives an empty list.
        /// </summary>
        public static List<EquivalencyAttestationVerificationUIModel> GetUiFromJsonList(List<EquivalencyAttestationVerificationJsonModel> jsonList)
        {
            List<EquivalencyAttestationVerificationUIModel> uiList = new List<EquivalencyAttestationVerificationUIModel>();
            foreach (EquivalencyAttestationVerificationJsonModel jsonModel in jsonList)
            {
                uiList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiList;
        }
    }
}
