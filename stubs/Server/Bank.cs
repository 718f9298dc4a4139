// Stand-in for the bank's core system behind the mobile API ("protocol B"): customers, deposits, cards, loans and
// cheques held in memory, seeded from bank.json (or --bank-data), with the rules the API applies. A broken rule
// throws BankError, whose Persian text the API sends back in message.frContent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace BankServer
{
    public class BankError : Exception
    {
        public int Code { get; }
        public BankError(string persianText, int code = 1000) : base(persianText) { Code = code; }
    }

    public class Customer
    {
        public string Code { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Mobile { get; set; }
        public List<Deposit> Deposits { get; set; } = new List<Deposit>();
        public List<BankCard> Cards { get; set; } = new List<BankCard>();
        public List<BankLoan> Loans { get; set; } = new List<BankLoan>();
        public AcceleratedPayment LastAccelerated { get; set; }
        [JsonIgnore] public string FullName => FirstName + " " + LastName;
    }

    public class Deposit
    {
        public string Number { get; set; }
        public string Title { get; set; }
        public decimal Balance { get; set; }
        public decimal Blocked { get; set; }
        public List<StatementRow> Statement { get; set; } = new List<StatementRow>();
        public List<Chequebook> Chequebooks { get; set; } = new List<Chequebook>();
        [JsonIgnore] public Customer Owner { get; set; }
        [JsonIgnore] public decimal Available => Balance - Blocked;
        [JsonIgnore] public string BranchCode => Number.Split('-')[0];
    }

    public class StatementRow
    {
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
        public string Description { get; set; }
        public string Reference { get; set; }
        public long Serial { get; set; }
    }

    public class Chequebook
    {
        public long Number { get; set; }
        public DateTime IssueDate { get; set; }
        public long FirstLeaf { get; set; }
        public int PageCount { get; set; }
        public List<ChequeLeaf> Leaves { get; set; } = new List<ChequeLeaf>();
    }

    // Status: UNUSED, PASS, PARTIAL_CASH, REJECT or PERMANENT_BLOCKED.
    public class ChequeLeaf
    {
        public string Number { get; set; }
        public string Status { get; set; } = "UNUSED";
        public decimal Balance { get; set; }
        public DateTime ChangeStatusDate { get; set; }
        public DateTime RegisterDate { get; set; }
        public string Description { get; set; } = "";
    }

    // A card of this bank (PAN 627412...) draws on its Deposit; a card of another bank on its own Balance.
    public class BankCard
    {
        public string Pan { get; set; }
        public string Expiry { get; set; }          // Persian year/month, e.g. "1408/06"
        public string Cvv2 { get; set; }
        public string InternetPin { get; set; }
        public string Pin2 { get; set; }
        public string Deposit { get; set; }
        public decimal Balance { get; set; }
        public DateTime IssueDate { get; set; }
        public bool Blocked { get; set; }
        public List<CardMove> Transactions { get; set; } = new List<CardMove>();
        [JsonIgnore] public Customer Owner { get; set; }
        [JsonIgnore] public bool OfThisBank => Pan.StartsWith(Bank.CardPrefix);
        [JsonIgnore] public DateTime ExpireDate => Bank.EndOfPersianMonth(Expiry);
    }

    public class CardMove
    {
        public DateTime Date { get; set; }
        public string Type { get; set; }            // DEBIT or CREDIT
        public string Activity { get; set; }        // TRANSFER, TOPUP, PIN, BILL, LOAN, CHARITY, PURCHASE
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public string Opponent { get; set; }
        public string OpponentName { get; set; }
    }

    public class BankLoan
    {
        public string Number { get; set; }
        public string CbNumber { get; set; }
        public string Type { get; set; }
        public string PersianName { get; set; }
        public string Status { get; set; }
        public DateTime BeginDate { get; set; }
        public decimal Amount { get; set; }
        public string Deposit { get; set; }
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
        public int InstalmentCount { get; set; }
        public decimal InstalmentAmount { get; set; }
        public int PaidCount { get; set; }
        public decimal DiscountPercent { get; set; }
        public List<Instalment> Instalments { get; set; } = new List<Instalment>();
        [JsonIgnore] public Customer Owner { get; set; }
        [JsonIgnore] public decimal Unpaid => Instalments.Sum(i => i.Amount - i.Paid);
    }

    public class Instalment
    {
        public DateTime Due { get; set; }
        public decimal Amount { get; set; }
        public decimal Paid { get; set; }
    }

    // The customer's last accelerated (card, no session) payment: served as Transaction by Calsalin.
    public class AcceleratedPayment
    {
        public string LoanNumber { get; set; }
        public string DepositNumber { get; set; }
        public string ResNumber { get; set; }
        public string RefNumber { get; set; }
        public decimal Amount { get; set; }
        public int CalsalinActionType { get; set; }   // 1 loan instalment, 2 transfer to a deposit
        public string NTRefNumber { get; set; }
        public int MainActionType { get; set; }       // the IsNormalTransfer flag the app sent
    }

    public class CharityInfo { public int CharityID { get; set; } public string CharityName { get; set; } public int Code { get; set; } public double Lat { get; set; } public double Lng { get; set; } public double Distance { get; set; } public int CityID { get; set; } public int ProvinceID { get; set; } public string AccountNumber { get; set; } }
    public class InterestRate { public int Code { get; set; } public string Name { get; set; } public int Rate { get; set; } }
    public class ChargeType { public int SimChargeTypeID { get; set; } public string ServiceID { get; set; } public string ForeignTitle { get; set; } public string Title { get; set; } public decimal Amount { get; set; } }
    public class TableVersion { public int TbVersionID { get; set; } public string Name { get; set; } public string version { get; set; } public bool IsUpdated { get; set; } public int Code { get; set; } }
    public class CurrencyRate { public string Title { get; set; } public string Category { get; set; } public int Value { get; set; } }
    public class AppSettings { public int Code { get; set; } public string DayMessage { get; set; } public string VersionName { get; set; } public int VersionCode { get; set; } public bool IsDisable { get; set; } public string DisableDescription { get; set; } public string UpdateLinkAddress { get; set; } public string UpdateDescription { get; set; } public bool ForceUpdate { get; set; } public string HelpContent { get; set; } public bool IsCalsalin { get; set; } }
    public class Comment { public DateTime Date { get; set; } public string CustomerCode { get; set; } public string Type { get; set; } public string Description { get; set; } public string Reference { get; set; } }
    public class Session { public string Id { get; set; } public Customer Customer { get; set; } public DateTime Expires { get; set; } }

    public class Bank
    {
        public const string CardPrefix = "627412";
        public static readonly string[] BlockReasons = { "FORGET", "ROBBERY", "FRAUD", "LOSS" };
        private static readonly PersianCalendar Persian = new PersianCalendar();

        public long FirstReference { get; set; } = 100001;
        public List<Customer> Customers { get; set; } = new List<Customer>();
        public List<CharityInfo> Charities { get; set; } = new List<CharityInfo>();
        public List<InterestRate> InterestRates { get; set; } = new List<InterestRate>();
        public List<ChargeType> ChargeTypes { get; set; } = new List<ChargeType>();
        public List<TableVersion> TableVersions { get; set; } = new List<TableVersion>();
        public List<CurrencyRate> CurrencyRates { get; set; } = new List<CurrencyRate>();
        public AppSettings Settings { get; set; } = new AppSettings();
        [JsonIgnore] public List<Comment> Comments { get; } = new List<Comment>();
        [JsonIgnore] public HashSet<string> PaidBills { get; } = new HashSet<string>();
        [JsonIgnore] public ConcurrentDictionary<string, Session> Sessions { get; } = new ConcurrentDictionary<string, Session>();
        [JsonIgnore] public TimeSpan SessionTimeout { get; set; } = TimeSpan.FromMinutes(15);
        // The bank's "now" (local time, no offset in JSON); tests may move it, e.g. to expire sessions or cards.
        [JsonIgnore] public Func<DateTime> Clock { get; set; } = () => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
        private long _nextReference;
        private long _nextSerial = 1;

        public static Bank Load(string path)
        {
            var bank = JsonSerializer.Deserialize<Bank>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            bank._nextReference = bank.FirstReference;
            foreach (var customer in bank.Customers)
            {
                foreach (var deposit in customer.Deposits)
                {
                    deposit.Owner = customer;
                    // Seeded rows carry only amounts: the running balance is worked back from the current one.
                    var balance = deposit.Balance;
                    foreach (var row in deposit.Statement.OrderByDescending(r => r.Date))
                    {
                        row.Balance = balance;
                        balance -= row.Amount;
                    }
                    foreach (var row in deposit.Statement.OrderBy(r => r.Date))
                    {
                        row.Serial = bank._nextSerial++;
                        row.Reference ??= bank.NextReference();
                    }
                    foreach (var book in deposit.Chequebooks)
                        for (var n = book.FirstLeaf; n < book.FirstLeaf + book.PageCount; n++)
                            if (book.Leaves.All(l => l.Number != n.ToString()))
                                book.Leaves.Add(new ChequeLeaf { Number = n.ToString(), RegisterDate = book.IssueDate, ChangeStatusDate = book.IssueDate });
                    foreach (var book in deposit.Chequebooks)
                    {
                        book.Leaves.Sort((a, b) => string.CompareOrdinal(a.Number, b.Number));
                        foreach (var leaf in book.Leaves.Where(l => l.RegisterDate == default))
                            leaf.RegisterDate = book.IssueDate;
                    }
                }
                foreach (var card in customer.Cards)
                    card.Owner = customer;
                foreach (var loan in customer.Loans)
                {
                    loan.Owner = customer;
                    if (loan.Instalments.Count == 0)
                        for (var i = 0; i < loan.InstalmentCount; i++)
                            loan.Instalments.Add(new Instalment { Due = loan.BeginDate.AddMonths(i + 1), Amount = loan.InstalmentAmount, Paid = i < loan.PaidCount ? loan.InstalmentAmount : 0 });
                }
            }
            return bank;
        }

        // ---- look-ups and helpers --------------------------------------------------------------------------------

        public Customer Customer(string code) => Customers.FirstOrDefault(c => c.Code == code);
        public Deposit FindDeposit(string number) => Customers.SelectMany(c => c.Deposits).FirstOrDefault(d => d.Number == number?.Trim());
        public BankCard FindCard(string pan) => Customers.SelectMany(c => c.Cards).FirstOrDefault(c => c.Pan == pan?.Replace("-", "").Trim());
        public BankLoan FindLoan(string number) => Customers.SelectMany(c => c.Loans).FirstOrDefault(l => l.Number == number?.Trim());

        public string NextReference() => (_nextReference++).ToString();

        public static string Shamsi(DateTime date) =>
            $"{Persian.GetYear(date):0000}/{Persian.GetMonth(date):00}/{Persian.GetDayOfMonth(date):00}";

        public static DateTime EndOfPersianMonth(string yearMonth)
        {
            var parts = yearMonth.Split('/');
            int year = int.Parse(parts[0]), month = int.Parse(parts[1]);
            return Persian.ToDateTime(year, month, Persian.GetDaysInMonth(year, month), 23, 59, 59, 0);
        }

        public static decimal Amount(string text)
        {
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) || amount <= 0 || amount != decimal.Truncate(amount))
                throw new BankError("مبلغ وارد شده معتبر نیست");
            return (long)amount;
        }

        private Deposit OwnDeposit(Customer customer, string number)
        {
            var deposit = FindDeposit(number) ?? throw new BankError("شماره سپرده معتبر نیست");
            if (deposit.Owner != customer)
                throw new BankError("سپرده انتخاب شده متعلق به شما نیست");
            return deposit;
        }

        private void Debit(Deposit deposit, decimal amount, string description, string reference)
        {
            if (deposit.Available < amount)
                throw new BankError("موجودی سپرده کافی نیست");
            deposit.Balance -= amount;
            deposit.Statement.Add(new StatementRow { Date = Clock(), Amount = -amount, Balance = deposit.Balance, Description = description, Reference = reference, Serial = _nextSerial++ });
        }

        private void Credit(Deposit deposit, decimal amount, string description, string reference)
        {
            deposit.Balance += amount;
            deposit.Statement.Add(new StatementRow { Date = Clock(), Amount = amount, Balance = deposit.Balance, Description = description, Reference = reference, Serial = _nextSerial++ });
        }

        // Money leaving or reaching a card: its deposit for a card of this bank, else its own balance.
        private void DebitCard(BankCard card, decimal amount, string activity, string description, string opponent, string opponentName, string reference)
        {
            if (card.OfThisBank)
                Debit(FindDeposit(card.Deposit), amount, description, reference);
            else if (card.Balance < amount)
                throw new BankError("موجودی کارت کافی نیست");
            else
                card.Balance -= amount;
            card.Transactions.Add(new CardMove { Date = Clock(), Type = "DEBIT", Activity = activity, Amount = amount, Description = description, Opponent = opponent, OpponentName = opponentName });
        }

        private void CreditCard(BankCard card, decimal amount, string activity, string description, string opponent, string opponentName, string reference)
        {
            if (card.OfThisBank)
                Credit(FindDeposit(card.Deposit), amount, description, reference);
            else
                card.Balance += amount;
            card.Transactions.Add(new CardMove { Date = Clock(), Type = "CREDIT", Activity = activity, Amount = amount, Description = description, Opponent = opponent, OpponentName = opponentName });
        }

        // The app sends the expiry as Persian year then month, joined: "0806", "806" (unpadded year) or "140806".
        private static bool SameExpiry(BankCard card, string sent)
        {
            var digits = new string((sent ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length < 3)
                return false;
            var parts = card.Expiry.Split('/');
            return int.Parse(digits.Substring(digits.Length - 2)) == int.Parse(parts[1])
                && int.Parse(digits.Substring(0, digits.Length - 2)) % 100 == int.Parse(parts[0]) % 100;
        }

        // A card used with its second PIN (or internet PIN), CVV2 and expiry; cards of other banks too.
        public BankCard CheckCard(string pan, string expiry, string cvv2, string pin, bool internetPin = false)
        {
            var card = FindCard(pan) ?? throw new BankError("شماره کارت معتبر نیست");
            if (card.Blocked)
                throw new BankError("کارت مسدود شده است");
            if (card.ExpireDate < Clock())
                throw new BankError("تاریخ اعتبار کارت به پایان رسیده است");
            if (!SameExpiry(card, expiry))
                throw new BankError("تاریخ انقضای کارت اشتباه است");
            if (card.Cvv2 != cvv2?.Trim())
                throw new BankError("کد CVV2 اشتباه است");
            if ((internetPin ? card.InternetPin : card.Pin2) != pin?.Trim())
                throw new BankError(internetPin ? "رمز اینترنتی کارت اشتباه است" : "رمز دوم کارت اشتباه است");
            return card;
        }

        // ---- sessions and credentials ----------------------------------------------------------------------------

        public Session Login(string username, string password)
        {
            var customer = Customers.FirstOrDefault(c => c.Username != null && c.Username == username && c.Password == password);
            if (customer == null)
            {
                Console.WriteLine($"Login {username}: refused");
                return null;
            }
            var session = new Session { Id = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)), Customer = customer, Expires = Clock() + SessionTimeout };
            Sessions[session.Id] = session;
            Console.WriteLine($"Login {username}: customer {customer.Code}, session {session.Id}");
            return session;
        }

        // The customer of a live session (each use extends it); otherwise the session-expired error 1100.
        public Customer SessionCustomer(string sessionId, string customerCode)
        {
            if (string.IsNullOrEmpty(sessionId) || !Sessions.TryGetValue(sessionId, out var session) || session.Expires < Clock()
                || (!string.IsNullOrEmpty(customerCode) && customerCode != session.Customer.Code))
            {
                if (!string.IsNullOrEmpty(sessionId))
                    Sessions.TryRemove(sessionId, out _);
                throw new BankError("نشست شما به پایان رسیده است، لطفا دوباره وارد شوید", 1100);
            }
            session.Expires = Clock() + SessionTimeout;
            return session.Customer;
        }

        public void ChangePassword(Customer customer, string current, string fresh)
        {
            if (customer.Password != current)
                throw new BankError("رمز عبور فعلی اشتباه است");
            if (string.IsNullOrWhiteSpace(fresh) || fresh.Length < 6)
                throw new BankError("رمز عبور جدید باید حداقل ۶ کاراکتر باشد");
            customer.Password = fresh;
            Console.WriteLine($"ChangePassword {customer.Username}");
        }

        public void ChangeUserName(Customer customer, string current, string fresh)
        {
            if (customer.Username != current)
                throw new BankError("نام کاربری فعلی اشتباه است");
            if (string.IsNullOrWhiteSpace(fresh) || fresh.Length < 3)
                throw new BankError("نام کاربری جدید معتبر نیست");
            if (Customers.Any(c => c != customer && c.Username == fresh))
                throw new BankError("این نام کاربری قبلا ثبت شده است");
            Console.WriteLine($"ChangeUserName {customer.Username} -> {fresh}");
            customer.Username = fresh;
        }

        // ---- deposits --------------------------------------------------------------------------------------------

        public string OwnerName(string number)
        {
            var deposit = FindDeposit(number) ?? throw new BankError("شماره سپرده معتبر نیست");
            Console.WriteLine($"OwnerName {deposit.Number}: {deposit.Owner.FullName}");
            return deposit.Owner.FullName;
        }

        public string Transfer(Customer customer, string source, string destination, string amountText, string description)
        {
            var from = OwnDeposit(customer, source);
            var to = FindDeposit(destination) ?? throw new BankError("شماره سپرده مقصد معتبر نیست");
            if (from == to)
                throw new BankError("سپرده مبدا و مقصد یکسان است");
            var amount = Amount(amountText);
            var reference = NextReference();
            Debit(from, amount, string.IsNullOrWhiteSpace(description) ? "انتقال به " + to.Number : description, reference);
            Credit(to, amount, string.IsNullOrWhiteSpace(description) ? "انتقال از " + from.Number : description, reference);
            Console.WriteLine($"Transfer {from.Number} -> {to.Number}: {amount}, tracking {reference}");
            return reference;
        }

        // type "count": the last `count` rows; type "date": rows from fromDate up to (not including) toDate, both
        // as the app writes them (en-US DateTime text). Oldest first: the app reverses the list.
        public List<StatementRow> Statement(Customer customer, string type, string number, string countText, string fromText, string toText)
        {
            var deposit = OwnDeposit(customer, number);
            var rows = deposit.Statement.OrderBy(r => r.Date).ThenBy(r => r.Serial).ToList();
            var enUs = new CultureInfo("en-US");
            if (type == "count")
            {
                if (!int.TryParse(countText, out var count) || count <= 0)
                    throw new BankError("تعداد گردش درخواستی معتبر نیست");
                rows = rows.Skip(Math.Max(0, rows.Count - count)).ToList();
            }
            else if (type == "date")
            {
                if (!DateTime.TryParse(fromText, enUs, DateTimeStyles.None, out var from) || !DateTime.TryParse(toText, enUs, DateTimeStyles.None, out var to))
                    throw new BankError("تاریخ وارد شده معتبر نیست");
                if (from > to)
                    throw new BankError("تاریخ شروع بعد از تاریخ پایان است");
                rows = rows.Where(r => r.Date >= from && r.Date < to).ToList();
            }
            else
                throw new BankError("نوع گزارش گردش حساب معتبر نیست");
            Console.WriteLine($"Statement {deposit.Number} ({type}): {rows.Count} rows");
            return rows;
        }

        // ---- loans -----------------------------------------------------------------------------------------------

        public BankLoan OwnLoan(Customer customer, string number)
        {
            var loan = FindLoan(number) ?? throw new BankError("شماره تسهیلات معتبر نیست");
            if (loan.Owner != customer)
                throw new BankError("تسهیلات انتخاب شده متعلق به شما نیست");
            return loan;
        }

        public BankLoan AnyLoan(string number) => FindLoan(number) ?? throw new BankError("شماره تسهیلات معتبر نیست");

        private static void CheckPayable(BankLoan loan, decimal amount)
        {
            if (loan.Status != "ACTIVE" || loan.Unpaid == 0)
                throw new BankError("این تسهیلات بدهی پرداخت نشده ندارد");
            if (amount > loan.Unpaid)
                throw new BankError("مبلغ بیشتر از مانده بدهی تسهیلات است");
        }

        // The amount goes to the oldest unpaid instalments first; a loan paid off is SETTLED.
        private void PayInstalments(BankLoan loan, decimal amount)
        {
            CheckPayable(loan, amount);
            foreach (var instalment in loan.Instalments.OrderBy(i => i.Due))
            {
                var part = Math.Min(amount, instalment.Amount - instalment.Paid);
                instalment.Paid += part;
                amount -= part;
            }
            if (loan.Unpaid == 0)
                loan.Status = "SETTLED";
        }

        public string PayLoan(Customer customer, string amountText, string depositNumber, string loanNumber)
        {
            var deposit = OwnDeposit(customer, depositNumber);
            var loan = AnyLoan(loanNumber);
            var amount = Amount(amountText);
            CheckPayable(loan, amount);
            var reference = NextReference();
            Debit(deposit, amount, "پرداخت قسط تسهیلات " + loan.Number, reference);
            PayInstalments(loan, amount);
            Console.WriteLine($"PayLoan {loan.Number} from {deposit.Number}: {amount}, tracking {reference}, unpaid now {loan.Unpaid}");
            return reference;
        }

        // ---- cards -----------------------------------------------------------------------------------------------

        public BankCard OwnCard(Customer customer, string pan)
        {
            var card = FindCard(pan) ?? throw new BankError("شماره کارت معتبر نیست");
            if (card.Owner != customer || !card.OfThisBank)
                throw new BankError("کارت انتخاب شده متعلق به شما نیست");
            return card;
        }

        public string CardTransfer(Customer customer, string amountText, string destinationPan, string expiry, string pan, string internetPin, string cvv2)
        {
            var card = CheckCard(pan, expiry, cvv2, internetPin, internetPin: true);
            var destination = FindCard(destinationPan) ?? throw new BankError("شماره کارت مقصد معتبر نیست");
            if (destination.Blocked)
                throw new BankError("کارت مقصد مسدود شده است");
            if (destination == card)
                throw new BankError("کارت مبدا و مقصد یکسان است");
            var amount = Amount(amountText);
            var reference = NextReference();
            DebitCard(card, amount, "TRANSFER", "انتقال کارت به کارت به " + destination.Pan, destination.Pan, destination.Owner.FullName, reference);
            CreditCard(destination, amount, "TRANSFER", "انتقال کارت به کارت از " + card.Pan, card.Pan, card.Owner.FullName, reference);
            Console.WriteLine($"CardTransfer {card.Pan} -> {destination.Pan}: {amount}, tracking {reference}");
            return reference;
        }

        public void Hot(Customer customer, string pan)
        {
            var card = OwnCard(customer, pan);
            if (card.Blocked)
                throw new BankError("کارت قبلا مسدود شده است");
            card.Blocked = true;
            Console.WriteLine($"Hot card {card.Pan}: blocked");
        }

        public string TopUp(string expiry, string pin2, string cvv2, string pan, string amountText, string mobile)
        {
            var card = CheckCard(pan, expiry, cvv2, pin2);
            if (mobile == null || !Regex.IsMatch(mobile.Trim(), @"^09\d{9}$"))
                throw new BankError("شماره تلفن همراه معتبر نیست");
            var amount = Amount(amountText);
            if (amount < 10000 || amount > 10000000)
                throw new BankError("مبلغ شارژ باید بین ۱۰,۰۰۰ و ۱۰,۰۰۰,۰۰۰ ریال باشد");
            var reference = NextReference();
            DebitCard(card, amount, "TOPUP", "شارژ مستقیم " + mobile.Trim(), mobile.Trim(), "", reference);
            Console.WriteLine($"TopUp {mobile.Trim()} by {card.Pan}: {amount}, reference {reference}");
            return reference;
        }

        // A charge PIN purchase: the reply carries the PIN itself, which the app shows and logs.
        public string PinCharge(string cvv2, string pan, string pin2, string expiry, string serviceId)
        {
            var card = CheckCard(pan, expiry, cvv2, pin2);
            var type = ChargeTypes.FirstOrDefault(t => t.ServiceID == serviceId?.Trim()) ?? throw new BankError("نوع شارژ انتخاب شده معتبر نیست");
            var reference = NextReference();
            var pin = string.Concat(Enumerable.Range(0, 16).Select(_ => RandomNumberGenerator.GetInt32(10)));
            DebitCard(card, type.Amount, "PIN", "خرید " + type.Title, type.ServiceID, "", reference);
            Console.WriteLine($"PinCharge {type.ServiceID} by {card.Pan}: {type.Amount}, reference {reference}, PIN {pin}");
            return pin;
        }

        // Iranian bill: the last digit of the bill id is a mod-11 check digit; the amount (in thousands of rials)
        // sits where the app reads it: characters 15-20 of bill id + zeros + payment id padded to 26.
        public static long BillAmount(string billId, string paymentId)
        {
            if (billId == null || paymentId == null || !Regex.IsMatch(billId, @"^\d{6,13}$") || !Regex.IsMatch(paymentId, @"^\d{6,13}$"))
                throw new BankError("شناسه قبض یا شناسه پرداخت معتبر نیست");
            if (CheckDigit(billId.Substring(0, billId.Length - 1)) != billId[billId.Length - 1] - '0')
                throw new BankError("شناسه قبض معتبر نیست");
            var barcode = billId + new string('0', Math.Max(0, 26 - billId.Length - paymentId.Length)) + paymentId;
            return long.Parse(barcode.Substring(15, 6)) * 1000;
        }

        public static int CheckDigit(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
                sum += (digits[digits.Length - 1 - i] - '0') * (i % 6 + 2);
            var rest = sum % 11;
            return rest < 2 ? 0 : 11 - rest;
        }

        public string Bill(string expiry, string pin2, string cvv2, string pan, string amountText, string billId, string paymentId)
        {
            var card = CheckCard(pan, expiry, cvv2, pin2);
            billId = billId?.Trim().TrimStart('0');
            paymentId = paymentId?.Trim().TrimStart('0');
            var due = BillAmount(billId, paymentId);
            if (due == 0 || Amount(amountText) != due)
                throw new BankError("مبلغ با شناسه پرداخت قبض مطابقت ندارد");
            if (PaidBills.Contains(billId + "/" + paymentId))
                throw new BankError("این قبض قبلا پرداخت شده است");
            var reference = NextReference();
            DebitCard(card, due, "BILL", "پرداخت قبض " + billId, billId, "", reference);
            PaidBills.Add(billId + "/" + paymentId);
            Console.WriteLine($"Bill {billId}/{paymentId} by {card.Pan}: {due}, reference {reference}");
            return reference;
        }

        // Accelerated payment by card (no login needed): an instalment of loanNumber when it names a loan
        // (a dotted number), else a transfer to destinationDeposit. Remembered as the customer's Calsalin transaction.
        public string NTLoan(Customer sessionCustomer, string expiry, string pin2, string cvv2, string pan, string amountText, string destinationDeposit, string isNormalTransfer, string loanNumber)
        {
            var card = CheckCard(pan, expiry, cvv2, pin2);
            var amount = Amount(amountText);
            var reference = NextReference();
            var payment = new AcceleratedPayment { RefNumber = reference, ResNumber = NextReference(), NTRefNumber = "NT" + reference, Amount = amount, MainActionType = int.TryParse(isNormalTransfer, out var flag) ? flag : 0 };
            if (loanNumber != null && loanNumber.Contains('.'))
            {
                var loan = AnyLoan(loanNumber);
                CheckPayable(loan, amount);
                DebitCard(card, amount, "LOAN", "پرداخت قسط تسهیلات " + loan.Number, loan.Number, loan.Owner.FullName, reference);
                PayInstalments(loan, amount);
                payment.LoanNumber = loan.Number;
                payment.DepositNumber = loan.Deposit;
                payment.CalsalinActionType = 1;
                Console.WriteLine($"NTLoan {card.Pan} -> loan {loan.Number}: {amount}, reference {reference}, unpaid now {loan.Unpaid}");
            }
            else
            {
                var deposit = FindDeposit(destinationDeposit) ?? throw new BankError("شماره سپرده مقصد معتبر نیست");
                DebitCard(card, amount, "TRANSFER", "انتقال به سپرده " + deposit.Number, deposit.Number, deposit.Owner.FullName, reference);
                Credit(deposit, amount, "انتقال از کارت " + card.Pan, reference);
                payment.DepositNumber = deposit.Number;
                payment.CalsalinActionType = 2;
                Console.WriteLine($"NTLoan {card.Pan} -> deposit {deposit.Number}: {amount}, reference {reference}");
            }
            (sessionCustomer ?? card.Owner).LastAccelerated = payment;
            return reference;
        }

        // ---- charity, cheques, comments --------------------------------------------------------------------------

        public string PayCharity(Customer customer, string code, string amountText, string depositNumber)
        {
            var charity = Charities.FirstOrDefault(c => c.Code.ToString() == code?.Trim()) ?? throw new BankError("موسسه خیریه انتخاب شده معتبر نیست");
            var deposit = OwnDeposit(customer, depositNumber);
            var amount = Amount(amountText);
            var reference = NextReference();
            Debit(deposit, amount, "کمک به " + charity.CharityName, reference);
            var target = FindDeposit(charity.AccountNumber);
            if (target != null)
                Credit(target, amount, "کمک از " + customer.FullName, reference);
            Console.WriteLine($"PayCharity {charity.Code} from {deposit.Number}: {amount}, reference {reference}");
            return reference;
        }

        public Chequebook OwnChequebook(Customer customer, string depositNumber, string bookNumber)
        {
            var deposit = OwnDeposit(customer, depositNumber);
            return deposit.Chequebooks.FirstOrDefault(b => b.Number.ToString() == bookNumber?.Trim()) ?? throw new BankError("شماره دسته چک معتبر نیست");
        }

        public List<Chequebook> Chequebooks(Customer customer, string depositNumber) => OwnDeposit(customer, depositNumber).Chequebooks;

        public void BlockCheque(Customer customer, string depositNumber, string chequeNumber, string reason)
        {
            var deposit = OwnDeposit(customer, depositNumber);
            var leaf = deposit.Chequebooks.SelectMany(b => b.Leaves).FirstOrDefault(l => l.Number == chequeNumber?.Trim()) ?? throw new BankError("شماره برگ چک معتبر نیست");
            if (!BlockReasons.Contains(reason))
                throw new BankError("علت مسدودی چک معتبر نیست");
            if (leaf.Status == "PERMANENT_BLOCKED")
                throw new BankError("این برگ چک قبلا مسدود شده است");
            if (leaf.Status == "PASS" || leaf.Status == "PARTIAL_CASH")
                throw new BankError("چک وصول شده قابل مسدودی نیست");
            leaf.Status = "PERMANENT_BLOCKED";
            leaf.Description = reason;
            leaf.ChangeStatusDate = Clock();
            Console.WriteLine($"Cheque {deposit.Number}/{leaf.Number}: blocked ({reason})");
        }

        public string SendComment(Customer customer, string type, string description)
        {
            if (string.IsNullOrWhiteSpace(description))
                throw new BankError("متن پیام را وارد کنید");
            var comment = new Comment { Date = Clock(), CustomerCode = customer?.Code, Type = type, Description = description, Reference = NextReference() };
            Comments.Add(comment);
            Console.WriteLine($"Comment ({type}) from {customer?.Code ?? "guest"}: {description}, reference {comment.Reference}");
            return comment.Reference;
        }
    }
}
