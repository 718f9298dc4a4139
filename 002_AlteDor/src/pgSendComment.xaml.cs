/*
 * Collects a comment typed into an editor and sends it through a REST call, but only after a
 * connectivity check, a non-empty check and a confirmation dialog; a loading overlay is shown
 * while the call runs. InitializeComponent looks up the XAML-declared controls by name and stores
 * them in fields, which the constructor, the send handler and the tap handler then read. Two
 * bottom-corner stacks share one tap recognizer. The tap handler animates whichever stack was
 * tapped, then either shows a help alert or returns to the root page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace AlteDor
{
    public class pgSendComment : ContentPage
    {
        #region "Private Variables"

        private StackLayout stMain;
        private Editor enComment;
        private ButtonFa btnSend;
        private StackLayout st_buttom;
        private StackLayout st1;
        private StackLayout st3;
        private String _message = String.Empty;

        #endregion

        #region "Public Methods"

        public pgSendComment()
        {
            try
            {
                // This must run first, because every control field used below stays null until
                // InitializeComponent looks it up.
                InitializeComponent();

                #region "Color Settings"

                stMain.BackgroundColor = App.TransparentBackgroundColor;

                #endregion
                // bottom corner tap
                var tapGestureRecognizer = new TapGestureRecognizer();
                // One recognizer instance serves both stacks, so Menu_Clicked tells them apart by
                // comparing the sender with st1 and st3.
                tapGestureRecognizer.Tapped += (s, e) => {
                    Menu_Clicked(s, e);
                };
                st1.GestureRecognizers.Add(tapGestureRecognizer);
                st3.GestureRecognizers.Add(tapGestureRecognizer);
            }
            catch (Exception) { }
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Returns false and sets message only when the editor text is null or empty, so
        /// whitespace-only text passes. Any exception also yields false, with a generic message.
        /// </summary>
        private bool CheckValidation(ref String message)
        {
            try
            {
                if (String.IsNullOrEmpty(enComment.Text))
                {
                    message = "کاربر گرامی :  متن نظر خالی است";
                    return false;
                }
                else
                    return true;
            }
            catch
            {
                message = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
                return false;
            }
        }

        protected async void btnSend_OnClick(object sender, EventArgs e)
        {
            try
            {
                // A true result aborts the send; the call itself handles alerting the user.
                if (CConnectivity.AlertInternetConnection())
                    return;

                // _message is passed by ref so that CheckValidation can write the alert text shown
                // on the next line.
                if (!CheckValidation(ref _message))
                {
                    CDialog.Alert(_message, "خطا");
                    return;
                };

                bool answer = await DisplayAlert("ارسال نظر", "آیا مایل به ارسال نظر خود می باشید؟", "تایید", "صرف نظر");

                if (answer)
                {
                    CDialog.ManualLoading("لطفا منتظر بمانید");
                    await Task.Delay(100);

                    // The editor text is sent with a fixed first argument. A false result takes
                    // the error branch instead of the success image.
                    var sent = await new CRestWebService().SendComment("1", enComment.Text);

                    if (sent)
                    {
                        await Task.Delay(100);
                        // The loading overlay is cleared on both result paths, and on an exception
                        // by the catch below.
                        CDialog.ManualLoading(null);
                        CDialog.showImage("ارسال نظر با موفقیت انجام شد", "", "DontShowInfo",true,5000);
                        return;
                    }
                    else
                    {
                        // On failure, no dialog is shown here; instead the shared errors view
                        // model's ShowMsg flag is raised.
                        ViewModels.errorsViewModel.ShowMsg = true;
                        await Task.Delay(100);
                        CDialog.ManualLoading(null);
                        return;
                    }

                }
            }
            catch (Exception)
            {
                CDialog.ManualLoading(null);
                CDialog.Toast(Acr.UserDialogs.ToastEvent.Error);
            }
        }

        private async void Menu_Clicked(object sender, EventArgs e)
        {
            // The cast holds because only st1 and st3 are registered with this handler.
            StackLayout item = (StackLayout)sender;

            item.Opacity = 0.2;
            item.FadeTo(0.8, 250);
            // Anchoring slightly off-centre makes the 0.9-then-1 scale pulse, 30 ms each way,
            // shrink around a point near the middle.
            item.AnchorX = 0.48;
            item.AnchorY = 0.48;
            await item.ScaleTo(0.9, 30, Easing.Linear);
            await item.ScaleTo(1, 30, Easing.Linear);

            // message box
            if (item == st1)
            {
                await DisplayAlert("راهنما", "راهنمای نظرات", "تایید");

            }
            else if (item == st3) // home icon
            {        
                await Navigation.PopToRootAsync();
            }

            // This runs after the alert is dismissed or the pop completes, so the stack stays
            // dimmed while the action runs.
            item.Opacity = 1;
            item.FadeTo(1, 250);
        }

        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(pgSendComment));
            stMain = this.FindByName<StackLayout>("stMain");
            enComment = this.FindByName<Editor>("enComment");
            btnSend = this.FindByName<ButtonFa>("btnSend");
            st_buttom = this.FindByName<StackLayout>("st_buttom");
            st1 = this.FindByName<StackLayout>("st1");
            st3 = this.FindByName<StackLayout>("st3");
        }


        #endregion

    }
}
