/*
 * Serves both as one branch record and as a list holder. Its properties describe a branch and
 * notify bindings on every set, while Items holds the rows shown on screen. The copy constructor
 * snapshots another instance's Items into lst_Main, which Filter uses as the unfiltered source.
 * sort reorders only Items, by Distance. Both methods rebuild Items by clearing it and adding rows
 * one at a time, so bound views see a reset followed by one add per row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public class BranchViewModel : BaseViewModel
    {
        #region Members
        private int _BranchID;
        public int BranchID
        {
            get { return _BranchID; }
            set
            {
                _BranchID = value;
                OnPropertyChanged("BranchID");
            }
        }

        private int _CityID;
        public int CityID
        {
            get { return _CityID; }
            set
            {
                _CityID = value;
                OnPropertyChanged("CityID");
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private int _Code;
        public int Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                OnPropertyChanged("Code");
            }
        }

        private string _Address;
        public string Address
        {
            get { return _Address; }
            set
            {
                _Address = value;
                OnPropertyChanged("Address");
            }
        }

        private int _PreNumber;
        public int PreNumber
        {
            get { return _PreNumber; }
            set
            {
                _PreNumber = value;
                OnPropertyChanged("PreNumber");
            }
        }

        private string _MobileNumber1;
        public string MobileNumber1
        {
            get { return _MobileNumber1; }
            set
            {
                _MobileNumber1 = value;
                OnPropertyChanged("MobileNumber1");
            }
        }

        private string _MobileNumber2;
        public string MobileNumber2
        {
            get { return _MobileNumber2; }
            set
            {
                _MobileNumber2 = value;
                OnPropertyChanged("MobileNumber2");
            }
        }

        private string _PostalCode;
        public string PostalCode
        {
            get { return _PostalCode; }
            set
            {
                _PostalCode = value;
                OnPropertyChanged("PostalCode");
            }
        }

        private string _BranchType;
        public string BranchType
        {
            get { return _BranchType; }
            set
            {
                _BranchType = value;
                OnPropertyChanged("BranchType");
            }
        }

        private string _Coordinate;
        public string Coordinate
        {
            get { return _Coordinate; }
            set
            {
                _Coordinate = value;
                OnPropertyChanged("Coordinate");
            }
        }

        private double _Distance;
        public double Distance
        {
            get { return _Distance; }
            set
            {
                _Distance = value;
                OnPropertyChanged("Distance");
            }
        }

        public ObservableCollection<BranchViewModel> Items;
        List<BranchViewModel> lst_BranchViewModel = new List<BranchViewModel>();
        /// <summary>
        /// Unfiltered snapshot taken by the copy constructor. The parameterless constructor leaves
        /// it empty, so Filter on such an instance always leaves Items empty.
        /// </summary>
        List<BranchViewModel> lst_Main = new List<BranchViewModel>();
        List<BranchViewModel> list = new List<BranchViewModel>();
        #endregion

        #region Constructor

        public BranchViewModel(BranchViewModel source)
        {
            // Copies the rows into a new collection, so later changes to this Items do not alter
            // source.Items, though the row objects themselves are shared.
            Items = new ObservableCollection<BranchViewModel>(source.Items);
            lst_Main = Items.ToList();
        }

        public BranchViewModel()
        {
            Items = new ObservableCollection<BranchViewModel>();
        }


        #endregion

        #region Method & Function
        public void Filter(string P_Text)
        {
            Items.Clear();
            // Assigns the same list, not a copy. Nothing here modifies it, so lst_Main keeps the
            // full set across repeated filters.
            lst_BranchViewModel = lst_Main;

            // An empty string restores every row. P_Text must not be null: null fails this test,
            // and P_Text.ToLower() then throws as soon as any row is checked.
            if (P_Text == string.Empty)
                foreach (var item in lst_BranchViewModel)
                {
                    Items.Add(item);
                }
            else
            {
                // Case-insensitive substring match on Name, so "ent" matches "Central". A row with
                // a null Name throws here.
                foreach (var item in lst_BranchViewModel.Where(t => t.Name.ToLower().Contains(P_Text.ToLower())).ToList())
                {
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Sorts ascending by Distance. lst_Main is untouched, so a later Filter brings rows back
        /// in their original order.
        /// </summary>
        public void sort()
        {
            list = Items.ToList();
            list.Sort(compareBranch); // call sort
            Items.Clear();
            foreach (BranchViewModel item in list)
            {
                Items.Add(item);
            }
        }

        /// <summary>
        /// Returns 1 when a's Distance is greater or equal and -1 otherwise. For 2.5 against 1.0 it
        /// gives 1, placing 1.0 first. It never returns 0, even for equal distances.
        /// </summary>
        private static int compareBranch(BranchViewModel a, BranchViewModel b)
        {
            if (a.Distance >= b.Distance)
                return 1;
            else
                return -1;
        }
        #endregion
    }
}
