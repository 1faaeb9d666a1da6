/*
 * Holds private state for a partial view model that derives from newBaseViewModel: boolean flags,
 * integer counters set to zero, a lookups model, two selected lookup items, and two private
 * auto-properties for a service id and an application status. No methods are declared here, so
 * these fields carry no logic of their own and impose no call order.
 */
using Prism;
using Prism.Commands;
using Prism.Navigation;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;

namespace JaldeZo.ViewModels {
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel {
        #region Construction
        /// <summary>
        /// Boolean fields without an initializer start as false, so every flag here is off until
        /// something assigns it.
        /// </summary>
        private bool _IsSchoolNameVisible;

        private bool _IsAnyDisability;

        private bool _IsNationalServiceIdVisible;
        private int firstNati = 0;
        /// <summary>
        /// Reference-typed fields start as null, so code reading the lookups model or a selected
        /// lookup item must allow for null until one is assigned.
        /// </summary>
        private EnrollSInPublicHEILookupsJsonModel _EnrollPublicHEILookups;

        private LookupsUiModel selectedNationality;
        private LookupsUiModel selectedGender;
        /// <summary>
        /// The explicit zero matches the default value of an int field, so removing the initializer
        /// would not change the starting value.
        /// </summary>
        private int firstNav = 0;
        private int firstPassPlacenav = 0;
        private int firstEmiratNav = 0;
        private bool _IsViewMode;
        private bool _HideSubmit;

        #region Validation
        private bool _CheckValidation;
        #endregion


        #endregion
        
        /// <summary>
        /// Each of these counters starts at zero; nothing in this declaration limits their range or
        /// resets them.
        /// </summary>
        private int firstNavArea=0;
        private int firstSTNav=0;
        private int firstSJ=0;
        private int firstSC=0;
        private int firstSSC=0;
        private int firstST=0;
        private int firstDSC=0;
        private int firstADVETP = 0;
        private int firstUAEUFaculties2Nav = 0;
        private int firstUAEF3 = 0;
        private int firstUAEM1 = 0;
        private int firstUAEM2 = 0;
        private int firstUAEM3 = 0;
        private int firstHCTD1 = 0;
        private int firstHCTD2 = 0;
        private int firstHCTD3 = 0;
        private int firstHCTM1 = 0;
        private int firstHCTM2 = 0;
        private int firstHCTM3 = 0;
        private int firstZUF2 = 0;
        private int firstZUP = 0;
        private int firstZUP2 = 0;

        // VISIBILITY Start //
        private bool _IsUAEUniversityP2;

        /// <summary>
        /// This second group of flags mirrors the earlier flag and counter names with a P2 suffix
        /// and, like the others, starts false.
        /// </summary>
        private bool _IsHigherCTVisibleP2;

        private bool _IsZayedUniversityVisibleP2;

        private bool _IsMBZUniversityVisibleP2;

        private bool _IsSorbonneUniversityVisibleP2;

        private bool _IsRITVisibleP2;

        private bool _IsAURAKVisibleP2;

        private bool _IsKUSTVisibleP2;

        private bool _IsADVETIVisibleP2;

        private bool _IsADPOLYVisibleP2;

        private bool _IsABROADVisibleP2;
        /// <summary>
        /// SecondPre and thirdPre are plain int fields and start at zero, as the counters beside
        /// them do.
        /// </summary>
        private int SecondPre = 0;
        private int firstADVETPP2 = 0;
        private int firstUAEM1P2 = 0;
        private int firstHCTD1P2 = 0;
        private int firstHCTM1P2 = 0;
        private int firstHCTM2P2 = 0;
        private int firstHCTM3P2 = 0;
        private int firstZUF2P2 = 0;
        private int firstZUPP2 = 0;
        private int firstZUP2P2 = 0;
        // VISIBILITY End //

        // VISIBILITY Start //
        private bool _IsUAEUniversityP3;

        /// <summary>
        /// The P3 group repeats the P2 layout: boolean flags that start false and integer counters
        /// that start at zero.
        /// </summary>
        private bool _IsHigherCTVisibleP3;

        private bool _IsZayedUniversityVisibleP3;

        private bool _IsMBZUniversityVisibleP3;

        private bool _IsSorbonneUniversityVisibleP3;

        private bool _IsRITVisibleP3;

        private bool _IsAURAKVisibleP3;

        private bool _IsKUSTVisibleP3;

        private bool _IsADVETIVisibleP3;

        private bool _IsADPOLYVisibleP3;

        private bool _IsABROADVisibleP3;
        private int thirdPre = 0;
        private int firstADVETPP3 = 0;
        private int firstUAEUFaculties2NavP3 = 0;
        private int firstUAEF3P3 = 0;
        private int firstUAEM1P3 = 0;
        private int firstUAEM2P3 = 0;
        private int firstUAEM3P3 = 0;
        private int firstHCTD1P3 = 0;
        private int firstHCTD2P3 = 0;
        private int firstHCTD3P3 = 0;
        private int firstHCTM1P3 = 0;
        private int firstHCTM2P3 = 0;
        private int firstHCTM3P3 = 0;
        private int firstZUF2P3 = 0;
        private int firstZUPP3 = 0;
        private int firstZUP2P3 = 0;
        // VISIBILITY End //

        private string ServiceId { get; set; }

        /// <summary>
        /// Until assigned, ApplicationStatus holds the ServiceStatusEnum value whose underlying
        /// number is zero, whether or not a named member has that value.
        /// </summary>
        private ServiceStatusEnum ApplicationStatus { get; set; }
    }
}
