/*
 * Builds a login panel in code: a username entry, a masked numeric password entry and a rounded
 * gray ButtonFa, stacked and centered on a dark translucent background.
 */
using Xamarin.Forms;

namespace AlteDor.UI.View {
    public class vwLogin : ContentView {
        public vwLogin()
        {

            // An alpha of 210 out of 255 lets the page behind show through faintly.
            this.BackgroundColor = Color.FromRgba(25, 25, 25, 210);
            var txtUsername = new Entry() { Placeholder = "نام کاربری", TextColor = Color.White };
            // IsPassword masks the input, and Keyboard.Numeric brings up a number pad.
            var txtPassword = new Entry
                              {
                                  Placeholder = "رمز عبور",
                                  IsPassword = true,
                                  Keyboard = Keyboard.Numeric,
                                  TextColor = Color.White
                              };
            var btn = new ButtonFa
                      {
                          BackgroundColor = Color.Gray,
                          BorderRadius = 15,
                          VerticalOptions = LayoutOptions.EndAndExpand,

                      };

            // Spacing 0 puts the three controls directly against each other inside 15 units of
            // padding.
            var layout = new StackLayout
            {

                Spacing = 0,
                Padding = 15,
                Children =
                    {
                        txtUsername,
                        txtPassword,
                        btn
                    },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };


            this.Content = layout;
        }
    }
}
