/*
 * Tabbed page with two deposit-transfer tabs, normal first and accelerated second, each titled
 * here.
 */
using Xamarin.Forms;

namespace AlteDor.Views
{
    public class pgTransferDeposit : TabbedPage
    {
        public pgTransferDeposit()
        {
            Title = "انتقال وجه سپرده";
            Children.Add(new pgTransferDepositNormal { Title = "انتقال عادی" });
            Children.Add(new Xaml.pgTransferDepositAccelerated { Title = "انتقال شتابی" });
        }
    }
}
