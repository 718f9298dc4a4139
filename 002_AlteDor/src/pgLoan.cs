/*
 * Shows a page with a list of loans and a pay button below it. The constructor builds the layout
 * and keeps the list view in a field. OnAppearing later fills that list with ten generated Loan
 * objects, so it stays empty until the page appears. Each row's labels are bound by property name
 * to one Loan, and every label pair places the value before its title.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace AlteDor
{
    public class pgLoan : ContentPage
    {

        /// <summary>
        /// Assigned inside the Content initializer in the constructor, so it is already set when
        /// OnAppearing reads it.
        /// </summary>
        ListView listView;
        public pgLoan()
        {
            this.Title = " ";

            var btnPay=new ButtonFa() { Text = "پرداخت" };

            Content = new StackLayout
            {
                Children =
                {
                    (listView=new ListView
                    {
                        RowHeight=120,
                        HorizontalOptions=LayoutOptions.FillAndExpand,
                        ItemTemplate=new DataTemplate(()=>{

                            // The template factory runs for each cell the list creates, so every
                            // row gets its own label instances; labels given a fixed Text are
                            // titles, the others are bound.
                            var LblLoanNoTit = new LabelListView { TextColor = App.COLOR_THEME, FontAttributes = FontAttributes.Bold, Text = "شماره تسهیلات :" };
                            var LblLoanNo = new LabelListView { FontAttributes = FontAttributes.Bold, TextColor = App.COLOR_THEME};
                            // Binding paths are plain strings matched against Loan property names,
                            // so renaming a property leaves this label blank without a compile
                            // error.
                            LblLoanNo.SetBinding(Label.TextProperty, "LoanNo");

                            var LblAmountTit = new LabelListView { Text = "مبلغ تسهیلات :" };
                            var LblAmount = new LabelListView();
                            LblAmount.SetBinding(Label.TextProperty, "Amount");

                            var LblInstallTit = new LabelListView { Text = "مبلغ قسط  :" };
                            var LblInstall = new LabelListView();
                            LblInstall.SetBinding(Label.TextProperty, "Installment");

                            var LblPayedTit = new LabelListView { Text = "پرداخت شده :" };
                            var LblPayed = new LabelListView();
                            LblPayed.SetBinding(Label.TextProperty, "Payment");

                            var LblLateTit = new LabelListView { Text = "عقب افتاده :" };
                            var LblLate = new LabelListView();
                            LblLate.SetBinding(Label.TextProperty, "Late");


                            var LblDateTit = new LabelListView { Text = "تاریخ نرسیده :" };
                            var LblDate = new LabelListView {XAlign=TextAlignment.End};
                            LblDate.SetBinding(Label.TextProperty, "Date");


                            // RowHeight is fixed at 120, so the four label rows and the spacer
                            // labels in this cell have to fit that height; the cell does not grow
                            // to its content.
                            return new ViewCell {
                                View=new StackLayout
                                {
                                    Padding=10,
                                    HorizontalOptions=LayoutOptions.EndAndExpand,
                                    Children=
                                    {
                                        new StackLayout
                                        {
                                            // In the default left-to-right flow, putting the value
                                            // before the title places the title at the right edge,
                                            // and EndAndExpand pushes the pair to the end. In the
                                            // middle rows, a FillAndExpand spacer label separates
                                            // the two pairs.
                                            Orientation=StackOrientation.Horizontal,
                                            HorizontalOptions= LayoutOptions.EndAndExpand,
                                            Children={ LblLoanNo, LblLoanNoTit}
                                        },


                                        new Label{HorizontalOptions=LayoutOptions.FillAndExpand,Text=" "},
                                        new StackLayout
                                        {
                                            Orientation=StackOrientation.Horizontal,
                                            HorizontalOptions=LayoutOptions.FillAndExpand,
                                            Children={ LblInstall,LblInstallTit,new Label { Text=" ",HorizontalOptions=LayoutOptions.FillAndExpand },LblAmount,LblAmountTit}
                                        },


                                        new Label{Text=" ",HorizontalOptions=LayoutOptions.FillAndExpand},

                                        new StackLayout
                                        {
                                            Orientation=StackOrientation.Horizontal,
                                            HorizontalOptions=LayoutOptions.FillAndExpand,
                                            Children={ LblLate,LblLateTit, new Label { Text=" ", HorizontalOptions=LayoutOptions.FillAndExpand }, LblPayed,LblPayedTit }
                                        },

                                        new StackLayout
                                        {
                                            Orientation=StackOrientation.Horizontal,
                                            HorizontalOptions= LayoutOptions.EndAndExpand,
                                            Children = { LblDate, LblDateTit }
                                        }

                                    }

                                }
                            };
                        } )
                    }),
                    btnPay
                }
            };
        }


        protected override async void OnAppearing()
        {
            // A new list is built on every appearance and assigned whole, so coming back to the
            // page replaces the rows rather than adding to them.
            var listLoan = new List<Loan>();
            for (int i = 0; i < 10; ++i)
            {
                var loan = new Loan();
                // Appending i makes each number distinct, so i = 3 gives the base digits followed
                // by 3.
                loan.LoanNo = "603799881247" + i;
                // The product is computed as int before the suffix is appended, ranging from
                // 500000000 at i = 0 to 1400000000 at i = 9, which is below int's maximum of
                // 2147483647.
                loan.Amount = ((i + 5) * 100000000) + "(ریال)";
                // The installment grows by 25 per row, so i = 4 gives 100 before the suffix.
                loan.Installment = ((i*25)+ "(ریال)");
                // Late, Date and Payment are set as numbers and reach the labels through the Text
                // binding, which converts them to strings.
                loan.Late = 555;
                loan.Date = 33;
                loan.Payment =i*3;
                listLoan.Add(loan);

            }
            // Setting ItemsSource makes the list view create one templated cell per Loan.
            listView.ItemsSource = listLoan;
        }

    }
}
