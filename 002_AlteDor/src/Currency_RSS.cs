/*
 * Fetches an RSS feed of exchange rates and maps each item element to a Currency object. The feed
 * URL is passed through GlobalConfigs.Configs.Url before loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;

namespace AlteDor
{
    public class Currency_RSS
    {
        public async Task<List<Currency>> Web_Currency_Select()
        {


            //دسترسی به آنلاین سایت بانک مرکزی برای دریافت فیلد های آرایه ای اکس
            XDocument doc = await Task.Run(() => XDocument.Load(GlobalConfigs.Configs.Url("http://cbi.ir/ExRatesRss.aspx")));

            var list = new List<Currency>();
            // Matches on LocalName so that items in any XML namespace are found. Only elements at
            // least two levels below the root are visited.
            foreach (var itm in doc.Root.Descendants().Elements().Where(i => i.Name.LocalName == "item"))
            {
                // Any exception from loading or mapping reaches the caller, because nothing here
                // catches. For example, an item missing one of the four elements throws, and a
                // description that is not a whole number makes Int32.Parse throw.
                list.Add(new Currency()
                {
                    CurrencyName = (itm.Element("title").Value).ToString(),
                    Category = (itm.Element("category").Value).ToString(),
                    CurrencyValue = Int32.Parse(itm.Element("description").Value),
                    ShamsiDate = (itm.Element("author").Value).ToString(),
                });
            }
            return list;

        }
    }
}
