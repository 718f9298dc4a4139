// Stand-in for the bank's mobile API ("protocol B" of RestImplement): a POST body {SessionID, CustomerCode,
// Lst_Value} of Ano4Crypt-encrypted strings in, the envelope {message, ModelClassList, ModelClass} out, with the
// field names of the app's DTO classes (002_AlteDor/src). Errors travel as message.isError with a Persian text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BankServer
{
    // One decrypted request; Customer demands a live session.
    public class BankCall
    {
        public Bank Bank { get; set; }
        public string SessionId { get; set; }
        public string CustomerCode { get; set; }
        public List<string> Values { get; set; } = new List<string>();
        public string this[int index] => index < Values.Count ? Values[index] : "";
        public Customer Customer => Bank.SessionCustomer(SessionId, CustomerCode);
        // Calls that need no login use the session's customer when a live one is sent, else none.
        public Customer OptionalCustomer
        {
            get
            {
                try { return string.IsNullOrEmpty(SessionId) ? null : Customer; }
                catch (BankError) { return null; }
            }
        }

        private class Body
        {
            public string SessionID { get; set; }
            public string CustomerCode { get; set; }
            public List<string> Lst_Value { get; set; }
        }

        public static async Task<BankCall> Read(HttpRequest request, Bank bank)
        {
            var call = new BankCall { Bank = bank };
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
                return call;
            Body body;
            try
            {
                body = JsonSerializer.Deserialize<Body>(text, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            }
            catch (Exception)
            {
                throw new BankError("درخواست ارسال شده معتبر نیست");
            }
            call.SessionId = Decrypt(body?.SessionID);
            call.CustomerCode = Decrypt(body?.CustomerCode);
            call.Values = (body?.Lst_Value ?? new List<string>()).Select(v => Decrypt(v) ?? "").ToList();
            return call;
        }

        private static string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                return Ano4Crypt.Crypt.Decrypt(value);
            }
            catch (Exception)
            {
                throw new BankError("درخواست ارسال شده معتبر نیست");
            }
        }
    }

    // What a handler answers: the text for message.enContent and/or the model list / model.
    public class BankReply
    {
        public string Content { get; set; } = "";
        public object List { get; set; }
        public object Model { get; set; }
    }

    public static class BankRoutes
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void MapBank(this WebApplication app, Bank bank)
        {
            // Security
            app.MapPost("/Belroro/Security/Login", async (HttpRequest request) =>
            {
                try
                {
                    var call = await BankCall.Read(request, bank);
                    lock (bank)
                    {
                        var session = bank.Login(call[0], call[1]);
                        return Results.Json(session == null ? new List<string>() : new List<string> { session.Id, session.Customer.Code }, Json);
                    }
                }
                catch (BankError)
                {
                    return Results.Json(new List<string>(), Json);
                }
            });
            Post(app, bank, "/Service/Security/ChangePassword", c => { bank.ChangePassword(c.Customer, c[0], c[1]); return Done("رمز عبور با موفقیت تغییر کرد"); });
            Post(app, bank, "/Service/Security/ChangeUserName", c => { bank.ChangeUserName(c.Customer, c[0], c[1]); return Done("نام کاربری با موفقیت تغییر کرد"); });

            // Deposits and statements
            Post(app, bank, "/Service/Deposit/List", c => new BankReply { List = c.Customer.Deposits.Select(DepositDto).ToList() });
            Post(app, bank, "/Belroro/Deposit/OwnerName", c => new BankReply { Content = bank.OwnerName(c[0]) });
            Post(app, bank, "/Belroro/Deposit/Transfer", c => new BankReply { Content = bank.Transfer(c.Customer, c[0], c[1], c[2], c[3]) });
            Post(app, bank, "/Service/Statement/List", c =>
            {
                var deposit = bank.FindDeposit(c[1]);
                return new BankReply { List = bank.Statement(c.Customer, c[0], c[1], c[2], c[3], c[4]).Select(r => StatementDto(r, deposit)).ToList() };
            });

            // Loans
            Post(app, bank, "/Service/Loan/List", c => new BankReply { List = c.Customer.Loans.Select(l => LoanDto(l, bank.Clock())).ToList() });
            Post(app, bank, "/Service/Loan/LoanDetails", c => new BankReply { Model = LoanDetailsDto(bank.OwnLoan(c.Customer, c[0]), bank.Clock()) });
            Post(app, bank, "/Service/Loan/WEBLoanDetails", c => new BankReply { Model = LoanDetailsDto(bank.AnyLoan(c[0]), bank.Clock()) });
            Post(app, bank, "/Belroro/Loan/PayLoan", c => new BankReply { Content = bank.PayLoan(c.Customer, c[0], c[1], c[2]) });

            // Cards
            Post(app, bank, "/mobile/Card/List", c => new BankReply { List = c.Customer.Cards.Where(k => k.OfThisBank).Select(k => CardDto(k, bank.Clock())).ToList() });
            Post(app, bank, "/Service/Card/Transaction", c =>
            {
                var card = bank.OwnCard(c.Customer, c[0]);
                return new BankReply { List = card.Transactions.OrderByDescending(t => t.Date).Select(t => CardMoveDto(t, card)).ToList() };
            });
            Post(app, bank, "/Service/Card/Transfer", c => new BankReply { Content = bank.CardTransfer(c.Customer, c[0], c[1], c[2], c[3], c[4], c[5]) });
            Post(app, bank, "/Service/Card/Hot", c => { bank.Hot(c.Customer, c[0]); return Done("کارت با موفقیت مسدود شد"); });

            // Payments by card (no login needed)
            Post(app, bank, "/mobile/SPG/TopUp", c => new BankReply { Content = bank.TopUp(c[0], c[1], c[2], c[3], c[4], c[5]) });
            Post(app, bank, "/mobile/Payment/Payment", c => new BankReply { Content = bank.PinCharge(c[0], c[1], c[2], c[3], c[4]) });
            Post(app, bank, "/Belroro/SPG/Bill", c => new BankReply { Content = bank.Bill(c[0], c[1], c[2], c[3], c[4], c[5], c[6]) });
            Post(app, bank, "/Belroro/SPG/NTLoan", c => new BankReply { Content = bank.NTLoan(c.OptionalCustomer, c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[9]) });
            Post(app, bank, "/mobile/Payment/Service", c => new BankReply
            {
                List = bank.ChargeTypes.Select(t => new { t.SimChargeTypeID, t.ServiceID, t.ForeignTitle, t.Title }).ToList()
            });

            // Reference tables
            Get(app, bank, "/mobile/InterestRate", c => new BankReply { List = bank.InterestRates });
            Get(app, bank, "/Belroro/charity", c => new BankReply { List = bank.Charities });
            Get(app, bank, "/Belroro/TableVersion", c => new BankReply { List = bank.TableVersions });
            Post(app, bank, "/api/settings", c => new BankReply { Model = bank.Settings });
            Post(app, bank, "/Belroro/Charity/PayCharity", c => new BankReply { Content = bank.PayCharity(c.Customer, c[0], c[1], c[2]) });

            // Cheques
            Post(app, bank, "/Belroro/Cheque/List", c => new BankReply { List = bank.Chequebooks(c.Customer, c[0]).Select(ChequebookDto).ToList() });
            Post(app, bank, "/Belroro/Cheque/Cheque", c => new BankReply { List = bank.OwnChequebook(c.Customer, c[0], c[1]).Leaves.Select(ChequeDto).ToList() });
            Post(app, bank, "/Belroro/Cheque/ChangeBlock", c => { bank.BlockCheque(c.Customer, c[0], c[1], c[2]); return Done("مسدودی چک با موفقیت انجام شد"); });

            // Comments and the accelerated-payment (Calsalin) receipt
            Post(app, bank, "/Belroro/Comment/Send", c => new BankReply { Content = bank.SendComment(c.OptionalCustomer, c[0], c[1]) });
            app.MapGet("/Belroro/Calsalin/Transaction/{customerCode}", (string customerCode) => Answer(bank, new BankCall { Bank = bank }, c =>
            {
                var customer = bank.Customer(customerCode) ?? throw new BankError("مشتری یافت نشد");
                var p = customer.LastAccelerated ?? throw new BankError("تراکنشی برای این مشتری یافت نشد");
                return new BankReply
                {
                    Model = new
                    {
                        p.LoanNumber, p.DepositNumber, CustomerCode = long.Parse(customer.Code), p.ResNumber, p.RefNumber, p.Amount,
                        IsError = false, p.CalsalinActionType, p.NTRefNumber, p.MainActionType
                    }
                };
            }));

            // Currency rates, in the RSS shape Currency_RSS reads.
            app.MapGet("/ExRatesRss.aspx", () =>
            {
                var today = Bank.Shamsi(bank.Clock());
                var rss = new XDocument(new XElement("rss", new XAttribute("version", "2.0"), new XElement("channel",
                    new XElement("title", "نرخ ارز"),
                    bank.CurrencyRates.Select(r => new XElement("item", new XElement("title", r.Title), new XElement("category", r.Category),
                        new XElement("description", r.Value), new XElement("author", today))))));
                return Results.Text(rss.Declaration + rss.ToString(), "application/rss+xml; charset=utf-8");
            });
        }

        private static void Post(WebApplication app, Bank bank, string path, Func<BankCall, BankReply> handler)
        {
            app.MapPost(path, async (HttpRequest request) =>
            {
                BankCall call;
                try
                {
                    call = await BankCall.Read(request, bank);
                }
                catch (BankError e)
                {
                    return Envelope(null, e);
                }
                return Answer(bank, call, handler);
            });
        }

        private static void Get(WebApplication app, Bank bank, string path, Func<BankCall, BankReply> handler)
        {
            app.MapGet(path, () => Answer(bank, new BankCall { Bank = bank }, handler));
        }

        private static IResult Answer(Bank bank, BankCall call, Func<BankCall, BankReply> handler)
        {
            lock (bank)
            {
                try
                {
                    return Envelope(handler(call), null);
                }
                catch (BankError e)
                {
                    Console.WriteLine($"Refused ({e.Code}): {e.Message}");
                    return Envelope(null, e);
                }
            }
        }

        private static BankReply Done(string text) => new BankReply { Content = text };

        private static IResult Envelope(BankReply reply, BankError error)
        {
            var message = new Dictionary<string, object>
            {
                { "messageCode", error?.Code ?? 0 },
                { "enContent", error == null ? reply.Content ?? "" : "" },
                { "frContent", error?.Message ?? "" },
                { "enTitle", error == null ? "" : "Error" },
                { "frTitle", error == null ? "" : "خطا" },
                { "isError", error != null },
                { "date", DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified) },
                { "exception", null }
            };
            return Results.Json(new Dictionary<string, object> { { "message", message }, { "ModelClassList", reply?.List }, { "ModelClass", reply?.Model } }, Json);
        }

        // ---- DTOs with the field names of the app's classes ------------------------------------------------------

        private static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
        {
            { "10", "CURRENT" }, { "20", "SAVING" }, { "30", "SHORT_TERM" }, { "40", "LONG_TERM" }
        };

        private static object DepositDto(Deposit d) => new
        {
            branchCode = d.BranchCode, currency = "ریال", depositNumber = d.Number, depositTitle = d.Title,
            groupField = Groups.TryGetValue(d.Number.Split('-')[1], out var g) ? g : "", availableBalance = d.Available, balance = d.Balance
        };

        private static object StatementDto(StatementRow r, Deposit d) => new
        {
            agentBranchCode = d.BranchCode, agentBranchName = "شعبه " + d.BranchCode, balance = r.Balance, description = r.Description,
            referenceNumber = r.Reference, serial = r.Serial, transferAmount = r.Amount, date = r.Date
        };

        private static object LoanDto(BankLoan l, DateTime now)
        {
            var end = l.Instalments.Count == 0 ? l.BeginDate : l.Instalments.Max(i => i.Due);
            var matured = l.Instalments.Where(i => i.Due <= now && i.Paid < i.Amount).ToList();
            return new
            {
                amount = l.Amount, beginDate = l.BeginDate, shamsiBeginDate = Bank.Shamsi(l.BeginDate), branchCode = l.BranchCode, branchName = l.BranchName,
                currency = "ریال", endDate = end, shamsiEndDate = Bank.Shamsi(end), loanNumber = l.Number, payNumber = (short)l.Instalments.Count,
                status = l.Status, type = l.Type, persianName = l.PersianName, loanRemainder = l.Unpaid, preAmount = 0,
                automaticPaymentAccountNumber = l.Deposit, cbLoanNumber = l.CbNumber, countOfMaturedUnpaid = matured.Count,
                totalMaturedUnpaidAmount = matured.Sum(i => i.Amount - i.Paid), totalRecord = l.Instalments.Count
            };
        }

        private static object LoanDetailsDto(BankLoan l, DateTime now)
        {
            var unpaid = l.Instalments.Where(i => i.Paid < i.Amount).OrderBy(i => i.Due).ToList();
            var matured = unpaid.Where(i => i.Due <= now).ToList();
            var future = unpaid.Where(i => i.Due > now).Sum(i => i.Amount - i.Paid);
            return new
            {
                Amount = unpaid.Count > 0 ? unpaid[0].Amount - unpaid[0].Paid : l.InstalmentAmount,
                CountOfPaid = l.Instalments.Count - unpaid.Count, CountOfUnpaid = unpaid.Count, Currency = "ریال",
                Discount = decimal.Round(future * l.DiscountPercent / 100, 0), TotalPaidAmount = l.Instalments.Sum(i => i.Paid), TotalUnpaidAmount = l.Unpaid,
                automaticPaymentAccountNumber = l.Deposit, cbLoanNumber = l.CbNumber, countOfMaturedUnpaid = matured.Count,
                totalMaturedUnpaidAmount = matured.Sum(i => i.Amount - i.Paid), totalRecord = l.Instalments.Count
            };
        }

        private static object CardDto(BankCard k, DateTime now) => new
        {
            ExpireDate = k.ExpireDate, CustomerFirstName = k.Owner.FirstName, CustomerLastName = k.Owner.LastName, Pan = k.Pan, IssueDate = k.IssueDate,
            CardStatus = k.Blocked ? "HOT" : k.ExpireDate < now ? "EXPIRED" : "OK"
        };

        private static string IssuerName(string pan) => pan == null ? "" : pan.StartsWith(Bank.CardPrefix) ? "بانک نمونه" : pan.StartsWith("603799") ? "بانک ملی" : "";

        private static readonly Dictionary<string, string> Activities = new Dictionary<string, string>
        {
            { "TRANSFER", "انتقال وجه" }, { "TOPUP", "خرید شارژ مستقیم" }, { "PIN", "خرید شارژ" }, { "BILL", "پرداخت قبض" },
            { "LOAN", "پرداخت قسط" }, { "CHARITY", "کمک به خیریه" }, { "PURCHASE", "خرید" }
        };

        private static object CardMoveDto(CardMove t, BankCard card) => new
        {
            activityType = t.Activity, PersianActivityType = Activities.TryGetValue(t.Activity ?? "", out var a) ? a : t.Activity, amount = t.Amount,
            description = t.Description, issuerName = IssuerName(card.Pan), issuerNumber = card.Pan, opponentIssuerName = t.OpponentName,
            opponentIssuerNumber = t.Opponent, pan = card.Pan, transactionDate = t.Date, transactionType = t.Type,
            PersianTransactionType = t.Type == "CREDIT" ? "واریز" : "برداشت"
        };

        private static object ChequebookDto(Chequebook b) => new
        {
            IssueDate = b.IssueDate, Number = b.Number,
            NumberOfPartialCashCheque = (short)b.Leaves.Count(l => l.Status == "PARTIAL_CASH"),
            NumberOfPassCheque = (short)b.Leaves.Count(l => l.Status == "PASS"),
            NumberOfPermanentBlockedCheque = (short)b.Leaves.Count(l => l.Status == "PERMANENT_BLOCKED"),
            NumberOfRejectCheque = (short)b.Leaves.Count(l => l.Status == "REJECT"),
            NumberOfUnusedCheque = (short)b.Leaves.Count(l => l.Status == "UNUSED"),
            PageCount = (long)b.Leaves.Count
        };

        private static object ChequeDto(ChequeLeaf l) => new
        {
            Balance = l.Balance, ChangeStatusDate = l.ChangeStatusDate, Description = l.Description, Number = l.Number,
            RegisterChequeDarte = l.RegisterDate, Status = l.Status
        };
    }
}
