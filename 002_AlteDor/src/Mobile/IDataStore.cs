using AlteDor.Mobile.Models;
using System;
using System.Collections.Generic;

namespace AlteDor.Mobile
{
    /// <summary>
    /// ذخیره سازی های داخلی
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// ذخیره اطلاعات کاترت خدماتی
        /// </summary>
        /// <param name="username">نام کاربری</param>
        /// <param name="password">رمز عبور</param>
        bool SaveCredential(string username, string password);
        /// <summary>
        /// بازیابی اطلاعات کارت خدماتی
        /// </summary>
        Tuple<string, string> LoadCredential();
        /// <summary>
        /// حذف اطلاعات کارت خدماتی
        /// </summary>
        bool DeleteCredential();
        /// <summary>
        /// تعداد پیغام ها
        /// </summary>
        int CountMessages();
        /// <summary>
        /// ذخیره پیغام جاری
        /// </summary>
        /// <param name="message">پیغام</param>
        bool SaveMessage(Models.Message message);
        /// <summary>
        /// بازیابی آخرین پیغام
        /// </summary>
        IEnumerable<Models.Message> LoadMessages();
    }
}
