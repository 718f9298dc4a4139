/*
 * Modal page that collects a charity name, province and city filter and stores them in static
 * fields that stay readable once the page closes. The constructor resets the filters and loads
 * every province. Choosing a province in its action sheet loads that province's cities and unlocks
 * the city sheet. Unlike the branch filter, Done raises no event and accepts a province without a
 * city, writing an empty string for each field left unchosen before popping the page.
 */
namespace AlteDor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Acr.UserDialogs;
    using Xamarin.Forms;

    public partial class pgCharitiesFilter : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares them; the constructor clears them and Done overwrites
        /// them.
        /// </summary>
        public static string nameFilter = "", cityFilter = "", provinceFilter = "";
        /// <summary>
        /// Turned on only by provinceResult; btnCity_Clicked ignores taps while it is false.
        /// </summary>
        private bool provinceOk = false;
        private string[] cityNames;
        private List<Province> provinces = new List<Province>();
        private List<City> cities = new List<City>();

        public pgCharitiesFilter()
        {
            InitializeComponent();
            stMain.BackgroundColor = App.TransparentBackgroundColor;

            provinceOk = false;
            nameFilter = "";
            cityFilter = "";
            provinceFilter = "";

            btnProvince.Clicked += new EventHandler(btnProvince_Clicked);
            btnCity.Clicked += new EventHandler(btnCity_Clicked);
            btnDone.Clicked += new EventHandler(btnDone_Clicked);

            #region Fill Provinces
            using (var provinceTable = new Provinces())
            {
                provinces = provinceTable.Provinces_SelectAll();
            }
            #endregion
        }

        void btnDone_Clicked(object sender, EventArgs e)
        {
            // Both branches assign each filter, so a caption left at its literal gives an empty
            // string rather than a value from an earlier run.
            nameFilter = entryName.Text;
            if (!btnCity.Text.ToString().Equals("شهر"))
            {
                cityFilter = btnCity.Text;
            }
            else
            {
                cityFilter = "";
            }
            if (!btnProvince.Text.ToString().Equals("استان"))
            {
                provinceFilter = btnProvince.Text;
            }
            else
            {
                provinceFilter = "";
            }
            
            // Not awaited, and nothing is notified; the result is only left in the static fields.
            Navigation.PopModalAsync();
        }

        void btnCity_Clicked(object sender, EventArgs e)
        {
            if (provinceOk)
                cityActionSheet("انتخاب شهر", cityNames);
        }

        void btnProvince_Clicked(object sender, EventArgs e)
        {
            // Resets the city caption so a city from a previously chosen province cannot be
            // submitted with a new one.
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
                // Each option captures its own item, so tapping it passes that province's name to
                // provinceResult.
                config.Add(item, () => provinceResult(item));
            }
            UserDialogs.Instance.ActionSheet(config);
        }

        public void provinceResult(string str)
        {
            btnProvince.Text = str;
            // -1 is only a starting value; Provinces_GetProvinceID replaces it before the city
            // query runs.
            int provinceId = -1;
            using (var provinceTable = new Provinces())
            { provinceId = provinceTable.Provinces_GetProvinceID(str); }
            using (var cityTable = new Cities())
            {
                cities = cityTable.Cities_SelectByProvinceID(provinceId);
            }
            // An empty city list leaves cityNames empty, and the city sheet then shows only the
            // cancel button.
            cityNames = new string[cities.Count()];
            for (int i = 0; i < cities.Count(); i++)
            {
                cityNames[i] = cities[i].Name;
            }
            // Set only after cityNames is filled. Until a province is picked, the city button is ignored.
            provinceOk = true;
        }

        public void cityActionSheet(string title, string[] items)
        {
            var config = new ActionSheetConfig();
            config.SetDestructive("انصراف", null);
            config.Title = title;

            foreach (var item in items)
            {
                // Per-iteration capture again; the chosen city only becomes the button caption,
                // which btnDone_Clicked reads.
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
