/*
 * Reads and writes Card rows through the shared App.db connection and the insert, update and
 * delete members inherited from CDataObject<Card>. Each synchronous select first loads the full
 * bank list through a short-lived Banks instance. It then pulls the whole Card table into memory
 * and copies every row into a new Card or CardViewModel, filling BankName by matching BankID
 * against that list. Filtering happens in memory after the copy, except in
 * CardViewModel_SelectAllNonBelroro, whose BankID filter is part of the table query. Dispose here
 * is empty, so wrapping a Cards in using releases nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using AlteDor;
using SQLite;

namespace AlteDor
{
    public class Cards : CDataObject<Card>, IDisposable
    {
        public List<Card> Card_SelectAll()
        {
            List<Bank> bankList;
            // The bank list is read once per call and then searched for every card below.
            using (Banks banks = new Banks())
            {
                bankList = banks.Bank_SelectAll();
            }

            // ToList runs the table query before the projection, so the select and the bank lookup
            // run in memory over all rows.
            var rows = from row in App.db.DBConn.Table<Card>().ToList()
                       select new Card()
                       {
                           BankID = row.BankID,
                           CardID = row.CardID,
                           CardName = row.CardName,
                           CardNo = row.CardNo,
                           CVV2 = row.CVV2,
                           ExpireMonth = row.ExpireMonth,
                           ExpireYear = row.ExpireYear,
                           BankName = bankList.Where(bank => bank.BankID == row.BankID).FirstOrDefault().BankName
                       };
            return rows.ToList<Card>();
        }

        public List<CardViewModel> CardViewModel_SelectAll()
        {
            List<Bank> bankList;
            using (Banks banks = new Banks())
            {
                bankList = banks.Bank_SelectAll();
            }

            var rows = from row in App.db.DBConn.Table<Card>().ToList()
                       select new CardViewModel()
                       {
                           BankID = row.BankID,
                           CardID = row.CardID,
                           CardName = row.CardName,
                           CardNo = row.CardNo,
                           CVV2 = row.CVV2,
                           ExpireMonth = row.ExpireMonth,
                           ExpireYear = row.ExpireYear,
                           BankName = bankList.Where(bank => bank.BankID == row.BankID).FirstOrDefault().BankName,

                           BelroroCard = row.BankID == (int)CardBin.Eghtesad_Novin,
                           IsOwner = row.IsOwner
                       };
            return rows.ToList<CardViewModel>();
        }

        public List<CardViewModel> CardViewModel_Select_By_Number(string cardNumber)
        {
            List<Bank> bankList;
            using (Banks banks = new Banks())
            {
                bankList = banks.Bank_SelectAll();
            }

            // The match is exact against CardNo as stored, dashes included, so a number passed
            // without dashes finds no dashed row, and a card with a null CardNo throws. The result
            // is a list because nothing here keeps card numbers unique.
            var rows = from row in App.db.DBConn.Table<Card>().ToList()
                       select new CardViewModel()
                       {
                           BankID = row.BankID,
                           CardID = row.CardID,
                           CardName = row.CardName,
                           CardNo = row.CardNo,
                           CVV2 = row.CVV2,
                           ExpireMonth = row.ExpireMonth,
                           ExpireYear = row.ExpireYear,
                           BankName = bankList.Where(bank => bank.BankID == row.BankID).FirstOrDefault().BankName,

                           BelroroCard = row.BankID == (int)CardBin.Eghtesad_Novin,
                           IsOwner = row.IsOwner
                       } into row
                       where row.CardNo.Equals(cardNumber)
                       select row;
            return rows.ToList<CardViewModel>();
        }

        public List<CardViewModel> CardViewModel_SelectAllNonBelroro()
        {
            List<Bank> bankList;
            using (Banks banks = new Banks())
            {
                bankList = banks.Bank_SelectAll();
            }

            // Home bank cards are left out in the table query, so BelroroCard below is always
            // false for these rows.
            var rows = from row in App.db.DBConn.Table<Card>().Where(v => v.BankID != (int)CardBin.Eghtesad_Novin).ToList()
                       select new CardViewModel()
                       {
                           BankID = row.BankID,
                           CardID = row.CardID,
                           CardName = row.CardName,
                           CardNo = row.CardNo,
                           CVV2 = row.CVV2,
                           ExpireMonth = row.ExpireMonth,
                           ExpireYear = row.ExpireYear,
                           BankName = bankList.Where(bank => bank.BankID == row.BankID).FirstOrDefault().BankName,

                           BelroroCard = row.BankID == (int)CardBin.Eghtesad_Novin,
                           IsOwner = row.IsOwner
                       };
            return rows.ToList<CardViewModel>();
        }

        /// <summary>
        /// Every card but the one whose number, without dashes, is CardNumber.
        /// </summary>
        public List<Card> Card_SelectAllExcept(string CardNumber)
        {
            List<Bank> bankList;
            using (Banks banks = new Banks())
            {
                bankList = banks.Bank_SelectAll();
            }

            // Example: a stored CardNo of 1111-2222-3333-4444 becomes 1111222233334444 and is left
            // out when CardNumber is that digit string. A CardNumber that itself contains dashes
            // matches no row, so every card is returned.
            var rows = from row in App.db.DBConn.Table<Card>().ToList()
                       where row.CardNo.Replace("-", "") != CardNumber
                       select new Card()
                       {
                           BankID = row.BankID,
                           CardID = row.CardID,
                           CardName = row.CardName,
                           CardNo = row.CardNo,
                           CVV2 = row.CVV2,
                           ExpireMonth = row.ExpireMonth,
                           ExpireYear = row.ExpireYear,
                           BankName = bankList.Where(bank => bank.BankID == row.BankID).FirstOrDefault().BankName
                       };
            return rows.ToList<Card>();
        }

        public async Task<List<Card>> Card_SelectAllAsync()
        {
            // Rows come straight from the table through the async connection, with no bank lookup,
            // unlike the synchronous selects.
            return await App.db.DBConnAsync.Table<Card>().ToListAsync();
        }

        public void Card_Insert(Card row)
        {
            this.Insert(row);
        }

        public void Card_InsertAll(List<Card> rows)
        {
            this.InsertAll(rows);
        }

        public void Card_Update(Card row)
        {
            this.Update(row);
        }

        public void Card_UpdateAll(List<Card> rows)
        {
            this.UpdateAll(rows);
        }

        public void Card_Delete(Card row)
        {
            this.Delete(row);
        }

        public void Card_DeleteAll(List<Card> rows)
        {
            // Any exception from DeleteAll is caught and dropped, so the caller cannot tell
            // whether the rows were removed.
            try
            {
                this.DeleteAll(rows);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Empty; the class holds no state of its own to release.
        /// </summary>
        public void Dispose()
        {

        }

    }
}
