using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlteDor.BLL;
using PersianCalendarPlus;
using Xamarin.Forms;

namespace AlteDor
{
    /// <summary>
    /// Charities from GetCharities (kept in the Charity table), filtered through pgCharitiesFilter, and a
    /// payment to the chosen one from one of the customer's deposits; each payment is logged as Type 7.
    /// </summary>
    public partial class pgCharities : ContentPage
    {
        private Charity charity;

        public pgCharities()
        {
            InitializeComponent();
            pgCharitiesFilter.nameFilter = "";
            pgCharitiesFilter.provinceFilter = "";
            pgCharitiesFilter.cityFilter = "";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            using (Versions versions = new Versions())
            {
                if (!versions.Version_check_Charities() && await new CRestWebService().GetCharities())
                    versions.Version_Update_ByID((int)DTO.Version.TbVersion.Charities, true);
            }
            IEnumerable<Charity> list;
            using (Charities charities = new Charities())
            {
                list = charities.Charity_SelectAll();
            }
            if (!string.IsNullOrEmpty(pgCharitiesFilter.nameFilter))
                list = list.Where(c => c.CharityName.Contains(pgCharitiesFilter.nameFilter));
            if (!string.IsNullOrEmpty(pgCharitiesFilter.provinceFilter))
            {
                using (Provinces provinces = new Provinces())
                {
                    int provinceId = provinces.Provinces_GetProvinceID(pgCharitiesFilter.provinceFilter);
                    list = list.Where(c => c.ProvinceID == provinceId);
                }
            }
            if (!string.IsNullOrEmpty(pgCharitiesFilter.cityFilter))
            {
                using (Cities cities = new Cities())
                {
                    int cityId = cities.Cities_GetCityID(pgCharitiesFilter.cityFilter);
                    list = list.Where(c => c.CityID == cityId);
                }
            }
            lst_Charity.ItemsSource = list.ToList();
            await new CRestWebService().GetDeposits();
        }

        async void mnu_Filter_OnClick(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new pgCharitiesFilter());
        }

        void lst_Charity_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            charity = (Charity)e.Item;
            lbl_Charity.Text = charity.CharityName;
        }

        void btn_Deposit_OnClick(object sender, EventArgs e)
        {
            var config = new Acr.UserDialogs.ActionSheetConfig();
            config.SetCancel("انصراف");
            config.Title = "سپرده ها";
            foreach (var item in App.hDeposit.Items)
            {
                string depositNumber = item.depositNumber;
                config.Add(depositNumber, () => { btn_Deposit.Text = depositNumber; });
            }
            Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
        }

        async void btn_Pay_OnClick(object sender, EventArgs e)
        {
            if (charity == null || btn_Deposit.Text == "سپرده" || string.IsNullOrEmpty(en_Amount.Text))
            {
                CDialog.Alert("فیلد های خالی را پر کنید");
                return;
            }
            CDialog.ManualLoading("");
            var amount = en_Amount.Text.Replace(",", "");
            if (await new CRestWebService().PayCharity(charity.Code.ToString(), amount, btn_Deposit.Text))
            {
                var now = DateTime.Now;
                var log = new Log
                {
                    Type = 7,
                    Source = btn_Deposit.Text,
                    Destination = charity.AccountNumber,
                    Owner = charity.CharityName,
                    Price = amount,
                    TrackingNumber = ViewModels.errorsViewModel.message.enContent,
                    Date = now.GregorianDateToPersian(),
                    Time = now.Hour + ":" + now.Minute,
                    Status = "true"
                };
                using (var logs = new Logs())
                {
                    logs.Log_Insert(log);
                }
                await Navigation.PushAsync(new pgLog(log, Title));
            }
            else
            {
                ViewModels.errorsViewModel.ShowMsg = true;
            }
            CDialog.ManualLoading(null);
        }
    }
}
