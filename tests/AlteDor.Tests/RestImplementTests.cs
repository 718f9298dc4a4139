/*
 * Checks RestImplement's shared rules through IRest. It covers what happens when the server
 * session is gone, how a failed status or an unparsable reply is reported in errorsViewModel, and
 * how requests become encrypted texts when the connection setting is sms.
 */
using System.Linq;
using System.Threading.Tasks;
using AlteDor.Droid;
using Android.Telephony;
using Xamarin.Forms;
using Xunit;

namespace AlteDor.Tests
{
    // The rules of RestImplement that every call rests on, through IRest as the app registers it.
    [Collection("app")]
    public class RestImplementTests
    {
        /// <summary>
        /// Resolved from DependencyService on each use, giving the implementation the app
        /// registered.
        /// </summary>
        private static IRest Rest => DependencyService.Get<IRest>();

        [Fact]
        public async Task AnExpiredSessionLogsTheUserOut()
        {
            Assert.True(await Rest.Login("ali", "Ali@12345"));
            // LoginStatus is set by hand, so its reset to false below shows the session-expiry
            // handling at work.
            ViewModels.appViewModel.LoginStatus = true;
            Assert.True(await Rest.GetDeposits());
            Assert.Contains(App.hDeposit.Items, d => d.depositNumber == "0200-10-1234567-1");

            // Dropping every server session makes the next call come back as an expired session.
            AppFixture.Server.Bank.Sessions.Clear();
            Assert.False(await Rest.GetDeposits());
            Assert.Equal(1100, ViewModels.errorsViewModel.message.messageCode);
            Assert.False(ViewModels.appViewModel.LoginStatus);
            // The expiry handling also clears the stored session id.
            Assert.Equal(string.Empty, YaghutWebservice.SessionID);
        }

        [Fact]
        public async Task AFailedStatusOrAnUnreadableReplyGivesTheInternalError()
        {
            // A fresh Message before each call means the asserted enContent comes from that call
            // alone.
            ViewModels.errorsViewModel.message = new Message();
            Assert.False(await Rest.GetBranches());   // the server has no branch call: 404
            Assert.Equal("InternalAppError", ViewModels.errorsViewModel.message.enContent);

            ViewModels.errorsViewModel.message = new Message();
            Assert.False(await Rest.GetRegisterPush("+989121234567"));   // the answer is "true", not a ReturnValue
            Assert.Equal("InternalAppError", ViewModels.errorsViewModel.message.enContent);
        }

        [Fact]
        public async Task WithTheSmsConnectionTheRequestGoesBySms()
        {
            // The connection setting lives in the local Setting table; the finally block sets it
            // back to net.
            App.db.DBConn.Execute("UPDATE Setting SET Value = 'sms' WHERE SettingName = 'connection'");
            try
            {
                // A fixed session id lets the texts be compared field by field.
                YaghutWebservice.SessionID = "S1";
                // Only texts sent after this count are checked, so those from earlier tests are
                // skipped.
                int sent = SmsManager.Sent.Count;
                Assert.False(await Rest.HotCard("6274121234567890"));
                Assert.False(await Rest.Login("ali", "Ali@12345"));
                Assert.False(await Rest.ChangePassword("Ali@12345", "Ali@54321"));
                Assert.False(await Rest.CardTransfer(1000, "6274129876543210", "0312", "6274121234567890", "1234", "123"));
                Assert.False(await Rest.GetLoanDetail("1234.567.12345678.12"));
                // Each text goes to the SMS centre encrypted, as the bank side reads it.
                Assert.All(SmsManager.Sent.Skip(sent), m => Assert.Equal("100012345678", m.Number));
                // Each decrypted text holds an operation number, then the session id (absent for
                // login), then the arguments in call order. For example, CardTransfer(1000, …)
                // becomes 13,S1,1000 followed by the remaining arguments.
                Assert.Equal(new[] { "12,S1,6274121234567890", "99,ali,Ali@12345", "91,S1,Ali@12345,Ali@54321",
                        "13,S1,1000,6274129876543210,0312,6274121234567890,1234,123", "32,S1,1234.567.12345678.12" },
                    SmsManager.Sent.Skip(sent).Select(m => string.Join(",", Ano4Crypt.Json.Decrypt(m.Text))));
            }
            finally
            {
                App.db.DBConn.Execute("UPDATE Setting SET Value = 'net' WHERE SettingName = 'connection'");
            }
        }
    }
}
