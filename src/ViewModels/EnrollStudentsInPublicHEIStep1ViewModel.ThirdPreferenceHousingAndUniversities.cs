/*
 * Backs the third-preference part of an enrollment form for several institutions. Each list
 * property raises a change notification when it is replaced. Each selection property copies the
 * chosen item's id into the shared EnrollStudentsIPHEIModel. Picking an AURAK major, a UAEU
 * faculty, an HCT college or an HCT division also starts an asynchronous controller lookup on the
 * main thread, and its results replace a dependent list. UAEU faculties and HCT divisions are
 * ranked choices: each choice marks its item through is_selected and rebuilds the next picker's
 * options from the unmarked items, so choices must be made in order, first to third. A null
 * assigned to any selection property is ignored.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
  public partial class EnrollStudentsInPublicHEIStep1ViewModel:newBaseViewModel
  {
   
    #region RIT
    /// <summary>
    /// A null value returns at once, so the previous selection and
    /// EnrollStudentsIPHEIModel.RITCampus both stay as they were. The model is written only when
    /// the chosen item has a non-null id.
    /// </summary>
    public LookupsUiModel SelectRitCampusesP3
    {
      get => _SelectRitCampusesP3;
      set
      {
        if (value == null)
          return;
        _SelectRitCampusesP3 = value;
        NotifyPropertyChanged("SelectRitCampusesP3");
        if (_SelectRitCampusesP3?.id != null)
        {
          EnrollStudentsIPHEIModel.RITCampus = _SelectRitCampusesP3?.id;
        }
      }
    }
    /// <summary>
    /// Bound pickers only see a change when the whole collection is replaced, because only this
    /// setter raises the notification.
    /// </summary>
    public ObservableCollection<LookupsUiModel> RitProgramsListP3
    {
      get => _RitProgramsListP3;
      set
      {
        _RitProgramsListP3 = value;
        NotifyPropertyChanged("RitProgramsListP3");
      }
    }
    /// <summary>
    /// The chosen id goes to EnrollStudentsIPHEIModel.RITProgram. Unlike the AURAK major, this
    /// choice starts no further lookup.
    /// </summary>
    public LookupsUiModel SelectRitProgramsP3
    {
      get => _SelectRitProgramsP3;
      set
      {
        if (value == null)
          return;
        _SelectRitProgramsP3 = value;
        NotifyPropertyChanged("SelectRitProgramsP3");
        if (_SelectRitProgramsP3?.id != null)
        {
          EnrollStudentsIPHEIModel.RITProgram = _SelectRitProgramsP3?.id;
        }
      }
    }
    #endregion

    #region AURAK

    /// <summary>
    /// A replaceable options list, following the same notification rule as the other list
    /// properties.
    /// </summary>
    public ObservableCollection<LookupsUiModel> AurakCampusesListP3
    {
      get => _AurakCampusesListP3;
      set
      {
        _AurakCampusesListP3 = value;
        NotifyPropertyChanged("AurakCampusesListP3");
      }
    }
    /// <summary>
    /// Same guard as the RIT campus: null is ignored, and only an item with an id reaches
    /// EnrollStudentsIPHEIModel.AURAKCampus.
    /// </summary>
    public LookupsUiModel SelectAurakCampusesP3
    {
      get => _SelectAurakCampusesP3;
      set
      {
        if (value == null)
          return;
        _SelectAurakCampusesP3 = value;
        NotifyPropertyChanged("SelectAurakCampusesP3");
        if (_SelectAurakCampusesP3?.id != null)
        {
          EnrollStudentsIPHEIModel.AURAKCampus = _SelectAurakCampusesP3?.id;
        }
      }
    }
    /// <summary>
    /// Options for SelectAurakMajorsP3, whose choice drives the AURAK program lookup.
    /// </summary>
    public ObservableCollection<LookupsUiModel> AurakMajorsListP3
    {
      get => _AurakMajorsListP3;
      set
      {
        _AurakMajorsListP3 = value;
        NotifyPropertyChanged("AurakMajorsListP3");
      }
    }
    /// <summary>
    /// Besides storing AURAKMajor, choosing a major refreshes AurakProgramListP3 with that major's
    /// programs.
    /// </summary>
    public LookupsUiModel SelectAurakMajorsP3
    {
      get => _SelectAurakMajorsP3;
      set
      {
        if (value == null)
          return;
        _SelectAurakMajorsP3 = value;
        NotifyPropertyChanged("SelectAurakMajorsP3");
        if (_SelectAurakMajorsP3?.id != null)
        {
          EnrollStudentsIPHEIModel.AURAKMajor = _SelectAurakMajorsP3?.id;

          // The model value was just copied from a non-null id, so this check passes whenever it
          // is reached.
          if (EnrollStudentsIPHEIModel.AURAKMajor != null)
          {
            // The lambda is queued on the UI thread and awaited there. The setter therefore
            // returns before the programs arrive, and SelectAurakProgramP3 keeps any earlier
            // choice until the user picks again.
            Device.BeginInvokeOnMainThread(async () =>
            {
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetAURAKPrograms(EnrollStudentsIPHEIModel.AURAKMajor);
              // An empty response leaves the previous program list in place instead of clearing
              // it. For example, switching to a major whose lookup returns zero items still shows
              // the last non-empty list.
              if (responseURLsList.list.Count > 0)
              {
                AurakProgramListP3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
          

        }
        
        
      }
    }
    /// <summary>
    /// Holds LookUpData items, unlike the LookupsUiModel lists above, to match
    /// SelectAurakProgramP3. It is refilled only by the major lookup.
    /// </summary>
    public ObservableCollection<LookUpData> AurakProgramListP3
    {
      get => _AurakProgramListP3;
      set
      {
        _AurakProgramListP3 = value;
        NotifyPropertyChanged("AurakProgramListP3");
      }
    }
    /// <summary>
    /// Stores the program id in EnrollStudentsIPHEIModel.AURAKProgram. This is the end of the AURAK
    /// chain, so nothing further is loaded.
    /// </summary>
    public LookUpData SelectAurakProgramP3
    {
      get => _SelectAurakProgramP3;
      set
      {
        if (value == null)
          return;
        _SelectAurakProgramP3 = value;
        NotifyPropertyChanged("SelectAurakProgramP3");
        if (_SelectAurakProgramP3?.id != null)
        {
          EnrollStudentsIPHEIModel.AURAKProgram = _SelectAurakProgramP3?.id;
        }
      }
    }
    #endregion

    #region Accommodition
    /// <summary>
    /// One options list is shared by the five NeedHouse pickers below. Each picker writes its own
    /// model field, so the same list can hold a different answer for each institution.
    /// </summary>
    public ObservableCollection<LookupsUiModel> HousingsListP3
    {
      get => _HousingsListP3;
      set
      {
        _HousingsListP3 = value;
        NotifyPropertyChanged("HousingsListP3");
      }
    }
   
    /// <summary>
    /// Follows the shared NeedHouse pattern: null is ignored, and the id is copied to
    /// UAEUNeedHouse.
    /// </summary>
    public LookupsUiModel SelectUAEUNeedHouseP3
    {
      get => _SelectUAEUNeedHouseP3;
      set
      {
        if (value == null)
          return;
        _SelectUAEUNeedHouseP3 = value;
        NotifyPropertyChanged("SelectUAEUNeedHouseP3");
        if (_SelectUAEUNeedHouseP3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUNeedHouse = _SelectUAEUNeedHouseP3?.id;
        }
      }
    }
    /// <summary>
    /// Writes KUNeedHouse, using the same null and id guards.
    /// </summary>
    public LookupsUiModel SelectKUNeedHouseP3
    {
      get => _SelectKUNeedHouseP3;
      set
      {
        if (value == null)
          return;
        _SelectKUNeedHouseP3 = value;
        NotifyPropertyChanged("SelectKUNeedHouseP3");
        if (_SelectKUNeedHouseP3?.id != null)
        {
          EnrollStudentsIPHEIModel.KUNeedHouse = _SelectKUNeedHouseP3?.id;
        }
      }
    }
    /// <summary>
    /// Writes SUNeedHouse, using the same null and id guards.
    /// </summary>
    public LookupsUiModel SelectSUNeedHouseP3
    {
      get => _SelectSUNeedHouseP3;
      set
      {
        if (value == null)
          return;
        _SelectSUNeedHouseP3 = value;
        NotifyPropertyChanged("SelectSUNeedHouseP3");
        if (_SelectSUNeedHouseP3?.id != null)
        {
          EnrollStudentsIPHEIModel.SUNeedHouse = _SelectSUNeedHouseP3?.id;
        }
      }
    }
    /// <summary>
    /// Writes RITNeedHouse, using the same null and id guards.
    /// </summary>
    public LookupsUiModel SelectRITNeedHouseP3
    {
      get => _SelectRITNeedHouseP3;
      set
      {
        if (value == null)
          return;
        _SelectRITNeedHouseP3 = value;
        NotifyPropertyChanged("SelectRITNeedHouseP3");
        if (_SelectRITNeedHouseP3?.id != null)
        {
          EnrollStudentsIPHEIModel.RITNeedHouse = _SelectRITNeedHouseP3?.id;
        }
      }
    }
    /// <summary>
    /// Writes AURAKNeedHouse, using the same null and id guards.
    /// </summary>
    public LookupsUiModel SelectAURAKNeedHouseP3
    {
      get => _SelectAURAKNeedHouseP3;
      set
      {
        if (value == null)
          return;
        _SelectAURAKNeedHouseP3 = value;
        NotifyPropertyChanged("SelectAURAKNeedHouseP3");
        if (_SelectAURAKNeedHouseP3?.id != null)
        {
          EnrollStudentsIPHEIModel.AURAKNeedHouse = _SelectAURAKNeedHouseP3?.id;
        }
      }
    }
    #endregion

    #region Transportation
    /// <summary>
    /// One options list is shared by the three NeedTransport pickers, each writing its own model
    /// field.
    /// </summary>
    public ObservableCollection<LookupsUiModel> TransportationsListP3
    {
      get => _TransportationsListP3;
      set
      {
        _TransportationsListP3 = value;
        NotifyPropertyChanged("TransportationsListP3");
      }
    }
    /// <summary>
    /// Writes KUNeedTransport; a null value or an id-less item leaves it unchanged.
    /// </summary>
    public LookupsUiModel SelectKUNeedTransportP3
    {
      get => _SelectKUNeedTransportP3;
      set
      {
        if (value == null)
          return;
        _SelectKUNeedTransportP3 = value;
        NotifyPropertyChanged("SelectKUNeedTransportP3");
        if (_SelectKUNeedTransportP3?.id != null)
        {
          EnrollStudentsIPHEIModel.KUNeedTransport = _SelectKUNeedTransportP3?.id;
        }
      }
    }
    /// <summary>
    /// Writes RITNeedTransport, using the same guards.
    /// </summary>
    public LookupsUiModel SelectRITNeedTransportP3
    {
      get => _SelectRITNeedTransportP3;
      set
      {
        if (value == null)
          return;
        _SelectRITNeedTransportP3 = value;
        NotifyPropertyChanged("SelectRITNeedTransportP3");
        if (_SelectRITNeedTransportP3?.id != null)
        {
          EnrollStudentsIPHEIModel.RITNeedTransport = _SelectRITNeedTransportP3?.id;
        }
      }
    }
    /// <summary>
    /// Writes AURAKNeedTransport, using the same guards.
    /// </summary>
    public LookupsUiModel SelectAURAKNeedTransportP3
    {
      get => _SelectAURAKNeedTransportP3;
      set
      {
        if (value == null)
          return;
        _SelectAURAKNeedTransportP3 = value;
        NotifyPropertyChanged("SelectAURAKNeedTransportP3");
        if (_SelectAURAKNeedTransportP3?.id != null)
        {
          EnrollStudentsIPHEIModel.AURAKNeedTransport = _SelectAURAKNeedTransportP3?.id;
        }
      }
    }
    #endregion

    #region UAEU faculties and majors
    /// <summary>
    /// The master UAEU faculty list. Its items carry is_selected marks: 0 means free, 1 means first
    /// choice, 2 means second choice. The loops below assign is_selected through foreach, so
    /// LookUpData must be a reference type. The derived lists therefore share these same item
    /// objects, and a mark set through one list shows in all of them.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUFacultiesListP3
    {
      get => _UAEUFacultiesListP3;
      set
      {
        _UAEUFacultiesListP3 = value;
        NotifyPropertyChanged("UAEUFacultiesListP3");
      }
    }
    /// <summary>
    /// None of the selection setters here rebuild this list. Only UAEUFacultiesList2P3 and
    /// UAEUFacultiesList3P3 are derived from the marks.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUFacultiesList1P3
    {
      get => _UAEUFacultiesList1P3;
      set
      {
        _UAEUFacultiesList1P3 = value;
        NotifyPropertyChanged("UAEUFacultiesList1P3");
      }
    }
    /// <summary>
    /// Options for the second choice: the master list minus the first choice, rebuilt each time the
    /// first choice changes.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUFacultiesList2P3
    {
      get => _UAEUFacultiesList2P3;
      set
      {
        _UAEUFacultiesList2P3 = value;
        NotifyPropertyChanged("UAEUFacultiesList2P3");
      }
    }
    /// <summary>
    /// Options for the third choice: the second-choice list minus the second choice.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUFacultiesList3P3
    {
      get => _UAEUFacultiesList3P3;
      set
      {
        _UAEUFacultiesList3P3 = value;
        NotifyPropertyChanged("UAEUFacultiesList3P3");
      }
    }
    /// <summary>
    /// The first ranked faculty. It stores UAEUChoice1, re-marks the master list, rebuilds the
    /// second-choice options and loads this faculty's majors into UAEUMajorsListP3.
    /// </summary>
    public LookUpData SelectUAEUFaculties1P3
    {
      get => _SelectUAEUFaculties1P3;
      set
      {
        if (value == null)
          return;
        _SelectUAEUFaculties1P3 = value;
        NotifyPropertyChanged("SelectUAEUFaculties1P3");
        if (_SelectUAEUFaculties1P3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUChoice1 = _SelectUAEUFaculties1P3.id;
          
          // Clears both marks 1 and 2. Changing the first choice therefore also frees the item
          // marked as the second choice, so the rebuilt list below holds every faculty except the
          // new first choice.
          foreach (var t in UAEUFacultiesListP3)
          {
            if (t.is_selected == 1|| t.is_selected == 2)
            {
              t.is_selected = 0;
            }
          }

          // Every item whose id equals the choice gets mark 1. Because ids are compared, two items
          // sharing an id would both be marked and both dropped from the next list.
          foreach (var t in UAEUFacultiesListP3)
          {
            if (t.id == _SelectUAEUFaculties1P3.id)
            {
              t.is_selected = 1;
            }
          }
          // Example: a master list A, B, C, D with B chosen gives B mark 1, and the second-choice
          // options become A, C, D.
          var unselectedList = UAEUFacultiesListP3.Where(t => t.is_selected == 0).ToList();
          UAEUFacultiesList2P3 = new ObservableCollection<LookUpData>(unselectedList);

          if (EnrollStudentsIPHEIModel.UAEUChoice1 != null)
          {
            // The majors fetch runs asynchronously after the setter returns. An empty result keeps
            // the previous UAEUMajorsListP3.
            Device.BeginInvokeOnMainThread(async () =>
            {
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice1);
              if (responseURLsList.list.Count > 0)
              {
                UAEUMajorsListP3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
        }
      }
    }
    /// <summary>
    /// The second ranked faculty. It marks its item 2 and derives the third-choice options from the
    /// second-choice list.
    /// </summary>
    public LookUpData SelectUAEUFaculties2P3
    {
      get => _SelectUAEUFaculties2P3;
      set
      {

        if (value == null)
          return;
        _SelectUAEUFaculties2P3 = value;
        NotifyPropertyChanged("SelectUAEUFaculties2P3");
        if (_SelectUAEUFaculties2P3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUChoice2 = _SelectUAEUFaculties2P3.id;
        
          // Clears only mark 2, and only within the second-choice list. The first choice keeps its
          // mark 1; it is not in this list anyway.
          foreach (var t in UAEUFacultiesList2P3)
          {
            if (t.is_selected == 2)
            {
              t.is_selected = 0;
            }
          }

          // Continuing the example, picking C from A, C, D sets C to 2, and the third-choice
          // options become A, D.
          foreach (var t in UAEUFacultiesList2P3)
          {
            if (t.id == _SelectUAEUFaculties2P3.id)
            {
              t.is_selected = 2;
            }
          }
          var unselectedList = UAEUFacultiesList2P3.Where(t => t.is_selected == 0).ToList();
          UAEUFacultiesList3P3 = new ObservableCollection<LookUpData>(unselectedList);
          if (EnrollStudentsIPHEIModel.UAEUChoice2 != null)
          {

            // The majors land in UAEUMajorsList1P3. The major list suffixes run one behind the
            // choice numbers: choice 1 fills UAEUMajorsListP3, choice 2 fills List1P3, and choice
            // 3 fills List2P3.
            Device.BeginInvokeOnMainThread(async () =>
            {
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice2);
              if (responseURLsList.list.Count > 0)
              {
                UAEUMajorsList1P3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
          
        }
        else
        {
          // Reached only for a non-null item with a null id. That item is kept as the selection,
          // but UAEUChoice2 and the derived lists stay as they were; only this counter changes.
          firstUAEUFaculties2NavP3++;
        }
      }
    }
    /// <summary>
    /// The last ranked faculty. It sets no mark and derives no further list; it only stores
    /// UAEUChoice3 and loads its majors into UAEUMajorsList2P3.
    /// </summary>
    public LookUpData SelectUAEUFaculties3P3
    {
      get => _SelectUAEUFaculties3P3;
      set
      {

        if (value == null)
          return;
        _SelectUAEUFaculties3P3 = value;
        NotifyPropertyChanged("SelectUAEUFaculties3P3");
        if (_SelectUAEUFaculties3P3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUChoice3 = _SelectUAEUFaculties3P3.id;
          if (EnrollStudentsIPHEIModel.UAEUChoice3 != null)
          {

            Device.BeginInvokeOnMainThread(async () =>
            {
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetUAEUMajors(EnrollStudentsIPHEIModel.UAEUChoice3);
              if (responseURLsList.list.Count > 0)
              {
                UAEUMajorsList2P3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
          
        }
        else
        {
          // An item without an id is still stored as the selection, but here it only increments
          // this counter and leaves UAEUChoice3 unchanged.
          firstUAEF3P3++;
        }
      }
    }
    /// <summary>
    /// Majors for the first faculty, filled by the SelectUAEUFaculties1P3 lookup.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUMajorsListP3
    {
      get => _UAEUMajorsListP3;
      set
      {
        _UAEUMajorsListP3 = value;
        NotifyPropertyChanged("UAEUMajorsListP3");
      }
    }
    /// <summary>
    /// Majors for the second faculty, filled by the SelectUAEUFaculties2P3 lookup.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUMajorsList1P3
    {
      get => _UAEUMajorsList1P3;
      set
      {
        _UAEUMajorsList1P3 = value;
        NotifyPropertyChanged("UAEUMajorsList1P3");
      }
    }
    /// <summary>
    /// Majors for the third faculty, filled by the SelectUAEUFaculties3P3 lookup.
    /// </summary>
    public ObservableCollection<LookUpData> UAEUMajorsList2P3
    {
      get => _UAEUMajorsList2P3;
      set
      {
        _UAEUMajorsList2P3 = value;
        NotifyPropertyChanged("UAEUMajorsList2P3");
      }
    }
    /// <summary>
    /// The major pickers only store an id, into UAEUProgram1, 2 or 3. They set no marks, so the
    /// same major can be picked under more than one faculty.
    /// </summary>
    public LookUpData SelectUAEUMajors1P3
    {
      get => _SelectUAEUMajors1P3;
      set
      {

        if (value == null)
          return;
        _SelectUAEUMajors1P3 = value;
        NotifyPropertyChanged("SelectUAEUMajors1P3");
        if (_SelectUAEUMajors1P3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUProgram1 = _SelectUAEUMajors1P3.id;

        }
        else
        {
          // An id-less item is kept as the selection but only increments this counter;
          // UAEUProgram1 is left as it was.
          firstUAEM1P3++;
        }
      }
    }

    /// <summary>
    /// Stores UAEUProgram2 when the item has an id; otherwise only firstUAEM2P3 is incremented.
    /// </summary>
    public LookUpData SelectUAEUMajors2P3
    {
      get => _SelectUAEUMajors2P3;
      set
      {

        if (value == null)
          return;
        _SelectUAEUMajors2P3 = value;
        NotifyPropertyChanged("SelectUAEUMajors2P3");
        if (_SelectUAEUMajors2P3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUProgram2 = _SelectUAEUMajors2P3.id;
        }
        else
        {
          firstUAEM2P3++;
        }
      }
    }
    /// <summary>
    /// Stores UAEUProgram3 when the item has an id; otherwise only firstUAEM3P3 is incremented.
    /// </summary>
    public LookUpData SelectUAEUMajors3P3
    {
      get => _SelectUAEUMajors3P3;
      set
      {

        if (value == null)
          return;
        _SelectUAEUMajors3P3 = value;
        NotifyPropertyChanged("SelectUAEUMajors3P3");
        if (_SelectUAEUMajors3P3?.id != null)
        {
          EnrollStudentsIPHEIModel.UAEUProgram3 = _SelectUAEUMajors3P3.id;
        }
        else
        {
          firstUAEM3P3++;
        }
      }
    }
    #endregion

    #region HCT colleges, divisions and majors
    /// <summary>
    /// Options for the single HCT college choice, which all three division lookups depend on.
    /// </summary>
    public ObservableCollection<LookUpData> HCTCollegeListP3
    {
      get => _HCTCollegeListP3;
      set
      {
        _HCTCollegeListP3 = value;
        NotifyPropertyChanged("HCTCollegeListP3");
      }
    }
    /// <summary>
    /// Choosing a college loads its divisions into HCTDivisionListP3, the master list for the
    /// ranked division pickers. Division choices and marks already made are not reset here.
    /// </summary>
    public LookUpData SelectHCTCollegeP3
    {
      get => _SelectHCTCollegeP3;
      set
      {
        if (value == null)
          return;
        _SelectHCTCollegeP3 = value;
        NotifyPropertyChanged("SelectHCTCollegeP3");
        if (_SelectHCTCollegeP3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTCollege = _SelectHCTCollegeP3.id;
          if (EnrollStudentsIPHEIModel.HCTCollege != null)
          {
            Device.BeginInvokeOnMainThread(async () =>
            {
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetHCTStreams(EnrollStudentsIPHEIModel.HCTCollege);
              // An empty response keeps the previous division list. A new college with no
              // divisions therefore still shows the earlier college's divisions.
              if (responseURLsList.list.Count > 0)
              {
                HCTDivisionListP3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
             });
          }
          

        }
      }
    }
    /// <summary>
    /// The master HCT division list. It uses the same 0, 1 and 2 is_selected marking as the UAEU
    /// faculties, on shared item objects.
    /// </summary>
    public ObservableCollection<LookUpData> HCTDivisionListP3
    {
      get => _HCTDivisionListP3;
      set
      {
        _HCTDivisionListP3 = value;
        NotifyPropertyChanged("HCTDivisionListP3");
      }
    }
    /// <summary>
    /// Options for the second division: the master list minus the first division.
    /// </summary>
    public ObservableCollection<LookUpData> HCTDivisionList1P3
    {
      get => _HCTDivisionList1P3;
      set
      {
        _HCTDivisionList1P3 = value;
        NotifyPropertyChanged("HCTDivisionList1P3");
      }
    }
    /// <summary>
    /// Options for the third division: the second-division list minus the second division.
    /// </summary>
    public ObservableCollection<LookUpData> HCTDivisionList2P3
    {
      get => _HCTDivisionList2P3;
      set
      {
        _HCTDivisionList2P3 = value;
        NotifyPropertyChanged("HCTDivisionList2P3");
      }
    }
    /// <summary>
    /// The first ranked division. It mirrors the first UAEU faculty: it stores HCTDivision1,
    /// re-marks the master list, derives HCTDivisionList1P3 and loads programs.
    /// </summary>
    public LookUpData SelectHCTDivision1P3
    {
      get => _SelectHCTDivision1P3;
      set
      {
        if (value == null)
          return;
        _SelectHCTDivision1P3 = value;
        NotifyPropertyChanged("SelectHCTDivision1P3");
        if (_SelectHCTDivision1P3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTDivision1 = _SelectHCTDivision1P3.id;
          
          // Clearing both marks means a new first division also frees the previous second division
          // before the second-division options are rebuilt.
          foreach (var t in HCTDivisionListP3)
          {
            if (t.is_selected == 1|| t.is_selected == 2)
            {
              t.is_selected = 0;
            }
          }

          foreach (var t in HCTDivisionListP3)
          {
            if (t.id == _SelectHCTDivision1P3.id)
            {
              t.is_selected = 1;
            }
          }
          var unselectedList = HCTDivisionListP3.Where(t => t.is_selected == 0).ToList();
          HCTDivisionList1P3 = new ObservableCollection<LookUpData>(unselectedList);
          if (EnrollStudentsIPHEIModel.HCTDivision1 != null)
          {
            Device.BeginInvokeOnMainThread(async () =>
            {
              // Programs are looked up by the stored HCTCollege and this division together. A
              // division picked before any college sends whatever HCTCollege holds at that moment.
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege,
                      EnrollStudentsIPHEIModel.HCTDivision1);
              if (responseURLsList.list.Count > 0)
              {
                HCTMajorListP3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
          
        }
        else
        {
          firstHCTD1P3++;
        }
      }
    }

    /// <summary>
    /// The second ranked division. It marks its item 2 and derives the third-division options.
    /// </summary>
    public LookUpData SelectHCTDivision2P3
    {
      get => _SelectHCTDivision2P3;
      set
      {
        if (value == null)
          return;
        _SelectHCTDivision2P3 = value;
        NotifyPropertyChanged("SelectHCTDivision2P3");
        if (_SelectHCTDivision2P3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTDivision2 = _SelectHCTDivision2P3.id;
        
          // Only mark 2 is cleared, within the second-division list, so the first division keeps
          // mark 1.
          foreach (var t in HCTDivisionList1P3)
          {
            if (t.is_selected == 2)
            {
              t.is_selected = 0;
            }
          }

          foreach (var t in HCTDivisionList1P3)
          {
            if (t.id == _SelectHCTDivision2P3.id)
            {
              t.is_selected = 2;
            }
          }
          var unselectedList = HCTDivisionList1P3.Where(t => t.is_selected == 0).ToList();
          HCTDivisionList2P3 = new ObservableCollection<LookUpData>(unselectedList);
          if (EnrollStudentsIPHEIModel.HCTDivision2 != null)
          {
            Device.BeginInvokeOnMainThread(async () =>
            {
              // The programs for the second division go to HCTMajorList1P3, again one suffix
              // behind the choice number.
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege,
                      EnrollStudentsIPHEIModel.HCTDivision2);
              if (responseURLsList.list.Count > 0)
              {
                HCTMajorList1P3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
          

        }
        else
        {
          firstHCTD2P3++;
        }
      }
    }

    /// <summary>
    /// The third ranked division. It sets no mark and derives no list; it only loads programs into
    /// HCTMajorList2P3.
    /// </summary>
    public LookUpData SelectHCTDivision3P3
    {
      get => _SelectHCTDivision3P3;
      set
      {
        if (value == null)
          return;
        _SelectHCTDivision3P3 = value;
        NotifyPropertyChanged("SelectHCTDivision3P3");
        if (_SelectHCTDivision3P3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTDivision3 = _SelectHCTDivision3P3.id;
          if (EnrollStudentsIPHEIModel.HCTDivision3 != null)
          {
            Device.BeginInvokeOnMainThread(async () =>
            {
              var responseURLsList =
                  await EnrollStudentsInPublicHEIController.GetHCTPrograms(EnrollStudentsIPHEIModel.HCTCollege,
                      EnrollStudentsIPHEIModel.HCTDivision3);
              if (responseURLsList.list.Count > 0)
              {
                HCTMajorList2P3 = new ObservableCollection<LookUpData>(responseURLsList.list);
              }
            });
          }
          
        }
        else
        {
          firstHCTD3P3++;
        }
      }
    }
    /// <summary>
    /// Programs for the first division, replaced by each successful lookup from
    /// SelectHCTDivision1P3.
    /// </summary>
    public ObservableCollection<LookUpData> HCTMajorListP3
    {
      get => _HCTMajorListP3;
      set
      {
        _HCTMajorListP3 = value;
        NotifyPropertyChanged("HCTMajorListP3");
      }
    }
    /// <summary>
    /// Programs for the second division, filled by the SelectHCTDivision2P3 lookup.
    /// </summary>
    public ObservableCollection<LookUpData> HCTMajorList1P3
    {
      get => _HCTMajorList1P3;
      set
      {
        _HCTMajorList1P3 = value;
        NotifyPropertyChanged("HCTMajorList1P3");
      }
    }
    /// <summary>
    /// Programs for the third division, filled by the SelectHCTDivision3P3 lookup.
    /// </summary>
    public ObservableCollection<LookUpData> HCTMajorList2P3
    {
      get => _HCTMajorList2P3;
      set
      {
        _HCTMajorList2P3 = value;
        NotifyPropertyChanged("HCTMajorList2P3");
      }
    }

    /// <summary>
    /// The HCT major pickers store the id into HCTMajor1, 2 or 3. An item without an id only
    /// increments its counter.
    /// </summary>
    public LookUpData SelectHCTMajor1P3
    {
      get => _SelectHCTMajor1P3;
      set
      {
        if (value == null)
          return;
        _SelectHCTMajor1P3 = value;
        NotifyPropertyChanged("SelectHCTMajor1P3");
        if (_SelectHCTMajor1P3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTMajor1 = _SelectHCTMajor1P3.id;
        }
        else
        {
          firstHCTM1P3++;
        }
      }
    }
    /// <summary>
    /// Stores HCTMajor2, using the same guards and counter fallback.
    /// </summary>
    public LookUpData SelectHCTMajor2P3
    {
      get => _SelectHCTMajor2P3;
      set
      {
        if (value == null)
          return;
        _SelectHCTMajor2P3 = value;
        NotifyPropertyChanged("SelectHCTMajor2P3");
        if (_SelectHCTMajor2P3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTMajor2 = _SelectHCTMajor2P3.id;
        }
        else
        {
          firstHCTM2P3++;
        }
      }
    }
    /// <summary>
    /// Stores HCTMajor3, using the same guards and counter fallback.
    /// </summary>
    public LookUpData SelectHCTMajor3P3
    {
      get => _SelectHCTMajor3P3;
      set
      {
        if (value == null)
          return;
        _SelectHCTMajor3P3 = value;
        NotifyPropertyChanged("SelectHCTMajor3P3");
        if (_SelectHCTMajor3P3?.id != null)
        {
          EnrollStudentsIPHEIModel.HCTMajor3 = _SelectHCTMajor3P3.id;
        }
        else
        {
          firstHCTM3P3++;
        }
      }
    }
    #endregion

    #region ZU campuses and faculties
    /// <summary>
    /// Options for the ZU campus picker.
    /// </summary>
    public ObservableCollection<LookUpData> ZUCampusListP3
    {
      get => _ZUCampusListP3;
      set
      {
        _ZUCampusListP3 = value;
        NotifyPropertyChanged("ZUCampusListP3");
      }
    }
    /// <summary>
    /// The campus choice only stores ZUCampus; unlike the HCT college, it starts no faculty lookup.
    /// </summary>
    public LookUpData SelectZUCampusP3
    {
      get => _SelectZUCampusP3;
      set
      {
        if (value == null)
          return;
        _SelectZUCampusP3 = value;
        NotifyPropertyChanged("SelectZUCampusP3");
        if (_SelectZUCampusP3?.id != null)
        {
          EnrollStudentsIPHEIModel.ZUCampus = _SelectZUCampusP3.id;
        }
      }
    }
    /// <summary>
    /// None of the selection properties here read or write this list or ZUFacultyList2P3; both are
    /// plain bindable collections.
    /// </summary>
    public ObservableCollection<LookUpData> ZUFacultyListP3
    {
      get => _ZUFacultyListP3;
      set
      {
        _ZUFacultyListP3 = value;
        NotifyPropertyChanged("ZUFacultyListP3");
      }
    }
    public ObservableCollection<LookUpData> ZUFacultyList2P3
    {
      get => _ZUFacultyList2P3;
      set
      {
        _ZUFacultyList2P3 = value;
        NotifyPropertyChanged("ZUFacultyList2P3");
      }
    }
    #endregion
  }
}
