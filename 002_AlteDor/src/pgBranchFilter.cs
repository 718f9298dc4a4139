/*
 * Modal page that lets the user narrow a branch list by name, province and city, and publishes the
 * choice in static fields before raising a static event. The constructor clears the filters and
 * loads all provinces. Tapping the province button lists them in an action sheet. Picking one
 * loads that province's cities into cityNames and enables the city button. Done copies the entry
 * text and any picked captions into the static fields, closes the page and notifies subscribers.
 */
namespace AlteDor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Acr.UserDialogs;
    using Xamarin.Forms;

    public partial class pgBranchFilter : ContentPage
    {
        /// <summary>
        /// Static, so the values outlive the page and can be read after it closes; each new page
        /// empties them in its constructor.
        /// </summary>
        public static string nameFilter = "", cityFilter = "", provinceFilter = "";

        /// <summary>
        /// Raised by btnDone_Clicked only after the filters are stored and the pop has been
        /// started.
        /// </summary>
        public static event EventHandler doneBtn_ClickedEvent;

        private bool provinceOk = false;
        private string[] cityNames;
        private List<Province> provinces = new List<Province>();
        private List<City> cities = new List<City>();

        public pgBranchFilter()
        {
            InitializeComponent();
            stMain.BackgroundColor = App.TransparentBackgroundColor;

            nameFilter = "";
            cityFilter = "";
            provinceFilter = "";

            btnProvince.Clicked += new EventHandler(btnProvince_Clicked);
            btnCity.Clicked += new EventHandler(btnCity_Clicked);
            btnDone.Clicked += new EventHandler(btnDone_Clicked);

            #region Fill Provinces
            using (var db = new Provinces())
            {
                provinces = db.Provinces_SelectAll();
            }
            #endregion
        }

        void btnDone_Clicked(object sender, EventArgs e)
        {
            // A picked province with the city still at the caption btnProvince_Clicked resets it
            // to blocks completion. The page stays open and the filters keep their current values.
            if (!btnProvince.Text.ToString().Equals("استان") && btnCity.Text.ToString().Equals("شهر"))
            {
                DisplayAlert(null, "شهر را انتخاب کنید", "خب");
                return;
            }
            
            // Filters that were not chosen keep their earlier values. The constructor has already
            // emptied them, so a city or province never picked gives an empty filter.
            nameFilter = entryName.Text;
            if (!btnCity.Text.ToString().Equals("شهر"))
            {
                cityFilter = btnCity.Text;
            }
            if (!btnProvince.Text.ToString().Equals("استان"))
            {
                provinceFilter = btnProvince.Text;
            }
            // The pop is not awaited, so subscribers are notified while the page is still closing.
            Navigation.PopModalAsync();
            doneBtn_ClickedEvent(sender, e);
        }

        void btnCity_Clicked(object sender, EventArgs e)
        {
            if (provinceOk)
                cityActionSheet("انتخاب شهر", cityNames);
        }

        void btnProvince_Clicked(object sender, EventArgs e)
        {
            // Clears any earlier city, so a city from the previous province cannot be submitted
            // with the new one.
            btnCity.Text = "شهر";
            string[] provinceNames = new string[provinces.Count()];
            for (int i = 0; i < provinces.Count(); i++)
            {
                provinceNames[i] = provinces[i].Name;
            }
            provinceActionSheet("انتخاب استان", provinceNames);
        }

        #region Action Sheet
        public void provinceActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();
            config.SetDestructive("انصراف", null);
            config.Title = title;

            foreach (var item in items)
            {
                // foreach gives each iteration its own item variable, so every option passes its
                // own name to provinceResult.
                config.Add(item, () => provinceResult(item));
            }
            UserDialogs.Instance.ActionSheet(config);
        }

        public void provinceResult(string str)
        {
            btnProvince.Text = str;
            // The chosen name is turned into a province ID, which then selects its cities. An
            // empty result leaves cityNames empty, and the city sheet then offers only the cancel
            // button.
            int pID = -1;
            using (var db = new Provinces())
            { pID = db.Provinces_GetProvinceID(str); }
            using (var db = new Cities())
            {
                cities = db.Cities_SelectByProvinceID(pID);
            }
            cityNames = new string[cities.Count()];
            for (int i = 0; i < cities.Count(); i++)
            {
                cityNames[i] = cities[i].Name;
            }
            // Set last, once cityNames holds this province's cities. Until then the city button does
            // nothing.
            provinceOk = true;
        }

        public void cityActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();
            config.SetDestructive("انصراف", null);
            config.Title = title;

            foreach (var item in items)
            {
                // Same per-iteration capture as the province sheet; picking a city only changes
                // the button caption, which btnDone_Clicked later reads.
                config.Add(item, () => cityResult(item));
            }
            UserDialogs.Instance.ActionSheet(config);
        }

        public void cityResult(string str)
        {
            btnCity.Text = str;
        }
        #endregion
    }
}
