/*
 * Tabbed page that groups the change-username and change-password pages as two tabs, username
 * first.
 */
using Xamarin.Forms;

namespace AlteDor
{
    public class pgChangeUserPass : TabbedPage
    {
        public pgChangeUserPass()
        {
            Title = "تغییر نام کاربری و رمز";
            Children.Add(new pgChangeUsername { Title = "نام کاربری "});
            Children.Add(new pgChangePassword { Title = "رمز عبور" });
        }
    }
}
