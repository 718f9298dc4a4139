/*
 * Shows one branch in a recycling list cell. InitializeCell loads the XAML layout once and looks
 * up its named elements. SetupCell refills the labels from the bound BranchViewModel on each
 * binding, and the map button opens external navigation to that branch.
 */
using Plugin.ExternalMaps;
using System;
using System.Globalization;
using TwinTechs.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    public class BranchCell : FastCell
    {
        StackLayout st_Main;
        StackLayout st_Card;
        LabelFa lbl_Code;
        LabelFa lbl_Name;
        LabelFa lbl_Address;
        ButtonFa btn_Map;

        protected override void InitializeCell()
        {
            InitializeComponent();

            st_Main.BackgroundColor = Color.Transparent;
            st_Card.BackgroundColor = App.TransparentBackgroundColor;
        }

        protected override void SetupCell(bool isRecycled)
        {
            var model = BindingContext as BranchViewModel;
            if (model != null)
            {
                lbl_Code.Text = model.Code.ToString();
                lbl_Name.Text = model.Name;
                lbl_Address.Text = model.Address;
                // Packs the coordinate and name for the click handler: Coordinate "35.7,51.4" and
                // Name "Main" give "35.7,51.4,Main". The handler needs exactly one comma in
                // Coordinate and reads Name only up to its first comma.
                btn_Map.ClassId = $"{model.Coordinate},{model.Name}";
            }
        }

        protected void btn_Map_OnClick(object sender, EventArgs e)
        {
            var btn_Item = (ButtonFa)sender;
            string[] parts = btn_Item.ClassId.ToString().Split(',');
            // The coordinates are stored with a dot, whatever the device's culture.
            CrossExternalMaps.Current.NavigateTo(parts[2],double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(BranchCell));
            st_Main = this.FindByName<StackLayout>("st_Main");
            st_Card = this.FindByName<StackLayout>("st_Card");
            lbl_Code = this.FindByName<LabelFa>("lbl_Code");
            lbl_Name = this.FindByName<LabelFa>("lbl_Name");
            lbl_Address = this.FindByName<LabelFa>("lbl_Address");
            btn_Map = this.FindByName<ButtonFa>("btn_Map");
        }
    }
}
