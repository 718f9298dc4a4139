/*
 * Shows a Persian-calendar date picker made of three scrolling lists for year, month and day, a
 * header label that spells out the chosen date, and OK and Cancel buttons that re-raise public
 * events. setup converts a Gregorian DateTime through PerCalPlus into the yearDefault,
 * monthDefault and dayDefault fields. It then fills the year and day row lists with a blank row at
 * each end, builds every view and centres each list on its value. Tapping a row or scrolling rows
 * into view changes those fields, and setHeaderText then rewrites the header, recentres the lists
 * and switches the day list between 31 and 30 days. setup must run before any other instance
 * member, because the view fields stay null until it does.
 */
using PersianCalendarPlus;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace AlteDor
{
    public class DatePickerPersian : StackLayout
    {
        /// <summary>
        /// First real year in the year list. Index 0 holds a blank row, so year Y sits at index Y -
        /// startYear + 1; for example, 1400 is at index 9.
        /// </summary>
        private const int startYear = 1392;

        /// <summary>
        /// Raised by okButton_Clicked with the OK button as sender. It is raised directly, so a
        /// handler must be attached before the button is clicked.
        /// </summary>
        public event EventHandler okButton_ClickedEvent;

        /// <summary>
        /// Raised the same way by the Cancel button, and it likewise needs a handler before a
        /// click.
        /// </summary>
        public event EventHandler cancelButton_ClickedEvent;

        /// <summary>
        /// Holder whose items collection is the day list's source. Because that collection is an
        /// ObservableCollection, rows that setHeaderText adds or removes show up without resetting
        /// ItemsSource.
        /// </summary>
        private Day dayViewModel = new Day();

        /// <summary>
        /// Year rows built by setupYear and used as yearList's ItemsSource; centerLists indexes
        /// into it directly.
        /// </summary>
        private List<Year> years = new List<Year>();

        private List<Day> days = new List<Day>();

        /// <summary>
        /// Month rows shared by every instance. Each code equals its index, and the blank rows at
        /// codes 0 and 13 let the first and last real months scroll to the centre.
        /// </summary>
        public static List<Month> months = new List<Month> { new Month
            {
                name="",
                code=0
            }, new Month
            {
                name ="فروردین",
                code=1
            }, new Month
            {
                name ="اردیبهشت",
                code =2
            }, new Month {
                name="خرداد",
                code=3
            },
            new Month {
                name ="تیر",
                code=4
            }, new Month {
                name ="مرداد",
                code =5
            }, new Month {
                name ="شهریور",
                code =6
            }, new Month {
                name ="مهر",
                code =7
            },
            new Month {
                name="آبان",
                code=8
            }, new Month {
                name ="آذر",
                code =9
            }, new Month {
                name ="دی",
                code=10
            }, new Month {
                name="بهمن",
                code=11
            },
            new Month {
                name="اسفند",
                code=12
            },
            new Month {
                name="",
                code =13
            }
        };

        /// <summary>
        /// The currently chosen year, month and day, as Persian calendar numbers. setup sets them
        /// first from its date, and the list handlers change them afterwards.
        /// </summary>
        private int yearDefault;

        private int monthDefault;

        private int dayDefault;

        private string headerText;

        /// <summary>
        /// This and the other view fields stay null until setup creates them, and the handlers and
        /// centerLists assume they exist.
        /// </summary>
        private Label header = null;

        private Button okButton = null;

        private Button cancelButton = null;

        private ListView yearList = null;

        private ListView monthList = null;

        private ListView dayList = null;

        public DatePickerPersian()
        {
        }

        /// <summary>
        /// Returns the chosen date as the header shows it, in the form "day - month name - year".
        /// It throws if setup has not run, because header is still null.
        /// </summary>
        public string getDateName()
        {
            return header.Text;
        }

        private void okButton_Clicked(object sender, EventArgs e)
        {
            this.okButton_ClickedEvent(sender, e);
        }

        private void cancelButton_Clicked(object sender, EventArgs e)
        {
            this.cancelButton_ClickedEvent(sender, e);
        }

        /// <summary>
        /// Runs as a year row scrolls into view and moves yearDefault to the row beside it, on the
        /// side of the current value, so scrolling steps the choice one row at a time. For example,
        /// with yearDefault 1400, row 1398 appearing gives 1399. The blank row 1391 appearing gives
        /// 1392, so a blank row never becomes the value. An equal code leaves the value unchanged.
        /// </summary>
        private void yearList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                Year year = (Year)e.Item;
                if (this.yearDefault > year.code)
                {
                    this.yearDefault = year.code + 1;
                }
                else if (this.yearDefault < year.code)
                {
                    this.yearDefault = year.code - 1;
                }


                // When the header changes, setHeaderText recentres the lists, which can bring
                // further rows into view and run this handler again.
                this.setHeaderText();
            }
        }

        /// <summary>
        /// Uses the same stepping rule as the year handler, on month codes: the blank rows 0 and 13
        /// appearing give 1 and 12.
        /// </summary>
        private void monthList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                Month month = (Month)e.Item;
                if (this.monthDefault > month.code)
                {
                    this.monthDefault = month.code + 1;
                }
                else if (this.monthDefault < month.code)
                {
                    this.monthDefault = month.code - 1;
                }

                this.setHeaderText();
            }
        }

        /// <summary>
        /// Uses the same stepping rule on day codes: the blank rows at code 0 and at the last index
        /// give 1 and the last real day.
        /// </summary>
        private void dayList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                Day day = (Day)e.Item;
                if (this.dayDefault > day.code)
                {
                    this.dayDefault = day.code + 1;
                }
                else if (this.dayDefault < day.code)
                {
                    this.dayDefault = day.code - 1;
                }

                this.setHeaderText();
            }
        }

        /// <summary>
        /// Tapping a day centres all three lists on it while keeping the current year and month; a
        /// blank row is centred but not chosen. The selection is cleared afterwards so the row
        /// shows no highlight and can be tapped again. That clearing raises ItemSelected again with
        /// a null item, which the null check ignores.
        /// </summary>
        private void dayList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                Day day = (Day)e.SelectedItem;
                // Day codes equal their list index, so the code is passed straight to centerLists.
                this.centerLists(this.yearDefault - startYear + 1, this.monthDefault, day.code);
                if (!day.name.Equals(""))
                {
                    this.dayDefault = day.code;
                    this.setHeaderText();
                }
            }

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Month version of the tap handler; month.code doubles as the row's index in months.
        /// </summary>
        private void monthList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                Month month = (Month)e.SelectedItem;
                // Centres on the tapped month while keeping the current year and day.
                this.centerLists(this.yearDefault - startYear + 1, month.code, dayDefault);
                if (!month.name.Equals(""))
                {
                    this.monthDefault = month.code;
                    this.setHeaderText();
                }
            }

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Year version of the tap handler. The year's row index is derived from its code; for
        /// example, 1395 gives index 4.
        /// </summary>
        private void yearList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                Year year = (Year)e.SelectedItem;
                this.centerLists(year.code - startYear + 1, this.monthDefault, dayDefault);
                if (!year.name.Equals(""))
                {
                    // A non-blank year row's name is its code written out, so this parse yields
                    // year.code.
                    this.yearDefault = int.Parse(year.name);
                    this.setHeaderText();
                }
            }

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Builds the whole picker for a Gregorian date. Calling it again clears and rebuilds the
        /// content, while handlers added to the two public events stay attached.
        /// </summary>
        public void setup(DateTime date)
        {
            this.Children.Clear();
            // The short Persian form is split on '/' into year, month and day, which are parsed in
            // that order below.
            string[] array = PerCalPlus.GregorianDateToPersian(date).Split('/');
            this.headerText = PerCalPlus.GregorianDateToPersianLong(date);
            this.yearDefault = int.Parse(array[0]);
            this.monthDefault = int.Parse(array[1]);
            this.dayDefault = int.Parse(array[2]);
            // The header joins the day, the month name and the year with " - ", the same form
            // setHeaderText writes. months is indexed by month number.
            this.headerText = this.dayDefault.ToString() + " - " + months[this.monthDefault].name + " - " + this.yearDefault.ToString();
            // Years run from startYear to 1400, or to the starting date's year when that is later;
            // a date before startYear gives a negative index in centerLists.
            this.setupYear(Math.Max(1400, this.yearDefault));
            // Months 1 to 6 get 31 days and months 7 to 12 get 30. updateDay(31) gives 33 rows and
            // updateDay(30) gives 32, the two counts setHeaderText checks when the month changes.
            if (this.monthDefault <= 6)
            {
                this.updateDay(31);
            }

            if (this.monthDefault > 6)
            {
                this.updateDay(30);
            }

                // The header label is kept in the header field, which setHeaderText and
                // getDateName read.
                Label headerLabel = new Label();
                headerLabel.Text = this.headerText;
                headerLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                headerLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                headerLabel.VerticalOptions = LayoutOptions.Center;
                headerLabel.TextColor = Color.Green;
                headerLabel.HeightRequest = 50.0;
                header = headerLabel;
                Button okBtn = new Button();
                okBtn.Text = "تایید";
                okBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                okBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
                okBtn.VerticalOptions = LayoutOptions.Center;
                okBtn.TextColor = Color.White;
                okBtn.BackgroundColor = Color.Green;
                okBtn.HeightRequest = 50.0;
                okButton = okBtn;
                Button cancelBtn = new Button();
                cancelBtn.Text = "انصراف";
                cancelBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                cancelBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
                cancelBtn.VerticalOptions = LayoutOptions.Center;
                cancelBtn.TextColor = Color.White;
                cancelBtn.BackgroundColor = Color.Red;
                cancelBtn.HeightRequest = 50.0;
                cancelButton = cancelBtn;

                // Each list shows its rows' name property in a teal label, so blank rows render as
                // empty cells.
                ListView yearList = new ListView();
            yearList.BackgroundColor = Color.White;
                yearList.ItemsSource = this.years;
                yearList.HorizontalOptions = LayoutOptions.CenterAndExpand;
                yearList.VerticalOptions = LayoutOptions.Center;
                yearList.HeightRequest = 100.0;
                yearList.ItemTemplate = new DataTemplate(delegate
                {
                    Label label = new Label();
                    label.TextColor = Color.Teal;
                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    label.VerticalOptions = LayoutOptions.Center;
                    label.SetBinding(Label.TextProperty, "name");
                    Xamarin.Forms.ViewCell viewCell = new Xamarin.Forms.ViewCell();
                    StackLayout stackLayout = new StackLayout();
                    stackLayout.Padding = new Thickness(0.0, 5.0);
                    stackLayout.HeightRequest = 100.0;
                    stackLayout.Orientation = StackOrientation.Vertical;
                    stackLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    stackLayout.Children.Add(label);
                    viewCell.View = stackLayout;
                    return viewCell;
                });
            this.yearList = yearList;

            ListView monthList = new ListView();
            monthList.BackgroundColor = Color.White;

            // The month list uses the static months list directly, so every picker shows the same
            // month rows.
            monthList.ItemsSource = DatePickerPersian.months;
                monthList.HorizontalOptions = LayoutOptions.CenterAndExpand;
                monthList.VerticalOptions = LayoutOptions.Center;
                monthList.HeightRequest = 100.0;
                monthList.ItemTemplate = new DataTemplate(delegate
                {
                    Label label = new Label();
                    label.TextColor = Color.Teal;
                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    label.VerticalOptions = LayoutOptions.Center;
                    label.SetBinding(Label.TextProperty, "name");
                    Xamarin.Forms.ViewCell viewCell = new Xamarin.Forms.ViewCell();
                    StackLayout stackLayout = new StackLayout();
                    stackLayout.Padding = new Thickness(0.0, 5.0);
                    stackLayout.HeightRequest = 100.0;
                    stackLayout.Orientation = StackOrientation.Vertical;
                    stackLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    stackLayout.Children.Add(label);
                    viewCell.View = stackLayout;
                    return viewCell;
                });
            this.monthList = monthList;
            ListView dayList = new ListView(); 
            dayList.BackgroundColor = Color.White;
                // Bound to the ObservableCollection so that the day count changes made in
                // setHeaderText update the list in place.
                dayList.ItemsSource = this.dayViewModel.items;
                dayList.BindingContext = this.dayViewModel.items;
                dayList.HorizontalOptions = LayoutOptions.CenterAndExpand;
                dayList.VerticalOptions = LayoutOptions.Center;
                dayList.HeightRequest = 100.0;
                dayList.ItemTemplate = new DataTemplate(delegate
                {
                    Label label = new Label();
                    label.TextColor = Color.Teal;
                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    label.VerticalOptions = LayoutOptions.Center;
                    label.SetBinding(Label.TextProperty, "name");
                    Xamarin.Forms.ViewCell viewCell = new Xamarin.Forms.ViewCell();
                    StackLayout stackLayout = new StackLayout();
                    stackLayout.Padding = new Thickness(0.0, 5.0);
                    stackLayout.HeightRequest = 100.0;
                    stackLayout.Orientation = StackOrientation.Vertical;
                    stackLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    stackLayout.Children.Add(label);
                    viewCell.View = stackLayout;
                    return viewCell;
                });
            this.dayList = dayList;
            StackLayout headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 5.0,
                Padding = 20.0,
                Children =
                {
                    header
                }
            };
            // Thin grey and black bars sit on either side of the column that holds the three
            // lists.
            StackLayout listsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        HeightRequest = 2.0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.Gray
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 30.0,
                        Children =
                        {
                            this.yearList,
                            this.monthList,
                            this.dayList
                        }
                    },
                    new StackLayout
                    {
                        HeightRequest = 2.0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.Black
                    }
                }
            };
            StackLayout buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10.0,
                Padding = 20.0,
                Children =
                {
                    this.cancelButton,
                    this.okButton
                }
            };
            // The header, the lists and the buttons are laid out side by side in a fixed 300 by
            // 250 box.
            StackLayout pickerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                Padding = new Thickness(2.0, 2.0, 2.0, 2.0),
                HeightRequest = 250.0,
                WidthRequest = 300.0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    headerLayout,
                    listsLayout,
                    buttonsLayout
                }
            };
            // Device.OnPlatform takes its iOS, Android and Windows Phone values in that order, so
            // the top padding is 20 on iOS and 5 elsewhere.
            base.Padding = new Thickness(5.0, Device.OnPlatform(20, 5, 5), 5.0, 5.0);
            base.BackgroundColor = Color.Green;
            base.Children.Add(pickerLayout);
            // The lists are centred on the starting date before any handlers are attached, so this
            // first scroll does not run the selection handlers.
            this.centerLists(this.yearDefault - startYear + 1, this.monthDefault, this.dayDefault);
            this.yearList.ItemSelected += this.yearList_ItemSelected;
            this.monthList.ItemSelected += this.monthList_ItemSelected;
            this.dayList.ItemSelected += this.dayList_ItemSelected;
            this.dayList.ItemAppearing += this.dayList_ItemAppearing;
            this.monthList.ItemAppearing += this.monthList_ItemAppearing;
            this.yearList.ItemAppearing += this.yearList_ItemAppearing;
            this.okButton.Clicked += this.okButton_Clicked;
            this.cancelButton.Clicked += this.cancelButton_Clicked;
        }

        /// <summary>
        /// Scrolls each list without animation so that the row at the given index sits in the
        /// middle. y is a years index (year - startYear + 1), while m and d are row indices equal
        /// to the month and day codes. For example, 1400/7/15 gives years[9], months[7] and
        /// items[15]. An index outside its list throws ArgumentOutOfRangeException.
        /// </summary>
        public void centerLists(int y, int m, int d)
        {
            this.yearList.ScrollTo(this.years[y], ScrollToPosition.Center, false);
            this.monthList.ScrollTo(DatePickerPersian.months[m], ScrollToPosition.Center, false);
            this.dayList.ScrollTo(this.dayViewModel.items[d], ScrollToPosition.Center, false);
        }

        /// <summary>
        /// Rewrites the header from the three fields. Only if the text changed does it recentre the
        /// lists and resize the day list for the month, so an unchanged value causes no scroll. The
        /// old text is kept first so that change can be detected.
        /// </summary>
        public void setHeaderText()
        {
            string text = this.header.Text;
            // The last six months have no day 31.
            if (this.monthDefault > 6 && this.dayDefault > 30)
                this.dayDefault = 30;
            // The clamp above runs first so that a day 31 carried into a month after 6 is written
            // as day 30; for example, 31 becomes 30 when month 8 is chosen.
            this.header.Text = this.dayDefault.ToString() + " - " + months[this.monthDefault].name + " - " + this.yearDefault.ToString();
            if (!text.Equals(this.header.Text))
            {
                this.centerLists(this.yearDefault - startYear + 1, this.monthDefault, this.dayDefault);
                // A 30-day list has 32 rows, with its blank end at index 31. That blank is
                // replaced by day 31 and a new blank at code 32, giving the 33 rows of a 31-day
                // month.
                if (this.monthDefault <= 6 && this.dayViewModel.items.Count() != 33)
                {
                    this.dayViewModel.items.RemoveAt(31);
                    Day day = new Day();
                    day.code = 31;
                    day.name = "31";
                    this.dayViewModel.items.Add(day);
                    day = new Day();
                    day.code = 32;
                    day.name = "";
                    this.dayViewModel.items.Add(day);
                }

                // Going from 33 rows to 32: index 32 is removed first so that index 31 still
                // points at day 31. Then a blank row coded 31 is added.
                if (this.monthDefault > 6 && this.dayViewModel.items.Count() != 32)
                {
                    this.dayViewModel.items.RemoveAt(32);
                    this.dayViewModel.items.RemoveAt(31);
                    Day day = new Day();
                    day.code = 31;
                    day.name = "";
                    this.dayViewModel.items.Add(day);
                }
            }
        }

        /// <summary>
        /// Fills years with a blank row coded 1391 (startYear - 1), the real years startYear
        /// through n, and a blank row coded n + 1. For n = 1400 that makes 11 rows, indices 0 to
        /// 10, with 1400 at index 9. The blank ends let the first and last real years reach the
        /// centre.
        /// </summary>
        public void setupYear(int n)
        {
            this.years.Clear();
            Year year = new Year();
            year.code = 1391;
            year.name = "";
            this.years.Add(year);
            for (int i = startYear; i <= n; i++)
            {
                year = new Year();
                year.code = i;
                year.name = i.ToString();
                this.years.Add(year);
            }

            year = new Year();
            year.code = n + 1;
            year.name = "";
            this.years.Add(year);
        }

        /// <summary>
        /// Refills the day rows with a blank at code 0, days 1 to n, and a blank at n + 1, so each
        /// code equals its index. n = 31 gives 33 rows and n = 30 gives 32.
        /// </summary>
        public void updateDay(int n)
        {
            this.dayViewModel.items.Clear();
            Day day = new Day();
            day.code = 0;
            day.name = "";
            this.dayViewModel.items.Add(day);
            for (int i = 1; i <= n; i++)
            {
                day = new Day();
                day.code = i;
                day.name = i.ToString();
                this.dayViewModel.items.Add(day);
            }

            day = new Day();
            day.code = n + 1;
            day.name = "";
            this.dayViewModel.items.Add(day);
        }

        /// <summary>
        /// Returns the code of the month with the given name, or 0 when none matches. A null name
        /// throws inside the try and is caught, so it also yields 0. An empty name matches the
        /// blank row at code 0 and likewise yields 0.
        /// </summary>
        public static int getMonthCode(string monthName)
        {
            try
            {
                // An alternate spelling of the tenth month's name is rewritten to the spelling
                // stored in months before the search.
                if (monthName.Equals("دي"))
                {
                    monthName = "دی";
                }

                for (int i = 0; i < DatePickerPersian.months.Count; i++)
                {
                    if (DatePickerPersian.months[i].name.Equals(monthName))
                    {
                        return months[i].code;
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }
    }
    /// <summary>
    /// Row of the year list. A blank name marks a padding row, and the list template binds to name.
    /// </summary>
    public class Year
    {
        public string name { get; set; }
        public int code { get; set; }
    }
    /// <summary>
    /// Row of the month list, using the same blank-name convention; code is the month number.
    /// </summary>
    public class Month
    {
        public string name { get; set; }
        public int code { get; set; }
    }
    /// <summary>
    /// Base for bindable objects: OnPropertyChanged raises PropertyChanged only when a handler is
    /// subscribed.
    /// </summary>
    public abstract class BaseViewModels : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// Row of the day list. Setting name or code raises PropertyChanged, so a bound label can
    /// refresh.
    /// </summary>
    public class Day : BaseViewModels
    {
        private string _name;
        public int _code;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("name");
            }
        }
        public int code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
                OnPropertyChanged("code");
            }
        }
        /// <summary>
        /// Each Day has its own collection, but only the one on dayViewModel is used, as the day
        /// list's source.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Day> items = new System.Collections.ObjectModel.ObservableCollection<Day>();

    }
}
