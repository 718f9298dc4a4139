/*
 * Builds a panel of four transfer-type buttons on a dark translucent background. Only the card
 * button has a Clicked handler. That handler fades the panel out, hides it, and then pushes
 * pgNormalTransferByCard onto the navigation stack.
 */
using System;
using Xamarin.Forms;

namespace AlteDor.UI.View
{
    class vwTransfer : ContentView
    {
        public vwTransfer()
        {
            this.BackgroundColor = Color.FromRgba(25, 25, 25, 200);

            // The four buttons share the same gray, rounded style and differ only in their text
            // and vertical options.
            var btnTransfer = new ButtonFa()
            {
                BackgroundColor = Color.Gray,
                BorderRadius = 15,
                Text = "سپرده",
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var btnTransferCard = new ButtonFa()
            {
                BackgroundColor = Color.Gray,
                BorderRadius = 15,
                Text = "کارت",
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            // The vertical options go from StartAndExpand for the first two buttons to
            // CenterAndExpand here and EndAndExpand for the last, which spreads the buttons down
            // the stack.
            var btnTransferSatna = new ButtonFa()
            {
                BackgroundColor = Color.Gray,
                BorderRadius = 15,
                Text = "ساتنا",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var btnTransferPaya = new ButtonFa()
            {
                BackgroundColor = Color.Gray,
                BorderRadius = 15,
                Text = "پایا",
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            /////////////////// EVENTS

            btnTransferCard.Clicked += async (sender, e) =>
                                 {
                                     try
                                     {
                                         // The fade is awaited first so the animation to opacity 0
                                         // finishes before the view is hidden and the next page
                                         // appears.
                                         await this.FadeTo(0);
                                         // The panel stays hidden after the push, so when the user
                                         // comes back the caller must set IsVisible and Opacity
                                         // again to show it.
                                         this.IsVisible = false;
                                         // PushAsync needs a NavigationPage above this view, such
                                         // as the one CConnect2Project.LoadPage creates.
                                         await Navigation.PushAsync(new pgNormalTransferByCard());
                                     }
                                     catch (Exception)
                                     {
                                     }
                                 };

            // The buttons are added in the order they are declared, so the layout order matches
            // the code order above.
            var layout = new StackLayout
            {
                Spacing = 0,
                Padding = 15,
                Children =
                    {
                        btnTransfer,
                            btnTransferCard,
                            btnTransferSatna,
                            btnTransferPaya
                    },
            };


            this.Content = layout;
        }
    }
}
